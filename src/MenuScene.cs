/*
 * Runs the menu scene as a state machine on the static currentStatus, which Update advances each
 * frame. On first launch Start asks the Android plugin to log in. The plugin's reply sets
 * login_platform_finish and moves to server selection. The login-check state then posts a login
 * message to the network controller registered under id 1024. Start also unequips used-up rented
 * items, saves options and refreshes the kart viewer. Friend requests arrive as strings, are kept
 * in PlayerPrefs and go out as numbered client messages.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MenuScene : MonoBehaviourStage
{
    private enum UpdatingFlag
    {
        RANKING = 1,
        DEFAULT_NAME_SETTING = 2,
        LOG_IN = 4,
        LOG_OUT = 8,
    }

    /// <summary>
    /// Each value is a distinct bit, so mpUpdating_ can hold several pending operations at once.
    /// MPLogin ORs in LOG_IN (4) and leaves the other bits as they were.
    /// </summary>
    private enum MPUpdatingFlag
    {
        RANKING = 1,
        DEFAULT_NAME_SETTING = 2,
        LOG_IN = 4,
        LOG_OUT = 8,
        FRIEND_LIST = 16,
        FRIEND_ADD = 32,
        FRIEND_INVITE = 64,
    }
    /// <summary>
    /// Update reads these states as follows: CHECKING_NEXONID moves straight to
    /// CHECKING_NEXONLOGIN, which waits for the platform login. SELECT_SERVER opens the server
    /// picker once. SHOWING_POPUP falls through to NORMAL_UPDATE, which, like MENU_NONE, does
    /// nothing each frame.
    /// </summary>
    public enum MENUSCENE_STATUS
    {
        MENU_NONE = 0x00,
        MENU_CHECKING_NEXONID = 0x01,
        MENU_CHECKING_NEXONLOGIN = 0x02,
        MENU_SHOWING_POPUP = 0x03,
        MENU_NORMAL_UPDATE = 0x04,
        MENU_RECOVER = 0x05,
        MENU_SELECT_SERVER=0x06
    }
    /// <summary>
    /// Static, so it keeps its value across menu reloads. Start overwrites it with MENU_NONE
    /// whenever the previous stage was not NONE, and ReceiveMessage resets it to
    /// MENU_CHECKING_NEXONID on a network message.
    /// </summary>
    public static MENUSCENE_STATUS currentStatus = MenuScene.MENUSCENE_STATUS.MENU_CHECKING_NEXONID;

    private int updating_ = 0;
    private int mpUpdating_ = 0;

    private bool isSendReadyToSceneMessage = false;
    private double lastInterval = 0.0;

    public GameObject goLoginRegist;
    public NXMPLoginRegs nxmpLoginRegist;

    /// <summary>
    /// Set by login360Return, or directly in test mode; a menu opened again after it (back from a
    /// race) starts with it set. The MENU_CHECKING_NEXONLOGIN state waits on
    /// it before sending the server login, and CyletixButtonClicked clears it to start over.
    /// </summary>
    public bool login_platform_finish = false;
    public bool istest = false;
    public GameObject ui_server;
    public GameObject nickName;

    public bool isShowServer = false;
    /// <summary>
    /// Order matters here: RushNetworkController is registered under id 1024 before Update,
    /// GuestLogin or the friend requests can send messages to that id.
    /// </summary>
    protected override void Start()
    {
        //GC
        System.GC.Collect();

        base.Start();
        login_platform_finish = !KartManager.first_login;

        RegistMonoBehaviour((int)SceneStage.MENU);

        StageController.Instance.SetBgm(StageType.MAIN);
        StageController.Instance.BeginStage();

        MonoBehaviourExCenter.Instance.RegistMonoBehaviour(1024, RushNetworkController.Instance);
        MonoBehaviourExCenter.Instance.RegistMonoBehaviour((int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, RushNetworkController.Instance);

        lastInterval = Time.realtimeSinceStartup;

        if (!iOSUtil.bIgnoreOhg)
        {
        }

        if (!Env.IsDesktop)
        {
            KartOptions.Instance.Bgm = !iOSUtil.IsIPodPlaying();
            iOSEvent.HideIndicator();
        }
        else
        {
            KartOptions.Instance.Bgm = true;
        }

		// first_login is cleared right after, so the platform login starts once per process. With
		// istest the login is skipped and the server picker opens directly.
		if (KartManager.first_login) {
            if (istest)
            {
                login_platform_finish = true;
                currentStatus = MENUSCENE_STATUS.MENU_SELECT_SERVER;
            }
            else
            {
                Login360();
            }
			KartManager.first_login = false;
		}
        
        // prevStage_ of NONE means the menu is the first stage reached, so notices and banners
        // show only then, and only when online. Returning from another stage instead restores the
        // previous user, idles the state machine and sets MAX_KART to 6.
        if (GameLoadingStageStaticVariable.prevStage_ == StageType.NONE)
        {
            if (Env.IsConnectedToInternet)
            {
                if (KartOptions.Instance.NoticeVersion == string.Empty)
                {
                    KartOptions.Instance.NoticeVersion = "1.0";
                }

                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }

                ShowBanner();
            }
        }
        else
        {
            if (nxmpLoginRegist != null)
            {
                nxmpLoginRegist.GetPrevUserInf();
            }


            currentStatus = MENUSCENE_STATUS.MENU_NONE;
            KartManager.MAX_KART = 6;
            Debug.Log("Previous Stage was not none");
        }

        // check subscription expire
        foreach (KeyValuePair<int, RushItemInfo> data in GarageManager.Instance.myItems[AssetType.CHARACTER])
        {
            if (data.Value.useType_ == RushItemUseType.USE_SUBSCRIPTION)
            {
                // Elapsed time is the current Millisecond component minus the purchase time's
                // Millisecond component. Both lie in 0–999, so temp ranges from -999 to 999. For
                // example, now at .800 and purchase at .300 give 500, and an item with remains_
                // 400 then counts as expired.
                int nowTime_ = DateTime.Now.Millisecond;
                int temp = DateTime.Now.Millisecond - data.Value.purchasedTime_.Millisecond;
                if (data.Value.remains_ <= temp)
                {
                    // An expired character is replaced by the character stored under key 0 of the
                    // owned-character dictionary, with slot argument 0. The kart loop below does
                    // the same with argument 1.
                    MENUScript.ChangeKartCharacter(0, GarageManager.Instance.myItems[AssetType.CHARACTER][0].assetId_);
                }
            }
        }
        
        foreach (KeyValuePair<int, RushItemInfo> data in GarageManager.Instance.myItems[AssetType.KART])
        {
            if (data.Value.useType_ == RushItemUseType.USE_SUBSCRIPTION)
            {
                int nowTime_ = DateTime.Now.Millisecond;
                int temp = DateTime.Now.Millisecond - data.Value.purchasedTime_.Millisecond;
                if (data.Value.remains_ <= temp)
                {
                    MENUScript.ChangeKartCharacter(1, GarageManager.Instance.myItems[AssetType.KART][0].assetId_);
                }
            }
        }
        
        // WearItem with false unequips in three cases: consumable or treasure items whose remains_
        // is zero or below, and subscription items that fail the elapsed-time check above.
        foreach (KeyValuePair<int, RushItemInfo> data in GarageManager.Instance.myItems[AssetType.ITEM])
        {
            if (data.Value.useType_ == RushItemUseType.USE_CONSUMABLE)
            {
                if (data.Value.remains_ <= 0)
                {
                    MENUScript.WearItem(ItemHelper.ItemParentType.SHOP, data.Value.assetId_, false);
                }
            }
            else if (data.Value.useType_ == RushItemUseType.USE_SUBSCRIPTION)
            {
                int nowTime_ = DateTime.Now.Millisecond;
                int temp = DateTime.Now.Millisecond - data.Value.purchasedTime_.Millisecond;
                if (data.Value.remains_ <= temp)
                {
                    MENUScript.WearItem(ItemHelper.ItemParentType.SHOP, data.Value.assetId_, false);
                }
            }
            else if (data.Value.useType_ == RushItemUseType.USE_TREASURE)
            {
                if (data.Value.remains_ <= 0)
                {
                    MENUScript.WearItem(ItemHelper.ItemParentType.SHOP, data.Value.assetId_, false);
                }
            }
        }

        KartOptions.Instance.SaveRegistry();

        Debug.Log("down-SaveRegistry");
        RefreshKartCharacter();
        Debug.LogError("RefreshKartCharacter finish");

        if(MENUScript.currentMenuPos == 15){
            if(RushPacketFactory.Inst.getAcceptChallengeResultPacket.result == 0)
                KartOptions.Instance.launchchallenge = true;
        }
        
        bool istrue = Convert.ToBoolean(PlayerPrefs.GetInt("IsShowMP"));


        // Calls a static Java method to release the wake lock while the flag says one is held. It
        // then clears the flag, so the release happens once.
        if(iOSUtil.bIsPowerManager)
        {
            AndroidJavaClass powerManager = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
            powerManager.CallStatic("releaseWakeLock");
            iOSUtil.bIsPowerManager = false;
        }
       
        Debug.Log("down-powerManager");
    }

    /// <summary>
    /// Runs CheckItem first so KartOptions holds its settled equipment. It then passes kart,
    /// character and four item slots to the viewer, each cast to byte, so values above 255 wrap.
    /// </summary>
    public void RefreshKartCharacter()
    {
        KartOptions.Instance.CheckItem();

        TmpKartViewer.Instance.ChangeKartCharacter((byte)KartOptions.Instance.Kart, (byte)KartOptions.Instance.Character,
        (byte)KartOptions.Instance.ItemHand, (byte)KartOptions.Instance.ItemHead, (byte)KartOptions.Instance.ItemFace, (byte)KartOptions.Instance.ItemKart);

        TmpKartViewer.Instance.Show();
    }
    
    private static void _Login360()
    {
    }

    /// <summary>
    /// Calls the static Java method login360 on the activity class and returns at once. The login
    /// result is recorded later, in login360Return.
    /// </summary>
    public void Login360()
    {
        using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.cyletix.kartriderrush.KartRiderRushActivity"))
        {
            Debug.LogError("_____# Login360");
            pluginClass.CallStatic("login360");
            Debug.LogError("_____# Login360 return");
        }
    }
    
    public void LoginCenter()
    {
        AndroidJavaClass pluginClass = new AndroidJavaClass("com.cyletix.kartriderrush.KartRiderRushActivity");
        Debug.LogError("_____# LoginCenter");
        pluginClass.CallStatic("LoginCenter");
        Debug.LogError("_____# LoginCenter return");
    }

    public void ShowTxPayproxyActivity()
    {
        AndroidJavaClass pluginClass = new AndroidJavaClass("com.cyletix.kartriderrush.KartRiderRushActivity");
        Debug.LogError("_____# ShowTxPayproxy");
        pluginClass.CallStatic("ShowTxPayproxy");
        Debug.LogError("_____# ShowTxPayproxy return");
    }

    public void ShowNickName(){
        Instantiate(nickName);
    }

    /// <summary>
    /// Each case either moves to another status or waits on a flag, so a status changes at most
    /// once per frame here.
    /// </summary>
    void Update()
    {
        switch (currentStatus)
        {
            case MENUSCENE_STATUS.MENU_CHECKING_NEXONID:
                {
                    {
                        currentStatus = MENUSCENE_STATUS.MENU_CHECKING_NEXONLOGIN;
                    }
                }
                break;
            case MENUSCENE_STATUS.MENU_SELECT_SERVER:
                {
                    if(isShowServer==false){
                        Instantiate(ui_server);
                        isShowServer = true;
                    }
                }
                break;
            case MENUSCENE_STATUS.MENU_CHECKING_NEXONLOGIN:
                {
                    // The status moves to MENU_NORMAL_UPDATE before the message is sent, so later
                    // frames do not resend it. An existing game connection gets code 56 with
                    // parameter 0. Otherwise code 2 goes out with IsCyletixUser as its parameter
                    // when bUseCyletixID is set, and 0 when it is not.
                    if (true == login_platform_finish)
                    {
                        Debug.Log("_____@[MenuScene.cs] Update : NEXONLOGIN, Login Finish!");
                        currentStatus = MENUSCENE_STATUS.MENU_NORMAL_UPDATE;
                        if (RushServer.inst_.IsGameConn())
                        {
                            Debug.Log("_____@[MenuScene.cs] Update : ReLogin");
                            MonoBehaviourMessage2Param<int, int> data = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
                            data.Initialize(0, 56);
                            MonoBehaviourExCenter.Instance.SendMessage(0, 1024, data);
                        }
                        else
                        {
                            Debug.Log("_____@[MenuScene.cs] Update : Login");
                            MonoBehaviourMessage2Param<int, int> data = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
                            data.Initialize(iOSUtil.bUseCyletixID ? KartOptions.Instance.IsCyletixUser : 0, 2);
                            MonoBehaviourExCenter.Instance.SendMessage(0, 1024, data);
                        }
                    }
                }
                break;
            case MENUSCENE_STATUS.MENU_SHOWING_POPUP:
                {
                    currentStatus = MENUSCENE_STATUS.MENU_NORMAL_UPDATE;
                    if (!iOSUtil.bIsLogin)
                    {
                        currentStatus = MENUSCENE_STATUS.MENU_NORMAL_UPDATE;
                    }
                }
                break;
            case MENUSCENE_STATUS.MENU_NORMAL_UPDATE:
                break;
        }
    }

    /// <summary>
    /// After the base handling, a network message restarts the login sequence from the first
    /// status. A scene-change request loads resources by menu position before ReadyToChangeScene.
    /// </summary>
    override public void ReceiveMessage(int senderId, MonoBehaviourMessage msg)
    {
        base.ReceiveMessage(senderId, msg);
        // 서버에서 온 메시지 중, change scene을 일으킬만한 메시지.
        if (msg.type_ == MonoBehaviourMessageType.MPNETWORK_MESSAGE)
        {
            currentStatus = MENUSCENE_STATUS.MENU_CHECKING_NEXONID;
        }
        else if (msg.type_ == MonoBehaviourMessageType.CHANGE_SCENE)
        {
            // Positions 2, 3, 4, 15 and 16 load single-player resources and clear
            // isSendReadyToSceneMessage. Positions 6 and 7 choose by game type. Any other position
            // loads nothing.
            if (MENUScript.currentMenuPos == 2 ||
                MENUScript.currentMenuPos == 4 ||
                MENUScript.currentMenuPos == 3 ||
                MENUScript.currentMenuPos == 15 ||
                MENUScript.currentMenuPos == 16)
            {
                singleManager.Instance.LoadResources();
                isSendReadyToSceneMessage = false;
            }
            else if (MENUScript.currentMenuPos == 6 ||
                MENUScript.currentMenuPos == 7)
            {
                if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI)
                {
                    userData.Instance.LoadResources();
                }
                else
                {
                    singleManager.Instance.LoadResources();
                }
            }
            Debug.Log("<MenuScene> CHANGE_SCENE Received");
            ReadyToChangeScene();
        }
    }

    /// <summary>
    /// Closes the connections and resets the session. It returns to the login-check state with
    /// login_platform_finish cleared, so Update waits for a fresh platform answer. It then starts
    /// LoginCenter for the CENTER store type and Login360 otherwise.
    /// </summary>
    private void CyletixButtonClicked()
    {
        RushServer.inst_.AllClose();
        RushServerInfo.serverInfo.ResetSession();
        currentStatus = MENUSCENE_STATUS.MENU_CHECKING_NEXONLOGIN;
        login_platform_finish = false;
        Time.timeScale = 1f;
        if (iOSUtil.STORE_TYPE == (int)iOSUtil.StoreType.CENTER)
        {
            LoginCenter();
        }
        else
        {
            Login360();
        }
        Time.timeScale = 1f;
    }

    private void FriendButtonClicked()
    {
        ShowNotice();
        Time.timeScale = 1f;
    }

	/// <summary>
	/// Marks LOG_IN as pending and, unless bIgnoreOhg is set, starts the login on nxmpLoginRegist.
	/// With no component assigned, only the flag changes.
	/// </summary>
	public void MPLogin ()
	{
		
		mpUpdating_ |= (int)MPUpdatingFlag.LOG_IN;
		if (!iOSUtil.bIgnoreOhg)
        {            
            Debug.Log("_____@ [MenuScene.cs-762] Call- MPLogin()");
            if (nxmpLoginRegist != null)
            {
                Debug.Log("_____@ [MenuScene.cs-765] MPLogin()__StartCyletixLogin()");
                nxmpLoginRegist.StartCyletixLogin();
            }
        }
    }
    /// <summary>
    /// Always leaves the state machine in MENU_NORMAL_UPDATE, so Update sends no login afterward.
    /// </summary>
    public void MPLogout ()
	{
		if (!iOSUtil.bIgnoreOhg)
        {
            Debug.Log("_____@ [MenuScene.cs-789] Call- MPLogout()");
            if (nxmpLoginRegist != null)
            {
                Debug.Log("_____@ [MenuScene.cs-792] MPLogout()__CyletixLogout()");
                nxmpLoginRegist.CyletixLogout();
            }
        }
        currentStatus = MENUSCENE_STATUS.MENU_NORMAL_UPDATE;
	}

	
    int _CyletixSocialLaunch(string strType, string strAccessToken, string strCharacterID, string strServiceID, string strServerCode)
    {
        return 1;
    }

    public int CyletixSocialLaunch(string strType, string strAccessToken, string strCharacterID, string strServiceID, string strServerCode)
    {
		int cyletixId = 0;
	    
        return cyletixId;
    }

	private void ShowMainBanner()
	{
	}

	/// <summary>
	/// Random.Range(0, 99) on ints yields 0 to 98. The first Option ad whose range [nChanceStart,
	/// nChanceEnd) holds the roll wins; for example, a roll of 42 picks an entry spanning 40 to 50.
	/// If none matches, url stays null.
	/// </summary>
	private void ShowOptionBanner()
	{
		if (CAdMgr.Inst.isExistAd("Option"))
		{
			int value = UnityEngine.Random.Range(0, 99);
			string url = null;

			foreach (CAdInfo type in CAdMgr.Inst.GetAd("Option"))
			{
				if (value >= type.nChanceStart && value < type.nChanceEnd)
				{

					url = type.GetUrl ();
					break;
				}
			}

			if (url != null && url.Length > 0)
			{				
			}
		}
	}

	/// <summary>
	/// The bIsShownLte flag limits this to one run while it stays true. The page address is built
	/// from the server name, the notice version and the language.
	/// </summary>
	private void ShowLTEAdBanner()
    {
		if (iOSUtil.IsLteService() == 1 && !iOSUtil.bIsShownLte)
        {
			iOSUtil.bIsShownLte = true;
			string url = string.Format(iOSUtil.HttpServerName + "config/notice/lte-notice-" + iOSUtil.cLteNoticeVersion + "-"+KartOptions.Instance.DefaultLanguage+".html");
		}
	}

	/// <summary>
	/// Rolls 0 to 98 against the percentage parsed from cLteAdsChace. With 30, rolls 0 to 30 pass,
	/// which is 31 of 99 outcomes. A zero or negative percentage never passes, and a non-numeric
	/// string makes Convert.ToInt32 throw FormatException.
	/// </summary>
	private void ShowLTEBanner()
    {
		if (iOSUtil.IsLteUse() == 1 && iOSUtil.IsLteService() == 0 && iOSUtil.cLteAdsChace != null)
        {
			int nPercentage = Convert.ToInt32(iOSUtil.cLteAdsChace);			
			int value = UnityEngine.Random.Range(0, 99);

			if (nPercentage > 0 && value <= nPercentage)
            {
				string url = string.Format(iOSUtil.HttpServerName + "config/notice/lte-ads-"+KartOptions.Instance.DefaultLanguage+".html");
			}
		}
	}

    public void RefreshKartCharacterPos( Vector3 v3 )
    {
        TmpKartViewer.Instance.ChngePos( v3 );
    }

    public void ResetKartCharacterPos()
    {
        TmpKartViewer.Instance.ResetPos();
    }

	public void ShowNotice ()
	{
		iOSEvent.ShowAllNotice(iOSUtil.LocalNoticeDir);
	}

	private void ShowBanner()
	{
		Debug.Log("_____@ [MenuScene.cs] Call- ShowBanner()");
		ShowMainBanner();
		ShowOptionBanner();
		ShowLTEBanner();
		ShowNotice();
		ShowLTEAdBanner();
	}

	/// <summary>
	/// Saves the fixed name "RUSH", the device's unique identifier as the user SN, IsCyletixUser 0
	/// and zeroed win and loss counts. Because IsCyletixUser is 0, the code-2 message always
	/// carries 0.
	/// </summary>
	private void GuestLogin()
	{
		KartOptions.Instance.DefaultUserName = "RUSH";
		KartOptions.Instance.DefaultUserSN = SystemInfo.deviceUniqueIdentifier;
		KartOptions.Instance.IsCyletixUser = 0;
		KartOptions.Instance.MultiWin = 0;
		KartOptions.Instance.MultiLose = 0;
		KartOptions.Instance.SaveRegistry();
		
		if (RushServer.inst_.IsGameConn())
        {
			MonoBehaviourMessage2Param<int, int> data = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			data.Initialize(0, 56);
			MonoBehaviourExCenter.Instance.SendMessage(0, 1024, data);
        }
		else
        {
			MonoBehaviourMessage2Param<int, int> data = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			data.Initialize(iOSUtil.bUseCyletixID ? KartOptions.Instance.IsCyletixUser : 0, 2);
			MonoBehaviourExCenter.Instance.SendMessage(0, 1024, data);
		}
	}

	/// <summary>
	/// Splits at the first underscore: "Add_Bob" gives action "Add" and argument "Bob", which is
	/// stored as Add_CharName and sent as code 57. "Add_a_b" keeps "a_b" whole. Delete sends 58.
	/// Block, Accept and Reject only store their argument, since the code stays 0. A string with no
	/// underscore makes IndexOf return -1, and Substring then throws ArgumentOutOfRangeException.
	/// </summary>
	public void RequestFriendProcess(string strParam)
	{
		Debug.Log("_____@ [MenuScene.cs] Call- Friend Process(string) : " + strParam);
		int index = strParam.IndexOf("_");
		int nMessageCode = 0;
		string fcPart = strParam.Substring(0, index);
		string npPart = strParam.Substring(index + 1);

		if(fcPart.Equals("Add"))
		{
			nMessageCode = 57;
			PlayerPrefs.SetString("Add_CharName", npPart);
		}
		else if(fcPart.Equals("Delete"))
		{
			nMessageCode = 58;
			PlayerPrefs.SetString("Delete_CharID", npPart);
		}
		else if(fcPart.Equals("Block"))
		{
			PlayerPrefs.SetString("Block_CharID", npPart);
		}
		else if(fcPart.Equals("Accept"))
		{
			PlayerPrefs.SetString("Accept_CharID", npPart);
		}
		else if(fcPart.Equals("Reject"))
		{
			PlayerPrefs.SetString("Reject_CharID", npPart);
		}

		if(nMessageCode != 0)
		{
			MonoBehaviourMessage2Param<int, int> data = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			data.Initialize(0, nMessageCode);
			MonoBehaviourExCenter.Instance.SendMessage(0, 1024, data);			
		}		
	}

	/// <summary>
	/// Only "Current" maps to a message (code 59); any other string sends nothing.
	/// </summary>
	public void RequestFriendList(string strParam)
	{
		int nMessageCode = 0;
		int nCharID = KartOptions.Instance.CharID;
	    
		if(strParam.Equals("Current"))
		{
			nMessageCode = 59;
		}

		if(nMessageCode != 0)
		{
			MonoBehaviourMessage2Param<int, int> data = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			data.Initialize(0, nMessageCode);
			MonoBehaviourExCenter.Instance.SendMessage(0, 1024, data);			
		}		
	}

	///////app push callback//////
	// 플랫폼별 PUSH 토큰 값을 CALLBACK 해주는 함수
	public void OnRegistPush (string strRegistrationID)
	{
		Debug.Log("____@ [MenuScene.cs] OnRegistPush(string, bool)___Registration ID : " + strRegistrationID);
		
		// Without an assigned nxmpLoginRegist, the registration id is only logged.
		if (nxmpLoginRegist != null)
		{
			nxmpLoginRegist.RegistDevicePushFinish(strRegistrationID);
		}
	}

	/// <summary>
	/// A count of 1 restarts the login check and the platform login; any other value changes
	/// nothing.
	/// </summary>
	public void ServerLoginFinish(int nCount)
	{
		if (nCount == 1)
		{
			currentStatus = MENUSCENE_STATUS.MENU_CHECKING_NEXONLOGIN;
			nxmpLoginRegist.StartCyletixLogin();
		}
		else if (nCount == 2)
		{
		}
	}


    public void loginReturnToken(string token) {

        Debug.LogError("loginReturnToken");
        KartOptions.Instance.Token = token;
    }

    public void SetTencentVIP(string ip){
        Debug.LogError("ERROR : "+ ip);
        RushServerInfo.m_TencentVIP = ip;
        RushServerInfo.m_isTencentVIP = true;
    }
    

    /// <summary>
    /// A null or empty id calls Login360 again and leaves the login unfinished. A real id marks the
    /// platform login as finished, opens the server picker, becomes the saved user SN and sets firstlogin.
    /// </summary>
    public void login360Return(string platformUserId){
        Debug.LogError("--- print 360platformUserid: "+platformUserId);
        if (string.IsNullOrEmpty(platformUserId)) { 
            Login360();
        }
        else{
            login_platform_finish = true;
            currentStatus= MENUSCENE_STATUS.MENU_SELECT_SERVER;
            KartOptions.Instance.DefaultUserSN = platformUserId;
            KartOptions.Instance.firstlogin = true;
        }
    }
}
