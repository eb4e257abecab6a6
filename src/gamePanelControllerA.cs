/*
 * Drives the in-game touch panel that uses analog steering. Start switches InputController to
 * analog steering, hooks the break and drift buttons to press and release handlers, points the
 * pause button at this script and clears the shared input flags. Update compares real time between
 * frames and calls pauseBtn when a gap of more than one second appears while play time is
 * positive.
 */
using UnityEngine;

public class gamePanelControllerA : MonoBehaviour 
{
	GameObject go;
	Component[] btnArray;
	public UIButton Btn;
	string key1;
	InputManager inputManager = new InputManager();
	/// <summary>
	/// Holds the real time of the previous frame; its zero default makes Update skip the gap check
	/// until Start has stored a time.
	/// </summary>
	float fElapsedTime = 0f;

    public gamePanelControllerA()
    {
    }
    private void Start()
    {
        InputController.Instance.AnalogSteer = true;
        go = transform.parent.gameObject;
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
        // This is the prefab key for the current control menu index, and pauseBtn plays it.
        key1 = MenuAssetDefinitionManager.Instance.GetXmlData("ListPrefabFront", MENUScript.getCtlMenuIndex());

        for (int i = 0; i < btnArray.Length; ++i)
        {
            if ((btnArray[i] as UIButton).name == "breakBtn")
            {
                // Btn is reassigned on each match, so after the loop it holds the last button
                // found.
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
        // These are cleared after wiring, so the panel starts with no steering, braking or drift
        // held.
        InputController.Instance.Left = 0f;
        InputController.Instance.Right = 0f;
        InputController.Instance.Break = false;
        InputController.Instance.Drift = false;

        fElapsedTime = Time.realtimeSinceStartup;
    }

	/// <summary>
	/// A press swaps acceleration for braking. Release, tap, or sliding off the button gives
	/// acceleration back, so letting go anywhere ends the brake.
	/// </summary>
	private void breakDelegate( ref POINTER_INFO ptr )
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            Debug.Log( "PRESS() > breakDelegate" );	
            InputController.Instance.Accel = false;
            InputController.Instance.Break = true;   
        }
        else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) || (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) || (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) || (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF))
        {
            Debug.Log( "TAP() > breakDelegate" );	
            InputController.Instance.Accel = true;
            InputController.Instance.Break = false;
        }
    }

    /// <summary>
    /// Drift stays on only while the button is held, and the same four ending events as in
    /// breakDelegate turn it off.
    /// </summary>
    private void driftDelegate(ref POINTER_INFO ptr) 
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            Debug.Log( "PRESS() > driftDelegate" );	
            InputController.Instance.Drift = true;
        }
        else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) || (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) || (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) || (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF))
        {
            Debug.Log( "TAP() > driftDelegate" );	
            InputController.Instance.Drift = false;
        }
    }

    private void breakBtn() 
	{
	}
	
	private void driftBtn() 
	{
	}	

	/// <summary>
	/// When STORE_TYPE is 5, this first calls ShowPausePage on the Android class. It then plays the
	/// key1 prefab and sends a PAUSE game-stage command.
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
        // Example: frames at 10.0 s and 12.5 s give a 2.5-second gap, which is over 1, so the game
        // pauses if play time is positive. realtimeSinceStartup is not affected by Time.timeScale.
        if( Mathf.Abs( curTime - fElapsedTime ) > 1f && fElapsedTime != 0f )
        {
            Debug.Log("gamePanelControllerB::WillEnterBackground");
            if (KartManager.Instance.GetPlayTime() > 0.0f)
            {
                pauseBtn();
            }
        }
        fElapsedTime = curTime;
    }
}
