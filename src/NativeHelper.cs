/*
 * Public methods taking one string are the callbacks the native layer invokes on this persistent
 * object. They resume or freeze time scale, forward foreground and background notices, and leave
 * multiplayer for the main menu. They also store locale, licence consent and push consent, and
 * route the back key. Instance stays null until Start has run.
 */
using UnityEngine;
using System;

public class NativeHelper : MonoBehaviour
{
	private static string locale = "en";
	protected static NativeHelper _instance;
	public static NativeHelper Instance { get { return _instance; }}
    void Awake()
    {
        // Keeps the player updating while the app is not focused.
        UnityEngine.Application.runInBackground = true;
    }
	
	void Start()
	{
        // Surviving scene loads keeps this object reachable by name for callbacks arriving during
        // any scene.
        DontDestroyOnLoad(this);
        _instance = this;
        GameObject leaveRush_ = GameObject.Find("leaveRush");

	}
	
	void Update()
	{

    }

	public void OnStart(string msg)
	{
		Debug.Log("-----__unity > NativeHelper > OnStart() : 1");
		BackgroundNotifier.DidBecomeActive();
	}

    public void backRush(string msg)
    {
        // Undoes the freeze set by OnStop or hideInput.
        Time.timeScale = 1;
    }

	// background, inactive되는 경우
	public void OnStop(string msg)
	{
		Debug.Log("-----__unity > NativeHelper > OnStop() : 1");
        BackgroundNotifier.DidEnterBackground();

        // Only the race scene is frozen; a time scale of 0 stops scaled time until backRush sets
        // it back to 1.
        if(Application.loadedLevelName == "track_game"){
            //time.scale 0.0f로 게임을 중지.
            Debug.Log("Time.timeScale=0;");
            Time.timeScale = 0;
        }
        // A multiplayer match is not paused but left. Menu position, selected menu and stage are
        // reset to the main state before the main menu scene loads.
        if(Application.loadedLevelName == "track_multiplay"){
            MENUScript.currentMenuPos = 0;
            KartOptions.Instance.SelectedMenu = 0;
            KartManager.Instance.parameter_.Stage =  StageType.MAIN;
            RushNetworkManager.Inst.stage_ = RushNetworkController.Instance;
            Application.LoadLevel("track_mainmenu");

        }
	}

	public void currentLocale(string msg)
	{
		// getLocale returns "en" until this has been called once.
		locale = msg;
	}

	public void hideInput(string msg)
	{
        if(Application.loadedLevelName == "track_game"){
            Debug.Log("Time.timeScale=0;");
            Time.timeScale = 0;
        }
	}

	public string getLocale()
	{
		Debug.Log("__unity > NativeHelper > getLocale() :" + locale);
		return locale;
	}


	public void WifiBluetoothOff()
	{
		Debug.Log("WifiBluetoothOff called");
        iOSEvent.Alert(SysTextManager.Inst.GetText("FAILED_CONNECTION__MULTIPLAY"));
	}

	/// <summary>
	/// Only the exact strings "true" or "false" change the agreed flag, and both record the current
	/// licence version as a float. Any other string leaves agreement unchanged but still sets
	/// EulaNext and saves the options.
	/// </summary>
	public void UserAgreeResult(String result)
	{
		Debug.Log("-----NativeHelper > UserAgreeResult");
        if(result.Equals("true"))	
		{
			Debug.Log("-----NativeHelper > UserAgreeResult : true");

            KartOptions.Instance.EulaAgreed = 1;
            PlayerPrefs.SetInt("MyEulaAgreed", 1);
            PlayerPrefs.SetFloat("MyEulaVersion", Convert.ToSingle(iOSUtil.cEulaVersion));
		}else if(result.Equals("false"))	
		{
			Debug.Log("-----NativeHelper > UserAgreeResult : false");
			KartOptions.Instance.EulaAgreed = 0;
			PlayerPrefs.SetInt("MyEulaAgreed", 0);
            PlayerPrefs.SetFloat("MyEulaVersion", Convert.ToSingle(iOSUtil.cEulaVersion));
		}

		KartOptions.Instance.EulaNext = 1;
		KartOptions.Instance.SaveRegistry();
	}

	public void RequestProductInfoSuccess(string receipt)
	{
		Debug.Log("____________________________ RequestProductInfoSuccess : " + receipt);
		shopManager.RequestProductInfoSuccess(receipt);	
	}

	//백키, backkey
	public void OnKeyDown(string msg)
	{
		Debug.Log("-----NativeHelper > OnkeyDown :");
		// Only the exact message MPback returns the menu scene to normal update; every other key
		// message opens the exit popup.
		if(msg.Equals("MPback"))
		{
			MenuScene.currentStatus = MenuScene.MENUSCENE_STATUS.MENU_NORMAL_UPDATE;
		}else
		{
			//exit가 되도록 하자.
            iOSEvent.ShowExitPopup();
		}
		

	}

    public void SavePushAccept(string strPushAccept)
    {
        Debug.Log("_____@ [NativeHelper.cs] SavePushAccept : " + strPushAccept);
        // Any value other than "1" is stored as 0. Save then writes the preferences out at once.
        if(strPushAccept.Equals("1"))
        {
            PlayerPrefs.SetInt(NXMPLoginRegs.LOGRES_KEY_PUSH_REGIST_ACCEPT, 1);
        }else{
            PlayerPrefs.SetInt(NXMPLoginRegs.LOGRES_KEY_PUSH_REGIST_ACCEPT, 0);    
        }
        PlayerPrefs.Save();
    }
}
