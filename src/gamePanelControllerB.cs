/*
 * Drives the in-game panel with separate left and right turn buttons plus break, drift and pause.
 * Start finds the buttons among the parent's children, attaches a press and release handler to the
 * turn, break and drift buttons, and points pause at this script. It then clears the shared
 * InputController state. The handlers write straight into InputController.Instance. Update calls
 * pauseBtn when more than one real second passes between frames while play time is positive.
 */
using UnityEngine;

public class gamePanelControllerB : MonoBehaviourEx 
{
	GameObject go;
	Component[] btnArray;
	public UIButton Btn;
	string key1;
	InputManager inputManager = new InputManager();
	float fElapsedTime = 0f;
	
	// Use this for initialization
	void Start () 
	{
        go = transform.parent.gameObject;
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);

        // Left and Right are cleared both before and after the buttons are wired; the second reset
        // is the one in effect when Start ends.
        InputController.Instance.Left = 0f;
        InputController.Instance.Right = 0f;       

        key1 = MenuAssetDefinitionManager.Instance.GetXmlData("ListPrefabFront", MENUScript.getCtlMenuIndex());
        for (int i = 0; i < btnArray.Length; ++i)
        {
            if ((btnArray[i] as UIButton).name == "turnLBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Btn.AddInputDelegate(turnLeftDelegate);
            }
            if ((btnArray[i] as UIButton).name == "turnRBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Btn.AddInputDelegate(turnRightDelegate);
            }
            // Each name is tested with its own if rather than else-if, so a button matches at most
            // one branch only because the names are all different.
            if ((btnArray[i] as UIButton).name == "breakBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Btn.AddInputDelegate(breakDelegate);
            }
            if ((btnArray[i] as UIButton).name == "driftBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Btn.AddInputDelegate(driftDelegate);
            }
            if ((btnArray[i] as UIButton).name == "pauseBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
            }
        }
        InputController.Instance.Left = 0f;
        InputController.Instance.Right = 0f;
        InputController.Instance.Break = false;
        InputController.Instance.Drift = false;

        fElapsedTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Left holds the Time.time of the press while the button is held and returns to 0 after
    /// release. For example, a press at 42.7 s leaves Left at 42.7 until a release, tap, move-off
    /// or release-off.
    /// </summary>
    private void turnLeftDelegate(ref POINTER_INFO ptr) 
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            InputController.Instance.Left = Time.time;
        }
        else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) || (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) || (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) || (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF))
        {
            InputController.Instance.Left = 0f;
        }
    }

    /// <summary>
    /// This mirrors turnLeftDelegate for Right. Both can be nonzero at once if both buttons are
    /// held.
    /// </summary>
    private void turnRightDelegate(ref POINTER_INFO ptr) 
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            InputController.Instance.Right = Time.time;
        }
        else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) || (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) || (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) || (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF))
        {
            InputController.Instance.Right = 0f;
        }
    }

    /// <summary>
    /// A press turns Accel off and Break on, and any of the four ending events turns Accel back on
    /// and Break off.
    /// </summary>
    private void breakDelegate(ref POINTER_INFO ptr) 
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            InputController.Instance.Accel = false;
            InputController.Instance.Break = true;   
        }
        else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) || (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) || (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) || (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF))
        {
            InputController.Instance.Accel = true;
            InputController.Instance.Break = false;
        }
    }

    /// <summary>
    /// Drift is on only between a press and one of the four ending events.
    /// </summary>
    private void driftDelegate(ref POINTER_INFO ptr) 
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            InputController.Instance.Drift = true;
        }
        else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) || (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) || (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) || (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF))
        {
            InputController.Instance.Drift = false;
        }
    }

    private void turnLBtn() 
	{
	}
	
	private void turnRBtn() 
	{
	}	
    
    private void breakBtn() 
	{
	}
	
	private void driftBtn() 
	{
	}	

	/// <summary>
	/// Shows the pause layer. On STORE_TYPE 5 it makes a static ShowPausePage call to the Android
	/// class, then plays the key1 prefab and sends a PAUSE command through MonoBehaviourExCenter.
	/// </summary>
	private void pauseBtn() 
	{
        if (iOSUtil.STORE_TYPE == 5)
        {
            AndroidJavaClass activityClass = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
            activityClass.CallStatic("ShowPausePage");
        }
        MENUScript.playPrefab(key1);
        MonoBehaviourExCenter.Instance.SendMessage(0, 2, ((MonoBehaviourMessage1Param<GameStageCommand>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.GAMESTAGE_COMMAND)).Initialize(GameStageCommand.PAUSE));
    }
	
	// Update is called once per frame
	void Update () 
	{
        inputManager.GetKeyPushTime(InputType.LEFT);

        float curTime = Time.realtimeSinceStartup;
        // The fElapsedTime != 0 test skips the check until Start has stored a time. Because
        // fElapsedTime is updated every frame, a single long gap triggers a pause once, not on
        // every frame after it.
        if (Mathf.Abs(curTime - fElapsedTime) > 1f && fElapsedTime != 0f)
        {
            if (KartManager.Instance.GetPlayTime() > 0.0f)
            {
                pauseBtn();
            }
        }
        fElapsedTime = curTime;
    }
}
