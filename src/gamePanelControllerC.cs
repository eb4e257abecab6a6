/*
 * Drives the in-game panel with two drift buttons, two turn buttons, break and pause. Start wires
 * each named button to a press and release handler that writes InputController state, then clears
 * that state. Update treats more than one real second between frames as a gap. Outside multiplayer
 * games it pauses, and if play time is not positive it also removes the in-game prefabs and
 * restarts the stage.
 */
using UnityEngine;

public class gamePanelControllerC : MonoBehaviour {
    GameObject go;
    Component[] btnArray;
    public UIButton Btn;
    string key1;
    InputManager inputManager = new InputManager();
    /// <summary>
    /// Holds the previous frame's real time. Its zero default keeps Update from acting before Start
    /// has stored a reading.
    /// </summary>
    float fElapsedTime = 0f;

    // Use this for initialization
    void Start()
    {
        go = transform.parent.gameObject;
        btnArray = go.GetComponentsInChildren(typeof(UIButton), true);

        InputController.Instance.Left = 0f;
        InputController.Instance.Right = 0f;

        // This is the same menu-index lookup the other controllers use, so pauseBtn plays the
        // front prefab for the current control menu.
        key1 = MenuAssetDefinitionManager.Instance.GetXmlData("ListPrefabFront", MENUScript.getCtlMenuIndex());
        for (int i = 0; i < btnArray.Length; ++i)
        {
            // Btn ends up as whichever matched button came last in the child order.
            if ((btnArray[i] as UIButton).name == "driftLBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Btn.AddInputDelegate(driftLBtnDelegate);
            }
            if ((btnArray[i] as UIButton).name == "driftRBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Btn.AddInputDelegate(driftRBtnDelegate);
            }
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
            if ((btnArray[i] as UIButton).name == "breakBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Btn.AddInputDelegate(breakDelegate);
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
    /// Both drift buttons write the same Drift flag, so releasing either one turns drift off even
    /// while the other is still held.
    /// </summary>
    private void driftLBtnDelegate(ref POINTER_INFO ptr)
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

    /// <summary>
    /// This is the same as driftLBtnDelegate, except that it also logs each press and release.
    /// </summary>
    private void driftRBtnDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            Debug.Log("PRESS() > driftRBtnDelegate");
            InputController.Instance.Drift = true;
        }
        else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) || (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) || (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) || (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF))
        {
            Debug.Log("TAP() > driftRBtnDelegate");
            InputController.Instance.Drift = false;
        }
    }

    /// <summary>
    /// A press sets Break and clears Accel, and a release, tap, move-off or release-off reverses
    /// both.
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
    /// Left holds the press time from Time.time until an ending event sets it to 0, so a nonzero
    /// value means the button is down.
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

    private void driftLBtn() 
	{
	}	

	private void driftRBtn() 
	{
	}	

	private void breakBtn() 
	{
	}
	
	/// <summary>
	/// Opens the pause view. When STORE_TYPE is 5 it calls ShowPausePage on the Android native
	/// class, then plays the key1 prefab and sends a PAUSE stage command.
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
        // Example: a previous frame at 5.0 s and a current one at 6.4 s give a gap of 1.4, which
        // is over 1; a gap of 0.9 does nothing.
        if ( Mathf.Abs( curTime - fElapsedTime ) > 1f && fElapsedTime != 0f )
        {
            Debug.Log("gamePanelControllerB::WillEnterBackground");
            // Multiplayer games keep running through a gap, and only other game types pause.
            if (KartManager.Instance.parameter_.gameType_ != GameType.MULTI)
            {
                pauseBtn();
                // When play time is not positive, the pause layer just played as key1 is removed
                // again along with the other in-game prefabs, and a RESTART command follows.
                if (KartManager.Instance.GetPlayTime() <= 0.0f)
                {
                    // This list matches the one in gamePanelPause1.restartBtn, so a prefab added
                    // to the in-game set has to be listed in both places.
                    MENUScript.removePrefab(key1);
                    MENUScript.removePrefab("gamePanelControllerA");
                    MENUScript.removePrefab("gamePanelControllerB");
                    MENUScript.removePrefab("gamePanelControllerC");
                    MENUScript.removePrefab("comp_itemSlot");
                    MENUScript.removePrefab("comp_minimap");
                    MENUScript.removePrefab("comp_speedgun");
                    MENUScript.removePrefab("ingame_ranking");
                    MonoBehaviourExCenter.Instance.SendMessage(0, 2, ((MonoBehaviourMessage1Param<GameStageCommand>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.GAMESTAGE_COMMAND)).Initialize(GameStageCommand.RESTART));                    
                }
            }
        }
        // This is updated every frame, including right after a pause, so one gap is handled only
        // once.
        fElapsedTime = curTime;
    }
}
