/*
 * Shows a congratulation popup whose message depends on the win counter for the current track and
 * game mode, then closes it after four seconds and sends SHOW_RESULT with (true, false).
 */
using UnityEngine;

public class popupCongratulation : MonoBehaviour
{	
	public UIButton Btn; //v111206_UI	// v110126_MapResource
 	public UIStateToggleBtn toggleBtn;
	
	private GameObject go;
	private Component[] spriteTextArray;
	private AutoSprite s;
	private SpriteText st;
	private Texture2D texture;
	
	private string path;
	
	private string type_;
	private string allreward;
	
	// Use this for initialization
	void Start () {
		// Scheduled before the texts are set; removeAlert fires four seconds later whatever text
		// was chosen.
		Invoke("removeAlert", 4.0f);
		go = transform.parent.gameObject;
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);

		for (int j=0; j<spriteTextArray.Length; j++){
			if(spriteTextArray[j].name == "textTitle"){
				st = (SpriteText) spriteTextArray[j];
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, ("shadow"));
				
				st.Text = "Congratulation";
			}
			else if(spriteTextArray[j].name == "resultMsg"){
				st = (SpriteText) spriteTextArray[j];
				// The message uses MENUScript.FONT_EFFECT while the title uses the shadow effect.
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, MENUScript.FONT_EFFECT);
				int winCounter = KartOptions.Instance.GetWinCounter(KartManager.Instance.parameter_.track_)[(int)KartManager.Instance.parameter_.gameMode_];
				// Counts 1, 2 and 3 pick the easy, normal and hard clear messages; any other count
				// leaves the text as it was.
				switch(winCounter)
				{
					case 1:
						st.Text = (MenuTextManager.Inst.GetText("SINGLE_ITEMSPEED_EASY_CLEAR"));	// STRING
						break;
					case 2:
						st.Text = ( MenuTextManager.Inst.GetText("SINGLE_ITEMSPEED_NORMAL_CLEAR"));	// STRING
						break;
					case 3:
						st.Text = ( MenuTextManager.Inst.GetText("SINGLE_ITEMSPEED_HARD_CLEAR"));	// STRING
						break;
					default:
						break;
				}				
			}
		}
	}
	
	private void removeAlert(){
		MENUScript.removePrefab("popupCongratulation");
		// Sends SHOW_RESULT only after removing the popup's prefab.
		MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourMessageChannel.CONTROL, (int)MonoBehaviourMessageType.SHOW_RESULT, ((MonoBehaviourMessage2Param<bool, bool>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.SHOW_RESULT)).Initialize(true,false));
	}
}
