/*
 * Wires a menu panel's sound toggle, two navigation toggles, an info button and a touch point to
 * this component, and keeps the sound setting and the toggle's look in step through PlayerPrefs.
 * Start runs Init first, which finds sibling controls by name under the parent object, so the
 * button fields and display_bg are set only once Start has run. Navigation clicks are forwarded to
 * the scene's MenuScene by message name. Releasing a button sends a logout message through a
 * static gate that recoverNetwork reopens two seconds later.
 */
using UnityEngine;

public class comp_cyletixBtn : MonoBehaviour {
	GameObject go;
	Component[] toggleArray;

	Component[] btnArray;

	bool showinfo;

	UIStateToggleBtn cyletixBtn;
	UIStateToggleBtn friendBtn;
	UIStateToggleBtn optionBtn;
	
	public Texture2D tex360;
	public Texture2D tex91;
	public Texture2D texUC;

	public Texture2D texBtn91;
	public Texture2D texBBS91;
	public Texture2D texBtnUC;
	
	public AutoSprite texBg;
	public UIStateToggleBtn Btn91;
	public UIButton Btn91UC;
	private UIButton infoBtn;

	private AutoSprite display_bg;

	private MenuScene menuScene;

	// Use this for initialization
	private void Init ()
	{
		// Store type 5 swaps the Btn91 button's main texture for texBtn91; every other store type
		// leaves the material unchanged.
		if(iOSUtil.STORE_TYPE == 5)
		{
			Btn91.renderer.material.SetTexture("_MainTex",texBtn91);
		}
		menuScene = ((MenuScene)FindObjectOfType(typeof(MenuScene)));
		go = transform.parent.gameObject;
		// Passing true includes inactive children, so hidden controls are still found; a control
		// whose name matches no case leaves its field null.
		toggleArray = go.GetComponentsInChildren(typeof(UIStateToggleBtn), true);
		for (int i=0; i<toggleArray.Length; i++) {
			if (toggleArray[i].name == "comp_cyletixBtn") {
				cyletixBtn = (UIStateToggleBtn)toggleArray[i];
				cyletixBtn.scriptWithMethodToInvoke = this;
			} else if (toggleArray[i].name == "comp_friendBtn") {
				friendBtn = (UIStateToggleBtn)toggleArray[i];
				friendBtn.scriptWithMethodToInvoke = this;
			} else if (toggleArray[i].name == "comp_optionBtn") {
				optionBtn = (UIStateToggleBtn)toggleArray[i];
				optionBtn.scriptWithMethodToInvoke = this;
			}
		}

		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		foreach (UIButton btnObj in btnArray){
			if(btnObj.name == "comp_infoBtn"){
				infoBtn = btnObj;
				infoBtn.scriptWithMethodToInvoke = this;
			}else if(btnObj.name == "touch_point"){
				btnObj.scriptWithMethodToInvoke = this;
			}
		}

		Component[] autoCom;
		autoCom = go.GetComponentsInChildren(typeof(AutoSprite), true);
		foreach(AutoSprite a in autoCom){
			if(a.name == "display_bg"){
				display_bg = a;
			}
		}
	}

	void Start () {
		Init();
		KartManager.instance_.SetNetworkProc(false);

		// Ratio of the screen's aspect to 3:2. For example, 1920x1080 gives 1.778 / 1.5 ≈ 1.185,
		// so the background stretches sideways on wider screens.
		float clientScale = ((float)Screen.width/(float)Screen.height)/(float)1.5;

		display_bg.transform.localScale = new Vector3(clientScale, 1, 1);
		int isOn = 1;
		// The initial 1 is always overwritten. With no saved key GetInt gives 0, and the toggle
		// shows on only if that equals SOUND.ON. Start sets only the toggle's look;
		// AudioListener.volume is changed only in clickOptionBtn.
		isOn = PlayerPrefs.GetInt("SOUND");
		if(isOn == (int)SOUND.ON)
		{
			optionBtn.SetToggleState("on");
		}
		else
		{
			optionBtn.SetToggleState("off");
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	void clickCyletixBtn(){
		((MenuScene)menuScene).SendMessage("CyletixButtonClicked");
	}
	void clickFriendBtn(){
		((MenuScene)menuScene).SendMessage("FriendButtonClicked");
	}

	void clickOptionBtn()
	{
		int isOn = 1;
		isOn = PlayerPrefs.GetInt("SOUND");
		// Any stored value other than SOUND.ON, including a missing key, counts as off, so the
		// click turns sound on. Volume, saved key and toggle label change together, and Save
		// writes them out at once.
		if(isOn != (int)SOUND.ON)
		{
			AudioListener.volume = 1;
			Debug.Log ("Sound is on");
			PlayerPrefs.SetInt("SOUND",(int)SOUND.ON);
			optionBtn.SetToggleState("on");
		}
		else
		{
			AudioListener.volume = 0;
			Debug.Log ("Sound is off");
			PlayerPrefs.SetInt("SOUND",(int)SOUND.OFF);
			optionBtn.SetToggleState("off");
		}
		PlayerPrefs.Save();
	}

	void buttonDidRelease()
	{
		// Sends the logout message, then closes the gate and schedules its reopening after 2
		// seconds, so presses within that time send nothing.
		if(bEnableDis)
		{
			bEnableDis = false;
			MonoBehaviourMessage2Param<int,  int> eventmsg = (MonoBehaviourMessage2Param<int , int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			eventmsg.Initialize(0, (int)MsgClass_0.CL0_XIAOMI_MOBAGE_LOGOUT);
			MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourMessageChannel.CHANNEL_0, (int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, eventmsg);
			Invoke("recoverNetwork",2);
		}
		else
		{
			// A press while the gate is closed sends nothing and only queues one more reopening
			// two seconds out.
			Invoke("recoverNetwork",2);
		}
	}

	/// <summary>
	/// Static, so one gate is shared by every instance of this component.
	/// </summary>
	private static bool bEnableDis = true;
	void recoverNetwork()
	{
		bEnableDis = true;
	}
}
