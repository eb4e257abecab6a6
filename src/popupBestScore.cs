/*
 * Shows the best time for the current track and game mode, then two seconds later decides what
 * follows the race and closes itself. Start fills the title and time texts among the parent's
 * SpriteText children and schedules GoResult. GoResult records a win when the counter is below 3,
 * and either opens popupCongratulation or sends a SHOW_RESULT message before removing
 * popupBestScore.
 */
using UnityEngine;

public class popupBestScore : MonoBehaviour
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
	
	private float bestRaceTime;
	
	// Use this for initialization
	void Start () {
		go = transform.parent.gameObject;
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);

		// GoResult runs two seconds later, after Start has filled the texts.
		Invoke("GoResult", 2.0f);
		
		bestRaceTime = KartOptions.Instance.GetBestTime(KartManager.Instance.parameter_.track_, (int)KartManager.Instance.parameter_.gameMode_);

		for (int j=0; j<spriteTextArray.Length; j++){
			if(spriteTextArray[j].name == "textTitle"){
				st = (SpriteText) spriteTextArray[j];
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, ("shadow"));
				st.Text = MenuTextManager.Inst.GetText("MAIN_ITEMSPEED_RECORD");
			}
			else if(spriteTextArray[j].name == "resultMsg"){
				st = (SpriteText) spriteTextArray[j];
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, ("shadow"));
				// Formats as minutes:seconds:hundredths, e.g. 75.456 gives 1, 15 and 45, shown as
				// "1:15:45".
				int minutes = (int)bestRaceTime / 60; 
	            int seconds = (int)bestRaceTime % 60; 
	            int fraction = (int)((bestRaceTime - ((int)bestRaceTime)) * 100); 
	            string sBestResultTime = string.Format("{0}:{1:00}:{2:00}", minutes, seconds, fraction);
				st.Text = ""+sBestResultTime;
			}
		}
	}
	
	private void GoResult()
	{
		// Indexed by the game mode and read once, before any IncreaseWinCount call below.
		int winCounter = KartOptions.Instance.GetWinCounter(KartManager.Instance.parameter_.track_)[(int)KartManager.Instance.parameter_.gameMode_];			
		// In a mission game a win records the count without opening another popup or sending
		// SHOW_RESULT; a loss sends SHOW_RESULT with (true, true).
		if(KartManager.Instance.parameter_.Stage == StageType.GAME && KartManager.Instance.parameter_.gameType_ == GameType.MISSION)
		{	
       		if(KartManager.Instance.result_.IsUserWinner())
       		{       					
				if(winCounter < 3)
				{
					Statistics.Instance.IncreaseWinCount();
					KartOptions.Instance.SaveRegistry();					
				}
       		}
       		else //no winner//
			{
				//v110126_MapResource
				MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourMessageChannel.CONTROL, (int)MonoBehaviourMessageType.SHOW_RESULT, ((MonoBehaviourMessage2Param<bool, bool>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.SHOW_RESULT)).Initialize(true,true));
			}
		}
		else
		{
			if(KartManager.Instance.result_.IsUserWinner())
			{				
				// Below 3 wins the congratulation popup takes over and sends SHOW_RESULT itself
				// when it closes; from 3 on SHOW_RESULT goes out here with (true, false).
				if(winCounter < 3)
				{
					MENUScript.playPrefab("popupCongratulation");
					Statistics.Instance.IncreaseWinCount();
					KartOptions.Instance.SaveRegistry();
				}
				else
				{
					//v110126_MapResource
					MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourMessageChannel.CONTROL, (int)MonoBehaviourMessageType.SHOW_RESULT, ((MonoBehaviourMessage2Param<bool, bool>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.SHOW_RESULT)).Initialize(true,false));
				}
			}
			else //no winner//
			{
				//v110126_MapResource
			   	MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourMessageChannel.CONTROL, (int)MonoBehaviourMessageType.SHOW_RESULT, ((MonoBehaviourMessage2Param<bool, bool>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.SHOW_RESULT)).Initialize(true,true));
			}
		}
			
		// Runs on every path, so this popup closes whatever was sent.
		MENUScript.removePrefab("popupBestScore");
		
	}
}
