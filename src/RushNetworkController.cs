/*
 * Bridges the game's message bus and the three server connections. Each frame, Update has
 * RushNetworkManager run its session and packet queue, then polls the login, game and relay
 * sockets. Packets come back through ProcessPacket(packet, senderID), while outgoing work arrives
 * through ReceiveMessage, where the RUSH_CODE in rparam_ picks a request method that builds a
 * packet for SendPacket. Handlers store results in shared singletons such as KartOptions, userData
 * and RushServerInfo, then post RUSHSERVER_MESSAGE to STAGE_SERVER_RECEIVE or redraw a screen
 * found by name. Connections chain: the login reply stores the game address, a room create or
 * check-in stores the relay address and reposts LOGIN_IN_RELAY, and the relay login sends the room
 * packet chosen by m_reqType.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Routes client requests to the login, game and relay servers, and turns their responses into
/// local state, stage messages and UI updates. The packet type decides the handler.
/// </summary>
public class RushNetworkController : MonoBehaviourEx, RushNetStage
{
    /// <summary>
    /// Only the Instance getter assigns this field. Awake registers the controller as the stage but
    /// leaves instance_ alone. Handlers such as RushLoginInGameResponse call instance_.StopRetry()
    /// and instance_.DoneLoginTry() directly, so they rely on the controller having been created
    /// through Instance beforehand.
    /// </summary>
    public static RushNetworkController instance_ = null;

    /// <summary>
    /// Returns the single shared controller and creates it on the first read. Later reads return
    /// the cached component without touching Resources again.
    /// </summary>
    public static RushNetworkController Instance
    {
        get
        {
            // This creates the controller lazily from the prefab on first access. If the prefab or
            // component is missing, it returns null.
            if (instance_ == null)
            {
                // The loaded prefab is cloned, and the cast requires its root to be a GameObject.
                // GetComponent looks only at that root object, so the RushNetworkController
                // component must sit on the prefab's top object, not on a child.
                GameObject _singleton = (GameObject)Instantiate(Resources.Load("Prefabs/RushNetwork"));            

                if (_singleton != null)
                {
                    instance_ = _singleton.GetComponent<RushNetworkController>();
                    if (instance_ != null)
                    {
                        // The controller persists across scene loads, so the network state
                        // survives scene changes.
                        DontDestroyOnLoad(instance_);
                    }
                }
                else
                {
                    // The missing-prefab error is logged only in development builds. A release
                    // build returns null here with no message at all.
                    if (Debug.isDebugBuild)
                    {
                        Debug.LogError("Prefabs/RushNetwork is not found");
                    }
                }
            }

            // Callers get null when the prefab could not be turned into a controller. Each later
            // read tries the load again, because instance_ is still null.
            return instance_;
        }
    }

    /// <summary>
    /// Lets code ask whether the controller exists without triggering the prefab load that reading
    /// Instance would cause.
    /// </summary>
    public static bool IsInstantiated()
    {
        return (instance_ != null);
    }

    /// <summary>
    /// Unity calls Awake during Instantiate for an active object, so this runs inside the Instance
    /// getter. The manager therefore already has its stage and server by the time Instance returns.
    /// </summary>
    void Awake()
    {
        // The controller registers itself as the network stage when the prefab wakes, before any
        // packet is processed.
        RushNetworkManager.Inst.Stage = this;
        RushNetworkManager.Inst.RushServer = RushServer.Inst;

		// The server id starts as the stored user serial number. Room creation and room-in set the
		// same value again when they switch the session mode.
		RushNetworkManager.Inst.RushServer.Id = KartOptions.Instance.DefaultUserSN;
    }


    void Start()
    {
        // Records the real time at start. Time.realtimeSinceStartup keeps counting while the game
        // is paused or time-scaled.
        lastInterval_ = Time.realtimeSinceStartup;
        // Background and foreground callbacks are wired here, so ResignedActive can close
        // connections.
        BackgroundNotifier.resign_ = ResignedActive;
        BackgroundNotifier.active_ = BecameActive;
        RushLastReceivedPacket.gameParam_ = null;
    }


    void Update()
    {
        // The session and the queued packets are processed before new packets are read each frame.
        RushNetworkManager.Inst.ProcessSession();
        RushNetworkManager.Inst.ProcessPacketQueue();

        if (RushNetworkManager.Inst != null && RushNetworkManager.Inst.RushServer != null)
        { 
            // Receive failures are logged and swallowed so the frame loop keeps running.
            try 
            {
                // All three receives share one try block. An exception in the login receive
                // therefore skips the game and relay receives until the next frame, and an
                // exception in the game receive skips the relay receive.
                RushNetworkManager.Inst.RushServer.ReceiveLoginPacket();
                RushNetworkManager.Inst.RushServer.ReceiveGamePacket();
                RushNetworkManager.Inst.RushServer.ReceiveRelayPacket();
            }
            catch (Exception e) 
            {
                Debug.LogError("[RushNetworkController - Update] : " + e.ToString()); 
            }
        }
    }

    /// <summary>
    /// SERVER_TIMEOUT_INTERVAL (10 s) is the loading-indicator and back-to-menu timeout used by the
    /// requests.
    /// </summary>
    const float SERVER_CHECK_RATE = 0.1f;
    const float FAST_REFRESH_RATE = 0.5f;
    const float SLOW_REFRESH_RATE = 30.0f;
    /// <summary>
    /// Declared as short, it widens implicitly to the float that WaitAndBackToMainMenu takes.
    /// </summary>
    const short SERVER_TIMEOUT_INTERVAL = 10;

    float lastServerCheck_ = 0.0f;
    double lastInterval_ = 0.0f;

    /// <summary>
    /// Reports a lost or missing connection. Relay request methods call it when IsRelayConn() is
    /// false, and RushVsCampResponse calls it on a failed result. Unlike the one-argument
    /// RushServerError, it always closes the relay and sends the fixed RES_E_CONNECTSERVER instead
    /// of a server code.
    /// </summary>
    public void RushServerNotAvailable()
    {
        // Every loading indicator is stopped, not only the one the failing request started, so any
        // other pending request loses its indicator too.
        RushUIManager.Instance.AllStopLoading();

        RushServer.inst_.RelayClose();

        KartManager.Instance.SetNetworkProc(false);
        MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        // Connection loss is reported as RES_E_CONNECTSERVER with -1 in place of a request code.
        dispatchMessage.Initialize((int)RUSH_RESULT.RES_E_CONNECTSERVER, -1);
        // The message goes from NO_TYPE to the STAGE_SERVER_RECEIVE id. Every response handler in
        // this class uses this same route to report to the stage.
        MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
    }

    /// <summary>
    /// Public entry for server-side failures. It stops every loading indicator first, then takes
    /// the disconnecting path of the private overload. RushGameStartResponse calls the private
    /// overload directly, so that path leaves indicators running.
    /// </summary>
    public void RushServerError(int errorCode)
    {
        RushUIManager.Instance.AllStopLoading();
        RushServerError(errorCode, false);
    }

    /// <summary>
    /// Shared error path: it optionally closes the relay, clears the network-busy state, and
    /// dispatches the code to the stage with 0 as the second value.
    /// </summary>
    void RushServerError(int errorCode, bool bNotDisconn)
    {
        if (!bNotDisconn)
        {
            RushServer.inst_.RelayClose();
        }

        KartManager.Instance.SetNetworkProc(false);
        MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        // The second value is 0 rather than a RUSH_CODE, so this message carries the failing code
        // but not the request that produced it. Callers pass either a server response code or, in
        // RushBuyPowerResponse, the packet's m_result.
        dispatchMessage.Initialize(errorCode, 0);
        MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
    }

    /// <summary>
    /// Runs one blocking ReceivePacket on the coroutine's first step, which StartCoroutine executes
    /// at once. The coroutine then ends after a single frame.
    /// </summary>
    public IEnumerator WaitAndPrint()
    {
        RushNetworkManager.Inst.RushServer.ReceivePacket();

        yield return 0;
    }

    /// <summary>
    /// Coroutine form of a relay connect that first drops any relay connection. All the work
    /// happens before the single yield, so StartCoroutine performs it at once, inside the caller's
    /// frame.
    /// </summary>
    public IEnumerator IRelayConnect(RushRelayRequstType _type)
    {
        // Any previous relay is closed first, even when the new connection is skipped.
        RushServer.inst_.RelayClose();

        // The stored room number is logged before the guard, so it appears in the log even when no
        // connection is attempted.
        Debug.LogError(String.Format("Relay Room : {0}", userData.instance_.mWaitRoomData.RoomNumber));

        // A relay connection is attempted only with a positive room number and ticket. Otherwise
        // the relay stays closed.
        if ((userData.instance_.mWaitRoomData.RoomNumber > 0) && (userData.instance_.mWaitRoomData.RoomTicket > 0))
        {
            // The request type is stored before Connect because RushLoginInRelayResponse reads it
            // later to choose between a room create and a room-in.
            RushServerInfo.serverInfo.m_reqType = _type;
            RushNetworkManager.Inst.RushServer.Connect(RushServerType.TYPE_RELAY);
        }

        yield return null;
    }

    /// <summary>
    /// Starts IConnect as a coroutine. Like IRelayConnect, it does its work before the first yield,
    /// so the connect call happens during this call.
    /// </summary>
    public void ConnectDelegate(RushServerType _type)
    {
        StartCoroutine(IConnect(_type));
    }
    public IEnumerator IConnect(RushServerType _type)
    {
        // Each server type has its own precondition. A type that fails its check is skipped
        // silently, and the coroutine still ends normally.
        switch (_type)
        {
            case RushServerType.TYPE_LOGIN:
              // The login server is reached with no precondition, since the session starts there
              // and the game connection depends on its session.
              RushNetworkManager.Inst.RushServer.Connect(_type);
                break;
            case RushServerType.TYPE_GAME:
                // The game server connection is made only after the login server has issued a
                // session.
                if (RushServerInfo.serverInfo.IsGetSession(RushServerType.TYPE_LOGIN))
                {
                    int bshow=PlayerPrefs.GetInt("ShowFriendList",1);
                    // ShowFriendList defaults to 1. The native list is closed once and the
                    // preference is saved as 0 so it is not closed again.
                    if (bshow == 1)
                    {
                        AndroidJavaClass native_closefriend = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
                        if (native_closefriend != null)
                        {
                            Debug.Log("_____@ [RushNetworkController_Game.cs] Server Error___Close Friend ListView");
                            native_closefriend.CallStatic("NXMPFriendListClose");
                            PlayerPrefs.SetInt("ShowFriendList",0);
                            PlayerPrefs.Save();
                        }
                    }
                    MENUScript.removeSpeedChampionRanking();
                    // The speed champion ranking is removed and the connecting message box is
                    // raised before Connect, so the UI already shows the transition while the game
                    // connection is opened.
                    popupManager.Instance.ShowMessageBox(0, SysTextManager.Inst.GetText("MAIN_CONNECT_TO_GAMESERVER"));
                    RushNetworkManager.Inst.RushServer.Connect(_type);
                }
                break;
            // Same room guard as IRelayConnect, but here the old relay is not closed and m_reqType
            // is not set. The relay login reply therefore acts on the request type stored by the
            // last room create or check-in.
            case RushServerType.TYPE_RELAY:
                if ((userData.instance_.mWaitRoomData.RoomNumber > 0) && (userData.instance_.mWaitRoomData.RoomTicket > 0))
                {
                    RushNetworkManager.Inst.RushServer.Connect(_type);
                }
                break;
        }
        yield return null;
    }

    /// <summary>
    /// Marks a leaving player without removing them. It walks slot keys 0 to PLAYER_MAX_KART - 1,
    /// skips empty slots, and flags every entry whose UserID equals the packet's. An unknown id
    /// changes nothing but still returns true.
    /// </summary>
    private bool RushUserDisconnectResponse(RushPacket packet)
    {
        UserDisconnectPacket p = (UserDisconnectPacket)packet;

        for (int i = 0; i < KartManager.PLAYER_MAX_KART; i++)
        {
            if (userData.Instance.mUserDataDict.ContainsKey(i))
            {
                if (p.UserID == userData.instance_.mUserDataDict[i].UserID)
                {
                    userData.instance_.mUserDataDict[i].IsDisconnect = true;
                    Debug.Log("RushUserDisconnectResponse IsDisconnect : " + userData.instance_.mUserDataDict[i].Name + ", : " + userData.instance_.mUserDataDict[i].IsDisconnect);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// This one-argument overload only logs and reports the packet as handled. Packets are routed
    /// to handlers only by the overload that also takes senderID.
    /// </summary>
    public bool ProcessPacket(RushPacket packet)
    {
        Debug.Log("[RUSH+] public bool ProcessPacket(RushPacket packet)");
        return true;
    }

    /// <summary>
    /// senderID plays no part in routing. Only the packet's runtime type picks the handler, and the
    /// handler's return value is passed back to the caller as the handled flag.
    /// </summary>
    public bool ProcessPacket(RushPacket packet, string senderID)
    {
        // Dispatch compares the exact runtime type, so a subclass of a listed packet type does not
        // match. The first matching line wins.
        if (packet.GetType() == typeof(RushHeartBeatPacket)) return RushHeartBeatResponse(packet);
        // The three login packets come one from each server. LLoginPacket comes from login,
        // GLoginPacket from game and RLoginPacket from relay, matching the server type each
        // request method sends to.
        if (packet.GetType() == typeof(LLoginPacket)) return RushLoginInLoginResponse(packet);
        if (packet.GetType() == typeof(GLoginPacket)) return RushLoginInGameResponse(packet);
        if (packet.GetType() == typeof(RLoginPacket)) return RushLoginInRelayResponse(packet);
        if (packet.GetType() == typeof(PresentPacket)) return RushPresentResponse(packet);
        if (packet.GetType() == typeof(RoomListPacket)) return RushUpdateRoomListResponse(packet);
        if (packet.GetType() == typeof(RoomCreatePacket)) return RushRoomCreateResponse(packet);
        if (packet.GetType() == typeof(RoomInPacket)) return RushRoomInResponse(packet);
        
        if (packet.GetType() == typeof(ChallengeResultPacket)) return RushChallengResultResponse(packet);
        if (packet.GetType() == typeof(VerifyChallengePacket)) return RushVerifyChallengeResponse(packet);

        if (packet.GetType() == typeof(RoomInResponse2Packet)) return RushRoomInResponse2(packet);
        if (packet.GetType() == typeof(RoomOutPacket)) return RushRoomOutResponse(packet);
        if (packet.GetType() == typeof(RoomOutResponse2Packet)) return RushRoomOutResponse2(packet);
        if (packet.GetType() == typeof(TrackChangePacket)) return RushTrackChangeResponse(packet);
        if (packet.GetType() == typeof(GameModeChangePacket)) return RushGameModeChangeResponse(packet);
        if (packet.GetType() == typeof(ReadyChangePacket)) return RushReadyChangeResponse(packet);
        if (packet.GetType() == typeof(GameStartPacket)) return RushGameStartResponse(packet);
        if (packet.GetType() == typeof(GameEndPacket)) return RushGameEndResponse(packet);
        if (packet.GetType() == typeof(GetRecordPacket)) return RushGetRecordResponse(packet);
        if (packet.GetType() == typeof(RecordUpdatePacket)) return RushRecordUpdateResponse(packet);
        
        if (packet.GetType() == typeof(PurchaseItemPacket)) return RushPurchaseItemResponse(packet);
        if (packet.GetType() == typeof(SingleCompensationPacket)) return RushSingleCompensationResponse(packet);
        if (packet.GetType() == typeof(MissionDataSave2Packet)) return RushMissionDataSaveResponse2(packet);
        if (packet.GetType() == typeof(UseItemPacket)) return RushUseItemResponse(packet);
        if (packet.GetType() == typeof(LucciItemBuyPacket)) return RushLucciItemBuyResponse(packet);
        if (packet.GetType() == typeof(LucciStartItemBuyPacket)) return RushBuyStartItemResponse(packet);
        if (packet.GetType() == typeof(UserDisconnectPacket)) return RushUserDisconnectResponse(packet);
        // The match is on RushPlayerPacket, yet GoNetKart.Receive takes a PlayerPacket. The cast
        // therefore depends on RushPlayerPacket being a PlayerPacket, and Receive's result is
        // returned unchanged.
        if (packet.GetType() == typeof(RushPlayerPacket)) return GoNetKart.Receive((PlayerPacket)packet);

        if (packet.GetType() == typeof(TrackRankingPacket)) return RushTrackRankingResponse(packet);
        if (packet.GetType() == typeof(RushHostWarningPacket)) return RushHostWarningResponse(packet);

        if (packet.GetType() == typeof(RushVsCampPacket)) return RushVsCampResponse(packet);
        if (packet.GetType() == typeof(RushAttendPacket)) return RushAttendResponse(packet);

        if (packet.GetType() == typeof(GarageItemPacket)) return RushGarageItemResponse(packet);
        // RRoomCreatePacket is the relay server's room create reply. It is distinct from
        // RoomCreatePacket, which comes from the game server and leads to the relay login.
        if (packet.GetType() == typeof(RRoomCreatePacket)) return RushCreateRoomInRelayResponse(packet);
        if (packet.GetType() == typeof(GCheckInPacket)) return RushCheckInRoomResponse(packet);
        if (packet.GetType() == typeof(AIGameEndPacket)) return RushGameAIEndResponse(packet);

        // GSingleStartPacket is routed to the single compensation handler, which casts it to
        // SingleCompensationPacket.
        if (packet.GetType() == typeof(GSingleStartPacket)) return RushSingleCompensationResponse(packet);

        if (packet.GetType() == typeof(RushRHeartBeatPacket)) return RushRHeartBeatResponse(packet);

        if (packet.GetType() == typeof(GReLoginPacket)) return RushReLoginInGameResponse(packet);

        if (packet.GetType() == typeof(RiderNameSavePacket)) return RiderNameResponse(packet);
        if (packet.GetType() == typeof(TreasureSavePacket)) return RushTreasureResponse(packet);
        if (packet.GetType() == typeof(NoticeSavePacket)) return RushNoticeResponse(packet);

        if (packet.GetType() == typeof(FindFriendPacket)) return RushFindFriendResponse(packet);
        if (packet.GetType() == typeof(GFriendAddPacket)) return RushFriendAddResponse(packet);
        if (packet.GetType() == typeof(GFriendDeletePacket)) return RushFriendDeleteResponse(packet);
        if (packet.GetType() == typeof(GFriendListPacket)) return RushFriendListResponse(packet);
        if (packet.GetType() == typeof(GReLoginPacket)) return RushReLoginInGameResponse(packet);
        if (packet.GetType() == typeof(CallarixItemBuyPacket)) return RushTencentItemBuyResponse(packet);
        if (packet.GetType() == typeof(ChargePacket)) return RushChargeResponse(packet);
        

        if (packet.GetType() == typeof(PhotoSavePacket)) return RushPhotoSaveResponse(packet);

        if (packet.GetType() == typeof(FindFriendPacket)) return RushFindFriendResponse(packet);
        if (packet.GetType() == typeof(AddFriendPacket)) return RushAddFriendResponse(packet);
        if (packet.GetType() == typeof(DeleteFriendPacket)) return RushDeleteFriendResponse(packet);
        if (packet.GetType() == typeof(AddFriendLimitPacket)) return RushAddFriendLimitResponse(packet);
        if (packet.GetType() == typeof(ReComFriendPacket)) return RushRecomFriendResponse(packet);
        if (packet.GetType() == typeof(RushChallengeRanking)) return RushChallengeRankingResponse(packet);
        if (packet.GetType() == typeof(RushChangeKartCharacter)) return RushChangeKartCharacterRespopnce(packet);

		if (packet.GetType() == typeof(ChatMessagePacket)) return RushChatMessageResponse(packet);		
        // A pushed message reuses the same redraw as a fetched message list, through
        // RushReceiveMessageResponse.
        if (packet.GetType() == typeof(ReceiveMessagePacket)) return RushReceiveMessageResponse(packet);
        if (packet.GetType() == typeof(ChallengeRecommendFriendPacket)) return RushChallengeRecommendFriendResponse(packet);
        if (packet.GetType() == typeof(ChallengeListPacket)) return RushChallengeListResponse(packet);
        if (packet.GetType() == typeof(ChallengeListDetailPacket)) return RushChallengeListDetailResponse(packet);
        
        if (packet.GetType() == typeof(GiftFriendPowerPacket)) return RushGiftFriendPowerRespons(packet);
        if (packet.GetType() == typeof(ReceivePowerPacket)) return RushReceivePowerResponse(packet);
        if (packet.GetType() == typeof(AcceptChallengePacket)) return RushAcceptChallengeResponse(packet);
        if (packet.GetType() == typeof(BuyPowerPacket)) return RushBuyPowerResponse(packet);
        if (packet.GetType() == typeof(AcceptChallengeResultPacket)) return RushAcceptChallengeResultResponse(packet);
        if (packet.GetType() == typeof(AddFriendInfoPacket)) return RushAddFriendInfoResponse(packet);
		if (packet.GetType() == typeof(GetMessagesPacket)) return RushGetMessagesResponse(packet);
        if (packet.GetType() == typeof(GetStrangerInfoPacket)) return RushGetStrangerInfoReponse(packet);
        if (packet.GetType() == typeof(AwardPacket)) return RushAwardListResponse(packet);
        if (packet.GetType() == typeof(SpeedChampionRankingPacket)) return RushSpeedChampionRankResponse(packet);
        if (packet.GetType() == typeof(SpeedChampionGameResultPacket)) return RushSpeedChampionGameResultResponse(packet);
        if (packet.GetType() == typeof(SpeedChampionFriendRnakingPacket)) return RushSpeedChampionFriendRankResponse(packet);
        // Packets of any unlisted type are reported as unhandled.
        return false;
    }

    /// <summary>
    /// Handles a scene change. CancelInvoke() with no name stops every pending Invoke on this
    /// controller, including a running CallRetry repeat, but RetryCount stays where the last tick
    /// left it. IsRetryCounting restores it on its next call, because nothing is invoking by then.
    /// </summary>
    private void ProcessChangeSceneMessage(MonoBehaviourMessage msg)
    {
        CancelInvoke();
        MonoBehaviourMessage1Param<StageType> param = (MonoBehaviourMessage1Param<StageType>)msg;
        Debug.Log("[RUSH=] ProcessChangeSceneMessage Message Received");

    }

    /// <summary>
    /// Turns a stage request into a server request. rparam_ holds the RUSH_CODE, and lparam_ holds
    /// its single int argument, such as a room index, a user id or a ranking type. Codes without a
    /// case are ignored.
    /// </summary>
    private void ProcessClientMessage(MonoBehaviourMessage msg)
    {
        MonoBehaviourMessage2Param<int, int> param = (MonoBehaviourMessage2Param<int, int>)msg;

        // A direct cast throws on a message of another type instead of giving null, so this check
        // only stops a null message.
        if (param == null) return;

        // For a flagged user every connection is closed and no request is sent.
        if (KartManager.Instance.bIsHackUser)
        {
            RushServer.Inst.AllClose();
            return;
        }

        // The group labels below do not decide the server. ROOM_CREATE and CHECKIN_ROOM, listed
        // under Relay, send to the game server, and each request method picks its own server type.
        switch (param.rparam_)
        {
            // New
            case (int)RUSH_CODE.GARAGE_ITEM: RushGarageItemRequest(); break;
            case (int)RUSH_CODE.VSCAMP: RushVsCampRequest(); break;
            case (int)RUSH_CODE.HOSTWARNING: RushHostWarningRequest(); break;
            // Login
            case (int)RUSH_CODE.LOGIN_IN_LOGIN: RushLoginInLoginRequest(param.lparam_); break;
            case (int)RUSH_CODE.UPDATE_ROOM_LIST: RushUpdateRoomListRequest(param.lparam_); break;
            case (int)RUSH_CODE.CHALLENGE_RESULT: RushChallengResultRequest(); break;
            case (int)RUSH_CODE.VERIFY_CHALLENGE: RushVerifyChallengeRequest(); break;
            
            // Relay
            case (int)RUSH_CODE.ROOM_CREATE: RushRoomCreateRequest(); break;
            // The room index is stored for later. The relay login that follows a successful
            // check-in reads it to choose the room entry to join.
            case (int)RUSH_CODE.CHECKIN_ROOM: RushCheckInRoomRequest(param.lparam_); break;
            case (int)RUSH_CODE.ROOM_OUT: RushRoomOutRequest(); break;
            case (int)RUSH_CODE.TRACK_CHANGE: RushTrackChangeRequest(); break;
            case (int)RUSH_CODE.GAME_MODE_CHANGE: RushGameModeChangeRequest(); break;
            case (int)RUSH_CODE.READY_CHANGE: RushReadyChangeRequest(); break;
            case (int)RUSH_CODE.GAME_START: RushGameStartRequest(); break;
            case (int)RUSH_CODE.GAME_AI_END: RushGameAIEndRequest(); break;
            case (int)RUSH_CODE.GAME_END: RushGameEndRequest(); break;
            case (int)RUSH_CODE.GET_RECORD: RushGetRecordRequest(); break;
            case (int)RUSH_CODE.RECORD_UPDATE: RushRecordUpdateRequest(); break;
            case (int)RUSH_CODE.GET_TRACK_RANKING: RushTrackRankingRequest(param.lparam_); break;
            case (int)RUSH_CODE.SINGLE_COMPENSATION: RushSingleCompensationRequest(); break;
            case (int)RUSH_CODE.MISSIONDATA_SAVE2: RushMissionDataSaveRequest2(); break;
            case (int)RUSH_CODE.USE_ITEM: RushUseItemRequest(param.lparam_); break;
            case (int)RUSH_CODE.PURCHASE_ITEM: RushPurchaseItemRequest(); break;
            case (int)RUSH_CODE.LUCCI_ITEM_BUY: RushLucciItemBuyRequest(); break;
            case (int)RUSH_CODE.LUCCI_STARTITEM_BUY: RushBuyStartItemRequest(); break;
            case (int)RUSH_CODE.PRESENT: RushPresentRequest(); break;
            case (int)RUSH_CODE.LOGIN_IN_GAME: RushLoginInGameRequest(param.lparam_); break;
            // This class also posts LOGIN_IN_RELAY itself after a room create or check-in
            // succeeds, which is how those flows reach the relay login.
            case (int)RUSH_CODE.LOGIN_IN_RELAY: RushLoginInRelayRequest(param.lparam_); break;

            case (int)RUSH_CODE.SINGLE_START: RushSigngleStartRequest(); break;
            case (int)RUSH_CODE.SINGLE_END: RushSigngleEndRequest(); break;

            // READY_CHANGE_LOGIN sends the same ready toggle as READY_CHANGE.
            case (int)RUSH_CODE.READY_CHANGE_LOGIN: RushReadyChangeRequest(); break;
            case (int)RUSH_CODE.RELOGIN_GAME: RushReLoginInGameRequest(); break;
            case (int)RUSH_CODE.RIDER_NAME_SAVE: RiderNameSaveRequest(); break;
            case (int)RUSH_CODE.TREASURE_SAVE: RushTreasureRequest(); break;
            case (int)RUSH_CODE.FRIEND_ADD: RushFriendAddRequest(); break;
            case (int)RUSH_CODE.FRIEND_DELETE: RushFriendDeleteRequest(); break;
            case (int)RUSH_CODE.FRIEND_LIST: RushFriendListRequest(); break;

            case (int)RUSH_CODE.PURCHASE_TENCENT_ITEM: RushTencentItemBuyRequest(); break;
            // lparam_ is narrowed to a byte, which keeps only its low eight bits, so a value of
            // 300 arrives as 44.
            case (int)RUSH_CODE.CHANGE_KART_CHARACTER: RushChangeKartCharaterRequest((byte)param.lparam_); break;

            case (int)RUSH_CODE.PHOTO_SAVE: RushPhotoSaveRequest(); break;
           
            case (int)RUSH_CODE.FIND_FRIEND: RushFindFriendRequest(); break;
            case (int)RUSH_CODE.ADD_FRIEND: RushAddFriendRequest(param.lparam_); break;
            case (int)RUSH_CODE.DELETE_FRIEND: RushDeleteFriendRequest(param.lparam_); break;
            case (int)RUSH_CODE.ADD_FRIEND_LIMIT: RushAddFriendLimitRequest(); break;
            case (int)RUSH_CODE.RECOM_FRIEND: RushRecomFriendRequest(); break;

            // The ranking type is narrowed to a byte as well. Types 1 and 2 are the ones
            // RushChallengeRankingResponse stores.
            case (int)RUSH_CODE.CHALLENGERANKING: RushChallengeRankingRequest((byte)param.lparam_); break;
            case (int)RUSH_CODE.CHALLENGE_FRINDLIST: RushChallengeRecommendFriendRequest(); break;
            case (int)RUSH_CODE.CHALLENGE_LIST: RushChallengeListRequest(); break;
            case (int)RUSH_CODE.CHALLENGE_LIST_DETAIL: RushChallengeListDetailRequest(); break;
            // The friend's user id travels in lparam_. The gift amount and type are fixed inside
            // the request method.
            case (int)RUSH_CODE.GIFT_FRIEND_POWER: RushGiftFriendPowerRequest(param.lparam_); break;
            // The packet is built from KartOptions.Instance.messageIdx, so that field must hold
            // the message index before RECEIVE_POWER is posted.
            case (int)RUSH_CODE.RECEIVE_POWER: RushReceivePowerRequest(param.lparam_); break;
            case (int)RUSH_CODE.ACCEPT_CHALLENGE: RushAcceptChallengeRequest(); break;
            case (int)RUSH_CODE.BUY_POWER: RushBuyPowerRequest(); break;
            case (int)RUSH_CODE.ACCEPT_CHALLENGE_RESULT: RushAcceptChallengeResultRequest(); break;
            case (int)RUSH_CODE.GET_SPEED_CHAMPO_RANK: RushSpeedChampionRankRequest(); break;
            case (int)RUSH_CODE.SEND_SPEED_CHAMPO_GAMERESULT: RushSpeedChampionGameResultRequest(); break;
            case (int)RUSH_CODE.GET_SPEED_CHAMPO_AWARD: RushAwardListRequest(); break;
            case (int)RUSH_CODE.GET_SPEEDCHAMPION_FRIENDRANKING: RushSpeedChampionFriendRankRequest(); break;
                
        }
    }

    /// <summary>
    /// Handles chat sends, the only message type with a string. lparam_ is the friend's user id,
    /// mparam_ is the text and rparam_ is the RUSH_CODE.
    /// </summary>
    private void ProcessChatMessage(MonoBehaviourMessage msg)
    {
        MonoBehaviourMessage3Param<int,string, int> param = (MonoBehaviourMessage3Param<int,string,int>)msg;

        if (param == null) return;

		// Chat requests use the same flagged-user cutoff as other client requests.
		if (KartManager.Instance.bIsHackUser)
		{
			RushServer.Inst.AllClose();
			return;
		}

		switch (param.rparam_)
        {
			// Chat
            case (int)RUSH_CODE.CHAT_MESSAGE: RushChatMessageRequest(param.lparam_,param.mparam_); break;
        }
    }

    /// <summary>
    /// The base class sees every message before the type switch. Message types other than the three
    /// below are then dropped here.
    /// </summary>
    public override void ReceiveMessage(int senderId, MonoBehaviourMessage msg)
    {
        // Messages are ignored until the network manager and server exist.
        if (RushNetworkManager.Inst == null || RushNetworkManager.Inst.RushServer == null) return;

        base.ReceiveMessage(senderId, msg);

        switch (msg.type_)
        {            
            case MonoBehaviourMessageType.CHANGE_SCENE:
                ProcessChangeSceneMessage(msg);
                break;
            case MonoBehaviourMessageType.RUSHCLIENT_MESSAGE:
                ProcessClientMessage(msg);
                break;
			case MonoBehaviourMessageType.CHATMESSAGE_MESSAGE:
				ProcessChatMessage(msg);
				break;

        }
    }

    /// <summary>
    /// Background callback wired in Start. It can only close connections, never open them.
    /// </summary>
    void ResignedActive()
    {
        Debug.Log("<<RushNetworkController>> ResignedActive");

        if (RushNetworkManager.Inst.RushServer != null)
        {
            // The connection is closed when going to the background during a WIFI race or while
            // the main menu shows one of the challenge through speed champion entries. These rely
            // on the enum order of STag_SelectMenu.
            if ((KartManager.Instance.parameter_.Stage == StageType.GAME_WIFI) ||
                (KartManager.Instance.parameter_.Stage == StageType.MAIN && KartOptions.Instance.SelectedMenu >= (int)STag_SelectMenu.MENUCHANLLENGE
                                                                         && KartOptions.Instance.SelectedMenu <= (int)STag_SelectMenu.MENUSPEEDCHAMPION))
            {
            Debug.Log("Connection will be closed");
                RushNetworkManager.Inst.RushServer.AllClose();
            }
        }
    }

    /// <summary>
    /// Foreground callback. It only logs, so connections closed by ResignedActive stay closed until
    /// other code reconnects.
    /// </summary>
    void BecameActive()
    {
        Debug.Log("<<RushNetworkController>> BecameActive");
    }

    /// <summary>
    /// Ticked once a second by StartRetry's InvokeRepeating. It only counts down and stops, and
    /// sends nothing itself.
    /// </summary>
    private void CallRetry()
    {
        // This uses a post-decrement. With the default of 8 and one tick per second, the compared
        // values are 8, 7, ... 0. The tick that sees 0 stops the retry, which is the ninth tick,
        // at about 8 s after the start.
        if (RetryCount -- <= 0)
        {
            StopRetry();
        }
    }

    const int DefaultRetryCount = 8;
    /// <summary>
    /// Shared countdown for StartRetry, CallRetry, StopRetry and IsRetryCounting. The successful
    /// login replies from each server end it through StopRetry, which also refills it.
    /// </summary>
    int RetryCount = DefaultRetryCount;
    public void StartRetry()
    {
        // Stopping first cancels any running repeat and resets the counter before a new one is
        // scheduled.
        StopRetry();
        InvokeRepeating("CallRetry", 0.0f, 1.0f);
    }

    public void StopRetry()
    {
        CancelInvoke("CallRetry");
        // StopRetry always restores the full count, so the next StartRetry begins at 8 again.
        RetryCount = DefaultRetryCount;
    }

    /// <summary>
    /// IsInvoking() with no name is true for any pending Invoke on this controller, not only
    /// CallRetry. Another pending invoke therefore also keeps the counter from being reset here.
    /// </summary>
    public bool IsRetryCounting()
    {
        if (!IsInvoking())
        {
            RetryCount = DefaultRetryCount;
        }
        // This is true only while the counter is untouched, meaning no tick has consumed a count.
        // Once the first tick has run it is false until the retry stops. When nothing is invoking,
        // the counter is reset first, so an idle controller reports true.
        return (RetryCount >= DefaultRetryCount) ? true : false;
    }

    /// <summary>
    /// Within this class only DoneLoginTry clears this flag. Setting it is left to callers through
    /// the property.
    /// </summary>
    bool _IsShowTryLogin = false;
    public bool IsShowTryLogin
    {
        get { return _IsShowTryLogin;  }
        set { _IsShowTryLogin = value; }
    }

    const int DefaultLoginTryCount = 5;
    /// <summary>
    /// Login attempts left. TryLogin lowers it with no floor, so extra calls push it below zero,
    /// and IsMoreTryLogin stays false until DoneLoginTry resets it to 5.
    /// </summary>
    int LoginTryCount = DefaultLoginTryCount;
    public bool IsMoreTryLogin()
    {
        // The login attempt budget is 5. TryLogin spends one, and DoneLoginTry restores the budget
        // after a successful login response.
        return (LoginTryCount > 0) ? true : false;
    }

    public void TryLogin()
    {
        --LoginTryCount;
    }

    /// <summary>
    /// Called by the login-server, game-login and game-relogin success handlers. It clears the
    /// try-login prompt flag and refills the attempt budget.
    /// </summary>
    public void DoneLoginTry()
    {
        _IsShowTryLogin = false;
        LoginTryCount = DefaultLoginTryCount;
    }

    /// <summary>
    /// bIsMPLogin is narrowed to a byte. The login identity is the stored serial number and user
    /// name, sent reliably to the game server.
    /// </summary>
    void RushLoginInGameRequest(int bIsMPLogin)
    {
        GLoginPacket packet = new GLoginPacket((byte)bIsMPLogin, KartOptions.Instance.DefaultUserSN, KartOptions.Instance.DefaultUserName);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }
    /// <summary>
    /// On success this restores the whole player profile. It resets the retry and login budgets,
    /// copies currencies, counters and limits into KartOptions, rebuilds the garage and refreshes
    /// the photo and menu views. It then starts the attendance request and, on the first login, the
    /// message request. Any other response closes every connection.
    /// </summary>
    bool RushLoginInGameResponse(RushPacket packet)
    {
        GLoginPacket _packet = (GLoginPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            // These resets run before any copying, so the retry and login budgets are restored
            // even if a later step throws.
            RushNetworkManager.Inst.RestLoginPackage();
            RushNetworkController.instance_.StopRetry();
            RushNetworkController.instance_.DoneLoginTry();
            // Setting the game session key to 1 marks the game login as done.
            RushServerInfo.serverInfo.m_sessionKey[(int)RushServerType.TYPE_GAME] = 1;

            // An empty name means the user has no nickname yet, so the nickname prompt is shown
            // instead of storing it.
            if (_packet.name == String.Empty)
            {
                // An empty name needs a scene object named stage that carries a MenuScene.
                // DefaultUserName keeps its previous value in that case.
                GameObject.Find("stage").GetComponent<MenuScene>().SendMessage("ShowNickName");
            }
            else
            {
                KartOptions.Instance.DefaultUserName = _packet.name;
                // The speed champion ranking is marked for refresh whenever a name arrives.
                RushPacketFactory.Inst.getSpeedChampionRankingPacket.needRefreshRank = true;
            }

            KartOptions.Instance.RushPoint = _packet.RushPoint;
            KartOptions.Instance.Lucci = _packet.Lucci;
            KartOptions.Instance.Silver = _packet.Silver;
            KartOptions.Instance.FriendTote = _packet.FriendLimit;
            KartOptions.Instance.MultiWin = _packet.Win;
            KartOptions.Instance.MultiLose = _packet.Lose;
            // The chained assignment gives both totals the server's cleared-mission count, so
            // LastClearedMission equals TotalClearedMission right after login.
            KartOptions.Instance.TotalClearedMission = KartOptions.Instance.LastClearedMission = _packet.TotalClearedMission;
            KartOptions.Instance.CharID = _packet.MpCharId;

            KartOptions.Instance.NXMPStatus = _packet.NXMPStatus;
            KartOptions.Instance.photoid = _packet.photoid;
            // GetPhoto supplies the cached image bytes for this id. When it yields null, the
            // bundled texture below is used.
            KartOptions.Instance.myPhotoString = KartOptions.Instance.GetPhoto(KartOptions.Instance.photoid, true);
            if(KartOptions.Instance.myPhotoString == null)
            {
                string sPath = string.Format("image/character/dao");
                Texture2D tempTexture = (Texture2D)Resources.Load(sPath);
                // If no photo is cached for the id, the bundled default texture is encoded as PNG
                // so later SetTexture calls have data.
                KartOptions.Instance.myPhotoString = tempTexture.EncodeToPNG();
            }
            GameObject photo = GameObject.Find("comp_photo(Clone)/_script");
            // Each view is redrawn only if it is open and photo bytes exist. The same two checks
            // repeat after a photo fetch and a photo save.
            if (photo != null && KartOptions.Instance.myPhotoString != null)
                photo.GetComponent<comp_photo>().SetTexture();
            GameObject myInfo = GameObject.Find("comp_mainmenu_myInfo(Clone)/_script");
            if(myInfo !=null && KartOptions.Instance.myPhotoString != null)
                myInfo.GetComponent<comp_mainmenu_myInfo>().SetTexture();
            // The friend list is a main menu screen (another menu, as the options, closes it); opened again it builds its rows.
            if (GameObject.Find("comp_friendList(Clone)/_script") != null)
            {
            // Without braces this check guards only the ShowMyFriend call. ShowMyFriendUpper runs
            // whenever the friend list screen exists, even with no FriendsInfo.
            if (KartOptions.Instance.FriendsInfo != null)
            GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMyFriend(comp_friendList.OPERA_TYPE.CREATE,0);
            GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMyFriendUpper();
            }

            // SaveRegistry runs before the charge address and power fields are assigned, so those
            // assignments come after this save.
            KartOptions.Instance.SaveRegistry();

            // Charge IP and Port
            KartOptions.Instance.CharegeNotifyIP = _packet.CharegeNotifyIP;
            // The notify port is stored as its string form.
            KartOptions.Instance.ChargeNotifyPort = _packet.ChargeNotifyPort.ToString();
            
            KartOptions.Instance.current_power=_packet.current_power;
            KartOptions.Instance.current_weekly_challengepoint = _packet.current_weekly_challengepoint;
            KartOptions.Instance.buypowers = _packet.buypowers;
            KartOptions.Instance.addfriendlimits = _packet.addfriendlimits;
            
            // The garage is cleared and rebuilt from the server list, so items not in this packet
            // are dropped.
            GarageManager.Instance.ClearRushPurchasedProductList();
            GarageManager.Instance.Initialize();

            // The purchase arrays in the packet are parallel. Index i in each refers to the same
            // owned item, for myItemCount entries.
            for (int i = 0; i < _packet.myItemCount; i++)
            {
                GarageManager.Instance.AddShopItemToGarage(_packet.PurchasedID[i], _packet.ProductID[i], (AssetType)_packet.ItemType[i], _packet.ItemID[i], (RushItemUseType)_packet.ItemUseType[i], _packet.remainCount[i]);
                // A failure to stamp one item's login time is only logged, so the remaining items
                // are still added.
                try
                {
                    // Every item is stamped with the device clock at the moment this reply is
                    // handled, not with a time from the server.
                    GarageManager.Instance.SetLoginTime((AssetType)_packet.ItemType[i], _packet.ItemID[i], System.DateTime.Now);                    
                }
                catch (Exception e)
                {
                    Debug.LogError("ERROR : " + e.ToString());                    
                }
            }

            // RushLoginInLoginRequest clears bIsLogin again. It is therefore true only from a
            // successful game login or relogin until the next login-server attempt.
            iOSUtil.bIsLogin = true;

            // FindObjectOfType finds an active MenuScene if one exists. Outside the menu scene the
            // kart refresh is skipped.
            MenuScene menu = (MenuScene) FindObjectOfType(typeof(MenuScene));
            if (menu != null)
            {
                menu.RefreshKartCharacter();
            }

            GameObject _myInfo = GameObject.Find("comp_mainmenu_myInfo(Clone)/_script");
            if (_myInfo != null) _myInfo.SendMessage("RefreshMyInfo");
            // Every successful game login also requests attendance, and attendance failure falls
            // back to the present request.
            RushAttendRequest();

            // The message list is requested only on the first login of the session, and the flag
            // is then cleared.
            if (KartOptions.Instance.firstlogin)
            {
                RushGetMessagesRequest();

                KartOptions.Instance.firstlogin = false;
            }
            // Head photos come last. CheckHeadPhoto runs first, then GetHeadPhoto requests the
            // first pending photo id, which starts the one-at-a-time chain through
            // RushAddFriendInfoResponse.
            iOSUtil.CheckHeadPhoto();
            GetHeadPhoto();
            return true;
        }
        else
        {
            // A failed game login closes all connections and returns false without dispatching an
            // error to the stage.
            RushServer.inst_.AllClose();
        }

        return false;
    }

    void GetHeadPhoto()
    {
        // One photo is requested at a time. Each response removes its id and calls this again, so
        // the list drains one entry per round trip.
        if (KartOptions.Instance.needgetphotoid.Count > 0)
            RushAddFriendInfoRequest(KartOptions.Instance.needgetphotoid[0]);
    }

    /// <summary>
    /// Uses the shared RoomCreate loading key with the ten-second timeout. Most challenge and speed
    /// champion requests start this same key, and their replies stop it.
    /// </summary>
    void RushRecommendFriendRequest()
    {
        RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);

        RecommendFriendPacket packet = new RecommendFriendPacket();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        Debug.Log("ds");
    }

    void RushChallengeListDetailRequest()
    {
        // The detail request indexes the current challenge list with detailindex, so that list
        // must already be loaded.
        if(RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
            // The chosen row's group id is copied from the held challenge list into the reusable
            // factory packet, and that same packet is then sent.
            RushPacketFactory.Inst.getChallengeListDetailPacket.groupid = RushPacketFactory.Inst.getChallengeListPacket.listInfos[RushPacketFactory.Inst.getChallengeListDetailPacket.detailindex].grougId;
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, RushPacketFactory.Inst.getChallengeListDetailPacket, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }

    /// <summary>
    /// Redraws whichever challenge screen is open. The list screen is preferred, and otherwise the
    /// detail screen's cl reference is asked. The packet's contents are not read here.
    /// </summary>
    bool RushChallengeListDetailResponse(RushPacket packet)
    {
        if (GameObject.Find("challengelist(Clone)/_script") != null && GameObject.Find("challengelist(Clone)/_script").GetComponent<challengelist>() != null)
        {
            GameObject.Find("challengelist(Clone)/_script").GetComponent<challengelist>().showListDetail();
        }
        else
        if(GameObject.Find("challengelist_detail(Clone)/_script") != null && GameObject.Find("challengelist_detail(Clone)/_script").GetComponent<challengelist_detail>() != null 
            && GameObject.Find("challengelist_detail(Clone)/_script").GetComponent<challengelist_detail>().cl !=null)
        {
            GameObject.Find("challengelist_detail(Clone)/_script").GetComponent<challengelist_detail>().cl.showListDetail();
        }

        return true;
    }

    /// <summary>
    /// Sends the factory-held friend ranking packet, so any fields set on it earlier go out as they
    /// are.
    /// </summary>
    void RushSpeedChampionFriendRankRequest()
    {
        RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }
    /// <summary>
    /// Stops the loading indicator first. It then refreshes the ranking screen's players only if
    /// that screen and its component both exist.
    /// </summary>
    bool RushSpeedChampionFriendRankResponse(RushPacket packet)
    {
        RushUIManager.Instance.StopLoading("RoomCreate"); 

        if (GameObject.Find("comp_speedchampion_ranking(Clone)/_script") != null && GameObject.Find("comp_speedchampion_ranking(Clone)/_script").GetComponent<comp_speedchampion_ranking>() != null)
        {
            GameObject.Find("comp_speedchampion_ranking(Clone)/_script").GetComponent<comp_speedchampion_ranking>().initPlayer();
        }

        return true;
    }

    void RushSpeedChampionRankRequest()
    {
        RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, RushPacketFactory.Inst.getSpeedChampionRankingPacket, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }
    /// <summary>
    /// No result code is read. Every reply is reported to the stage as RES_OK with
    /// GET_SPEED_CHAMPO_RANK.
    /// </summary>
    bool RushSpeedChampionRankResponse(RushPacket packet)
    {
        RushUIManager.Instance.StopLoading("RoomCreate");
        MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.GET_SPEED_CHAMPO_RANK);
        MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
        return true;
    }
    
    void RushSpeedChampionGameResultRequest()
    {
        RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, RushPacketFactory.Inst.getSpeedChampionGameResultPacket, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }
    /// <summary>
    /// Like the rank reply, this reports RES_OK without reading the packet.
    /// </summary>
    bool RushSpeedChampionGameResultResponse(RushPacket packet)
    {
        RushUIManager.Instance.StopLoading("RoomCreate");
        MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.SEND_SPEED_CHAMPO_GAMERESULT);
        MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
        return true;
    }

    void RushAcceptChallengeResultRequest()
    {
        RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, RushPacketFactory.Inst.getAcceptChallengeResultPacket, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }
    /// <summary>
    /// Reports RES_OK with ACCEPT_CHALLENGE_RESULT whatever the packet holds.
    /// </summary>
    bool RushAcceptChallengeResultResponse(RushPacket packet)
    {
        RushUIManager.Instance.StopLoading("RoomCreate");
        MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.ACCEPT_CHALLENGE_RESULT);
        MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
        return true;
    }

    /// <summary>
    /// Sent only while the game server is in GAME_WAIT. In any other state nothing happens and no
    /// indicator starts. Exceptions are logged and swallowed, so the caller never sees them.
    /// </summary>
    void RushAcceptChallengeRequest()
    {
        try
        {
            if (RushServer.inst_.State == RushServerState.GAME_WAIT)
            {
                // A new accept: no take's answer yet (an earlier take's 0 would refuse its race).
                RushPacketFactory.Inst.getAcceptChallengeResultPacket.result = -1;
                RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
                RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, RushPacketFactory.Inst.getAcceptChallengePacket, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
            }
        }
        catch(Exception e)
        {
            Debug.LogError(e.ToString());

        }
    }

    /// <summary>
    /// Moves to the accept view, through the challenge list screen if it is open and through
    /// MENUScript otherwise. A failure on either path is logged, and the loading indicator is
    /// stopped in every case.
    /// </summary>
    bool RushAcceptChallengeResponse(RushPacket p)
    {
        Debug.LogError("RushAcceptChallengeResponse");
        try
        {
            if (GameObject.Find("challengelist(Clone)/_script") != null && GameObject.Find("challengelist(Clone)/_script").GetComponent<challengelist>() != null)
            {
                GameObject.Find("challengelist(Clone)/_script").GetComponent<challengelist>().changeTo();
            }
            else
                MENUScript.Instance.changeToAcceptChallenge();
        }
        catch(Exception e)
        {
            Debug.LogError("RushAcceptChallengeResponse:" + e.ToString());
        }

        RushUIManager.Instance.StopLoading("RoomCreate");
        return true;
    }

    void RushChallengeListRequest()
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
            // The page values are read from the open challenge list screen, so it must exist when
            // this is sent.
            RushPacketFactory.Inst.getChallengeListPacket.currentPage = GameObject.Find("challengelist(Clone)/_script").GetComponent<challengelist>().currentPage;
            RushPacketFactory.Inst.getChallengeListPacket.pagecount = GameObject.Find("challengelist(Clone)/_script").GetComponent<challengelist>().pageCount;
            // Both page values are written into the factory packet just before the send, so the
            // request carries the screen's current paging.
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, RushPacketFactory.Inst.getChallengeListPacket, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }

    /// <summary>
    /// The challenge list screen must be open, since it is used directly. The cast packet is not
    /// read, and the screen draws the list itself.
    /// </summary>
    bool RushChallengeListResponse(RushPacket packet)
    {
        ChallengeListPacket _packet = (ChallengeListPacket)packet;
        GameObject.Find("challengelist(Clone)/_script").GetComponent<challengelist>().showChallengeList();

        RushUIManager.Instance.StopLoading("RoomCreate");
        return true;
    }

    /// <summary>
    /// Reports success before stopping the indicator. For request types other than 1, the request
    /// started no indicator.
    /// </summary>
    bool RushVerifyChallengeResponse(RushPacket packet)
    {
        MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.VERIFY_CHALLENGE);
        MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
        RushUIManager.Instance.StopLoading("RoomCreate");
        return true;
    }

    void RushVerifyChallengeRequest()
    {
        // Only type 1 shows the loading indicator. Other types are sent silently.
        if (RushPacketFactory.Inst.getVerifyChallengePacket.type == 1)
        {
            RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
        }
        
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, RushPacketFactory.Inst.getVerifyChallengePacket, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// The result packet lives in RushPacketFactory, so its contents are whatever was stored on it
    /// before CHALLENGE_RESULT was posted.
    /// </summary>
    void RushChallengResultRequest()
    {
        RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, RushPacketFactory.Inst.getChallengeResultPacket, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Reports RES_OK with CHALLENGE_RESULT without reading the packet, then stops the indicator
    /// the request started.
    /// </summary>
    bool RushChallengResultResponse(RushPacket packet)
    {
        MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.CHALLENGE_RESULT);
        MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
        RushUIManager.Instance.StopLoading("RoomCreate");
        return true;
    }

    /// <summary>
    /// Same pattern as the challenge result pair. A factory packet goes out, and an unconditional
    /// RES_OK with CHALLENGE_FRINDLIST comes back.
    /// </summary>
    void RushChallengeRecommendFriendRequest()
    {
        RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, RushPacketFactory.Inst.getChallengeRecommendFriendPacket, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    bool RushChallengeRecommendFriendResponse(RushPacket packet)
    {
        MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.CHALLENGE_FRINDLIST);
        MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
        RushUIManager.Instance.StopLoading("RoomCreate");
        return true;
    }

    static public void RushGetStrangerInfoRequest()
    {
        // Stranger ids are fetched one at a time. Ids that are already cached are dropped
        // recursively, and iswaiting allows only one request in flight.
        if (GetMessagesPacket.tempIds.Count > 0)
        {
            if (!KartOptions.Instance.StrangersInfos.ContainsKey(GetMessagesPacket.tempIds[0]))
            {
                if (!GetStrangerInfoPacket.iswaiting)
                {
                    GetStrangerInfoPacket.iswaiting = true;
                    // Only the head id is requested. It stays at the front of tempIds until
                    // RushGetStrangerInfoReponse removes it, and meanwhile iswaiting blocks a
                    // second send.
                    GetStrangerInfoPacket packet = new GetStrangerInfoPacket(GetMessagesPacket.tempIds[0]);
                    RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
                }
            }
            else
            {
                GetMessagesPacket.tempIds.Remove(GetMessagesPacket.tempIds[0]);
                // The recursion moves to the next id. It ends when the list is empty or when an
                // uncached id is found.
                RushGetStrangerInfoRequest();
            }
        }
    }

    /// <summary>
    /// Stores one stranger's profile, then moves the fetch chain on. For example, with tempIds
    /// holding 7 and 9, the reply for 7 is cached, 7 is removed and a request for 9 goes out.
    /// </summary>
    bool RushGetStrangerInfoReponse(RushPacket packet)
    {
        GetStrangerInfoPacket _packet = (GetStrangerInfoPacket)packet;
        // The stranger cache is held at MAX_STRANGERINFO_NUM. When it is full, one existing entry
        // is removed before the new one is added.
        if (KartOptions.Instance.StrangersInfos.Count < KartOptions.MAX_STRANGERINFO_NUM)
        {
            // Dictionary.Add throws if this user id is already cached, so iswaiting would stay
            // set.
            KartOptions.Instance.StrangersInfos.Add(_packet.sinfo.UserID,_packet.sinfo);
        }
        else
        {
            try
            {
                // The key removed is whichever one the dictionary enumerates first. Dictionary
                // does not define that order, so the removed entry need not be the oldest.
                List<Int32> temp = new List<Int32>(KartOptions.Instance.StrangersInfos.Keys);
                KartOptions.Instance.StrangersInfos.Remove(temp[0]);
                KartOptions.Instance.StrangersInfos.Add(_packet.sinfo.UserID, _packet.sinfo);
            }
            catch(Exception e)
            {
                Debug.LogError("RushGetStrangerInfoReponse:"+ e.ToString());
            }
        }
        // The wait flag is cleared and the head id removed before the next request, or the chain
        // would stop.
        GetStrangerInfoPacket.iswaiting = false;
        GetMessagesPacket.tempIds.Remove(GetMessagesPacket.tempIds[0]);
        RushGetStrangerInfoRequest();
        return true;
    }

    /// <summary>
    /// The request is keyed by photo id. The reply is matched against the player's own photo id
    /// first and then against the friends' photo ids.
    /// </summary>
    static public void RushAddFriendInfoRequest(long photoid)
    {
        AddFriendInfoPacket packet = new AddFriendInfoPacket(photoid);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Handles a fetched photo. It removes the first pending entry equal to the returned photo id
    /// and asks for the next one. It then stores the image, either as the player's own photo or for
    /// the first friend with that photo id.
    /// </summary>
    bool RushAddFriendInfoResponse(RushPacket packet)
    {
        AddFriendInfoPacket _packet = (AddFriendInfoPacket)packet;
        int userId = 0;
        for(int i= 0;i<KartOptions.Instance.needgetphotoid.Count;i++)
        {
            if(_packet.photoid == KartOptions.Instance.needgetphotoid[i])
            {
                KartOptions.Instance.needgetphotoid.RemoveAt(i);
                break;
            }
        }
        // The next pending photo is requested before this image is stored, so the following
        // request is already in flight while the current reply is processed.
        GetHeadPhoto();

        // The player's own photo updates the cached photo and both on-screen views, then returns
        // without touching the friend list.
        if(_packet.photoid == KartOptions.Instance.photoid)
        {
            KartOptions.Instance.myPhotoString = _packet.FaceImg;
            KartOptions.Instance.AddPhoto(_packet.photoid, _packet.FaceImg, true);
            GameObject photo = GameObject.Find("comp_photo(Clone)/_script");
            if (photo != null && KartOptions.Instance.myPhotoString != null)
                photo.GetComponent<comp_photo>().SetTexture();
            GameObject myInfo = GameObject.Find("comp_mainmenu_myInfo(Clone)/_script");
            if (myInfo != null && KartOptions.Instance.myPhotoString != null)
                myInfo.GetComponent<comp_mainmenu_myInfo>().SetTexture();

            return true;
        }
        else
        {
            // Only the first friend with this photo id gets the image cached. userId stays 0 when
            // none matches.
            for (int i = 0; i < KartOptions.Instance.FriendsInfo.Count; i++)
            {
                if (KartOptions.Instance.FriendsInfo[i].photeoid == _packet.photoid)
                {
                    KartOptions.Instance.AddPhoto(_packet.photoid, _packet.FaceImg, true);
                    userId = KartOptions.Instance.FriendsInfo[i].UserID;
                    break;
                }
            }
        }
       
        // The friend list is told to redraw the photo for userId, which is 0 when no friend
        // matched.
        if (KartOptions.Instance.friendlist_scrpit != null)
        {
            KartOptions.Instance.friendlist_scrpit.ShowPhoto(userId);
        }         
        return true;
    }


    /// <summary>
    /// Searches by the name stored in KartOptions.Instance.FindName. Nothing is sent outside
    /// GAME_WAIT.
    /// </summary>
    void RushFindFriendRequest()
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            FindFriendPacket packet = new FindFriendPacket(KartOptions.Instance.FindName);
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }
    /// <summary>
    /// Replaces the stored search results with the packet's list. An empty result shows a notice
    /// but still redraws the add-friend popup, which must be open because it is used directly.
    /// </summary>
    bool RushFindFriendResponse(RushPacket packet)
    {
        FindFriendPacket _packet = (FindFriendPacket)packet;

        KartOptions.Instance.FindFriendInfos = _packet.FindFriendInfo;
        if (KartOptions.Instance.FindFriendInfos.Count == 0)
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("FIND_FRIEND_NO"));
        GameObject friendsPopup = GameObject.Find("comp_AddFriend(Clone)/_script");
        friendsPopup.GetComponent<comp_AddFriend>().ShowFindFriend();
        return true;


    }

	/// <summary>
	/// Sends the text to the given user id in GAME_WAIT only. This method stores nothing locally.
	/// </summary>
	void RushChatMessageRequest(int friendUserId,string message)
	{
		if (RushServer.inst_.State == RushServerState.GAME_WAIT)
		{
			ChatMessagePacket packet = new ChatMessagePacket(friendUserId,message);
			RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
		}
	}

	/// <summary>
	/// Files a chat line. A MessageInfo is built from the packet's user id, text and time plus the
	/// local player's name. It goes into DicChatInfos when that id belongs to a friend and into
	/// StrangerChatInfos otherwise, and the per-user list is created on its first message.
	/// </summary>
	bool RushChatMessageResponse(RushPacket packet)
	{
		ChatMessagePacket _packet = (ChatMessagePacket)packet;
        MessageInfo info;
        info = new MessageInfo();
        info.UserId = _packet._userId;
        // The name stored is the local player's DefaultUserName, not a name taken from the packet.
        info.UserName = KartOptions.Instance.DefaultUserName;
        info.Message = _packet._message;
        info.Type = 0;
        info.Par = string.Empty;
        info.Data = _packet._datatime;
        info.isRead = false;
        bool isInFriendsList = false;
        // The scan has no break, so it visits every friend even after a match. The result is the
        // same either way.
        for (int i = 0; i < KartOptions.Instance.FriendsInfo.Count; i++)
        {
            if (KartOptions.Instance.FriendsInfo[i].UserID == info.UserId)
            {
                isInFriendsList = true;
            }
        }
        if (isInFriendsList)
        {
            if (!KartOptions.Instance.DicChatInfos.ContainsKey(info.UserId))
            {
                List<MessageInfo> temp = new List<MessageInfo>();
                temp.Add(info);
                KartOptions.Instance.DicChatInfos.Add(info.UserId, temp);
            }
            else
            {
                KartOptions.Instance.DicChatInfos[info.UserId].Add(info);
            }
            if (GameObject.Find("comp_friend_chat(Clone)/_script") != null)
            {
                // -1 is the code passed for a newly arrived message, and the open chat screen
                // redraws for the sender's id.
                GameObject.Find("comp_friend_chat(Clone)/_script").GetComponent<comp_friend_chat>().ShowMessage(-1, info.UserId);
            }
            else
                if (GameObject.Find("comp_friend_list(Clone)/_script") != null)
                {

                }
        }
        else
        {
            if (!KartOptions.Instance.StrangerChatInfos.ContainsKey(info.UserId))
            {
                List<MessageInfo> temp = new List<MessageInfo>();
                temp.Add(info);
                KartOptions.Instance.StrangerChatInfos.Add(info.UserId, temp);
            }
            else
            {
                KartOptions.Instance.StrangerChatInfos[info.UserId].Add(info);
            }
            if (GameObject.Find("comp_stranger_chat(Clone)/_script") != null)
            {
                GameObject.Find("comp_stranger_chat(Clone)/_script").GetComponent<comp_stranger_chat>().ShowMessage(-1, info.UserId);
            }
            else if (GameObject.Find("comp_friend_list(Clone)/_script") != null)
                {

                }
         }
        return true;
    }
    /// <summary>
    /// Sent only in GAME_WAIT. The target friend's user id comes from ProcessClientMessage's
    /// lparam_.
    /// </summary>
    void RushGiftFriendPowerRequest(int friend_usridx)
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            GiftFriendPowerPacket packet = new GiftFriendPowerPacket();
            packet.to_userid = friend_usridx;
            packet.type = 1;
            // Each gift is sent as type 1 with 2 power.
            packet.power = 2;
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }
	bool RushGiftFriendPowerRespons(RushPacket packet)
	{
        GiftFriendPowerPacket _packet = (GiftFriendPowerPacket)packet;
        // 0 is success, 1059 means the target is not a friend, and 1060 means the daily gift was
        // already sent. Other codes show nothing.
        if(_packet.m_result == 0)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("GIFT_SUCCESS"));
        }
        if (_packet.m_result == 1059)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("GIFT_FRIEND_NOFRIEND"));
        }
        if (_packet.m_result == 1060)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("GIFT_FRIEND_DAYGIFT"));
        }
		return true;
	}
	
    /// <summary>
    /// On success this drops the chat entry whose Message_idx matches the packet. Friend chats are
    /// checked first, and stranger chats only when the sender has no friend chat list. It then
    /// updates power and shows a notice.
    /// </summary>
    bool RushReceivePowerResponse(RushPacket packet)
    {
        ReceivePowerPacket _packet = (ReceivePowerPacket)packet;
        if (_packet.m_result == 0)
        {
            if (KartOptions.Instance.DicChatInfos.Count > 0 && KartOptions.Instance.DicChatInfos.ContainsKey(_packet.from_userid))
            {
                for (int i = 0; i < KartOptions.Instance.DicChatInfos[_packet.from_userid].Count; i++)
                {
                    if (KartOptions.Instance.DicChatInfos[_packet.from_userid][i].Message_idx == _packet.messageidx)
                    {
                        KartOptions.Instance.DicChatInfos[_packet.from_userid].RemoveAt(i);
                    }
                }
                if (GameObject.Find("comp_friend_chat(Clone)/_script") != null)
                {
                    GameObject.Find("comp_friend_chat(Clone)/_script").GetComponent<comp_friend_chat>().ShowMessage(-3, _packet.from_userid);
                }
            }
            else if (KartOptions.Instance.StrangerChatInfos.Count > 0 && KartOptions.Instance.StrangerChatInfos.ContainsKey(_packet.from_userid) && KartOptions.Instance.StrangerChatInfos[_packet.from_userid] != null)
            {
                for (int i = 0; i < KartOptions.Instance.StrangerChatInfos[_packet.from_userid].Count; i++)
                {
                    if (KartOptions.Instance.StrangerChatInfos[_packet.from_userid][i].Message_idx == _packet.messageidx)
                    {
                        KartOptions.Instance.StrangerChatInfos[_packet.from_userid].RemoveAt(i);
                    }
                }
                if (GameObject.Find("comp_stranger_chat(Clone)/_script") != null)
                {
                    GameObject.Find("comp_stranger_chat(Clone)/_script").GetComponent<comp_stranger_chat>().ShowMessage(-3, _packet.from_userid);
                }
            }
            // On success the server's power value replaces the local one, whether or not a chat
            // entry matched.
            KartOptions.Instance.current_power = _packet.power;
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("GET_POWER_SUCCESS"));
        }
        // 1061, 1063 and 1064 are separate limit results, each with its own message. Any other
        // non-zero result shows nothing.
        if(_packet.m_result == 1061)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("GET_POWER_UPPOWER"));
        }
        if (_packet.m_result == 1063)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("GET_POWER_ATTACK_UPPOWER"));
        }
        if (_packet.m_result == 1064)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("GET_POWER_FRIEND_UPPOWER"));
        }
        return true;
    }	
	
    void RushReceivePowerRequest(long messageIdx)
	{
		if (RushServer.inst_.State == RushServerState.GAME_WAIT)
		{
            ReceivePowerPacket packet = new ReceivePowerPacket(KartOptions.Instance.messageIdx);
			RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
		}
	}

    /// <summary>
    /// Sends an empty power purchase, in GAME_WAIT only. The server's reply carries the new power,
    /// purchase count and silver.
    /// </summary>
    void RushBuyPowerRequest()
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            BuyPowerPacket packet = new BuyPowerPacket();
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }

    /// <summary>
    /// Result 0 copies the server's power, purchase count and silver, and 38 shows the no-balance
    /// notice. Any other result goes through RushServerError, which also closes the relay
    /// connection.
    /// </summary>
    bool RushBuyPowerResponse(RushPacket p)
    {
        BuyPowerPacket _packet = (BuyPowerPacket)p;
        if (_packet.m_result == 0)
        {
            KartOptions.Instance.current_power = _packet.current_power;
            KartOptions.Instance.buypowers = _packet.buypowers;
            KartOptions.Instance.Silver = _packet.silver;
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("BUY_POWER_SUCESS"));
        }
        else    
            if (_packet.m_result == 38)
            {
                popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("BUY_POWER_NOBALANCE"));
            }
            else
            {
                RushServerError(_packet.m_result);
            }
        return true;
    }
    /// <summary>
    /// Fetches stored messages in GAME_WAIT only. The game login reply calls it only on the
    /// session's first login.
    /// </summary>
    void RushGetMessagesRequest()
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            GetMessagesPacket packet = new GetMessagesPacket();
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }

    /// <summary>The packet has filed the messages under their senders: an open chat shows them, the friend rows count them.</summary>
    bool RushGetMessagesResponse(RushPacket packet)
    {
        if (GameObject.Find("comp_friend_chat(Clone)/_script") != null)
        {
            comp_friend_chat chat = GameObject.Find("comp_friend_chat(Clone)/_script").GetComponent<comp_friend_chat>();
            // Each open chat view is redrawn for the user it already shows, read from its own
            // friendUserId.
            chat.ShowMessage(-3, chat.friendUserId);
        }
        if (GameObject.Find("comp_stranger_chat(Clone)/_script") != null)
        {
            comp_stranger_chat chat = GameObject.Find("comp_stranger_chat(Clone)/_script").GetComponent<comp_stranger_chat>();
            chat.ShowMessage(-3, chat.friendUserId);
        }
        if (GameObject.Find("comp_friendList(Clone)/_script") != null)
        {
            GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
        }
        return true;
    }

    bool RushReceiveMessageResponse(RushPacket packet)
    {
        return RushGetMessagesResponse(packet);
    }

    /// <summary>
    /// Asks to raise the friend limit, in GAME_WAIT only. The reply carries the new limit, silver
    /// and raise count.
    /// </summary>
    void RushAddFriendLimitRequest()
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            AddFriendLimitPacket packet = new AddFriendLimitPacket();
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }

    /// <summary>
    /// lparam_ from ProcessClientMessage arrives here as the target user id.
    /// </summary>
    void RushAddFriendRequest(int userId)
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            AddFriendPacket packet = new AddFriendPacket(userId);
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }
    bool RushAddFriendResponse(RushPacket packet)
    {
        AddFriendPacket _packet = (AddFriendPacket)packet;
        // 1056, 1055, 1054 and 1025 are failure codes with their own messages. Only 0 changes the
        // friend list.
        if (_packet.isSuccess == 1056)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ADD_FRIEND_CANTADDME"));
        }
        if (_packet.isSuccess == 1055)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ADD_FRIEND_ALREADYADDUSER"));
        }
        if (_packet.isSuccess == 1054)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ADD_FRIEND_REACH_UPPER"));
        }
        if (_packet.isSuccess == 1025)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ADD_FRIEND_NOTUSER"));
        }
        if (_packet.isSuccess == 0)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ADD_FRIEND_SUCCESS"));
            // A friend record is built from the packet fields, so the local list grows without
            // fetching the friend list again.
            GLoginPacket.SFriendsInfo info;
            info = new GLoginPacket.SFriendsInfo();
            info.UserID = _packet.userId;
            info.UserName = _packet.userName;
            info.photeoid = _packet.photoid;
            info.character = _packet.character;
            info.kart = _packet.kart;
            info.itemFace = _packet.itemFace;
            info.itemHand = _packet.itemHand;
            info.itemHead = _packet.itemHead;
            info.itemKart = _packet.itemKart;
            info.point = _packet.point;
            info.rp = _packet.rp;
            // The friend's photo bytes are cached under their photo id before the entry is
            // inserted.
            KartOptions.Instance.AddPhoto(_packet.photoid, _packet.photoImg, true);

            int location = 0;
            bool changeLocation = false;
            for (int i = 0; i < KartOptions.Instance.FriendsInfo.Count; i++)
            {
                location = i;
                // FriendsInfo is kept in descending order of point. The new friend goes before the
                // first entry with an equal or lower point, so ties go ahead of the existing
                // entry. For points [50, 30, 10], a new 30 goes in at index 1.
                if (info.point >= KartOptions.Instance.FriendsInfo[i].point)
                {
                    changeLocation = true;
                    break;
                }   
            }
            // No entry had a lower or equal point, or the list was empty, so the friend is
            // appended. An empty list gives index 0.
            if (!changeLocation)
                location = KartOptions.Instance.FriendsInfo.Count;
            // The same location is passed to the friend list UI below, so the view inserts at the
            // index used here.
            KartOptions.Instance.FriendsInfo.Insert(location, info);

            // The new friend is taken out of the search results, so the add popup, redrawn next,
            // no longer offers them.
            for (int i = 0; i < KartOptions.Instance.FindFriendInfos.Count; i++)
            {
                if (KartOptions.Instance.FindFriendInfos[i].UserId == info.UserID)
                {
                    KartOptions.Instance.FindFriendInfos.RemoveAt(i);
                }
            }
            GameObject friendsPopup =  GameObject.Find("comp_AddFriend(Clone)/_script");
            if (friendsPopup != null)
            {
                friendsPopup.GetComponent < comp_AddFriend>().ShowFindFriend();
            }
            try
            {
                // The same user is removed from the challenge recommend list held by the factory
                // packet. Any exception here is discarded, so the rest of the add still runs.
                if (RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs.Count > 0)
                {
                    for (int i = 0; i < RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs.Count; i++)
                    {
                        if (info.UserID == RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs[i].id)
                        {
                            RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {}

            // addfriendResult is set only when one of the challenge or speed champion screens is
            // open. This method never clears it.
            if (GameObject.Find("comp_menuChallenge(Clone)/_script") != null 
                || GameObject.Find("comp_speedchampion_ranking(Clone)/_script") != null 
                || GameObject.Find("comp_explain_speedchampion(Clone)/_script") != null)
            {
                KartOptions.Instance.addfriendResult = true;
            }

            if (KartOptions.Instance.friendlist_scrpit != null)
            {
                KartOptions.Instance.friendlist_scrpit.ShowMyFriend(comp_friendList.OPERA_TYPE.ADD,location);
            }
        }

        return true;
    }

    /// <summary>
    /// Recommendations reuse FindFriendInfos, the same list a name search fills, so they replace
    /// any earlier search results.
    /// </summary>
    bool RushRecomFriendResponse(RushPacket packet)
    {
        ReComFriendPacket _packet = (ReComFriendPacket)packet;
        KartOptions.Instance.FindFriendInfos = _packet.RecomFriendInfo;
        GameObject friendsPopup = GameObject.Find("comp_AddFriend(Clone)/_script");
        if (friendsPopup != null)
        {
            friendsPopup.GetComponent<comp_AddFriend>().ShowFindFriend();
        }
        return true;
    }

    bool RushAddFriendLimitResponse(RushPacket packet)
    {
        AddFriendLimitPacket _packet = (AddFriendLimitPacket)packet;

        if (_packet.Result == (int)RUSH_RESULT.RES_OK)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ADD_FRIEND_LIMIT_SUCCESS"));
            KartOptions.Instance.Silver = _packet.Silver;
            KartOptions.Instance.FriendTote = _packet.LimitCount;
            KartOptions.Instance.addfriendlimits = _packet.addfriendlimits;
        }
        // 38 means not enough money, and 1065 means the friend limit cannot be raised further.
        if (_packet.Result == 38)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ADD_LIMIT_NOMONEY"));
        }
        if (_packet.Result == 1065)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ADD_LIMIT_UP"));
        }
        return true;
    }

    void RushDeleteFriendRequest(int userId)
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            DeleteFriendPacket packet = new DeleteFriendPacket(userId);
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }
    /// <summary>
    /// Removes a friend locally on result 0 or 1058. The wait prefab is removed first, whatever the
    /// result.
    /// </summary>
    bool RushDeleteFriendResponse(RushPacket packet)
    {
        DeleteFriendPacket _packet = (DeleteFriendPacket)packet;
        MENUScript.removePrefab("ui_login_wait");
        if (_packet.isSuccess == 0)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("DELETE_FRIEND_SUCCESS"));


            int location=0;
            // The first entry with the user id is removed and its index is passed to the friend
            // list, so the view deletes the same row.
            for (int i = 0; i < KartOptions.Instance.FriendsInfo.Count; i++)
            {
                if (KartOptions.Instance.FriendsInfo[i].UserID == _packet.userId)
                {
                    // The chat history is removed together with the friend.
                    KartOptions.Instance.DicChatInfos.Remove(_packet.userId);
                    location = i;
                    KartOptions.Instance.FriendsInfo.RemoveAt(i);
                    break;
                }
            }
            if (GameObject.Find("comp_friendList(Clone)/_script") != null)
            {
                GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMyFriend(comp_friendList.OPERA_TYPE.DELETE,location);
            }
        }
        // 1057 means this user cannot be deleted. 1058 means the user is not a friend; local
        // copies of that user are still removed so the list matches the server.
        if (_packet.isSuccess == 1057)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("DELETE_FRIEND_CANTDELETEME"));
        }
        if (_packet.isSuccess == 1058)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("DELETE_FRIEND_NOTMYFRIEND"));
            int location = 0;
            for (int i = 0; i < KartOptions.Instance.FriendsInfo.Count; i++)
            {
                if (KartOptions.Instance.FriendsInfo[i].UserID == _packet.userId)
                {
                    location = i;
                    KartOptions.Instance.FriendsInfo.RemoveAt(i);
                }
            }

            if (GameObject.Find("comp_friendList(Clone)/_script") != null)
            {
                GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMyFriend(comp_friendList.OPERA_TYPE.DELETE, location);
            }
        }
        return true;
    }

    /// <summary>
    /// Requests recommended friends in GAME_WAIT only. RushRecomFriendResponse then puts them into
    /// FindFriendInfos.
    /// </summary>
    void RushRecomFriendRequest()
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            ReComFriendPacket packet = new ReComFriendPacket();
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }


    /// <summary>
    /// Reports the opened treasure by KartOptions.Instance.TreasureId, in GAME_WAIT only.
    /// </summary>
    void RushTreasureRequest()
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {

            TreasureSavePacket packet = new TreasureSavePacket(KartOptions.Instance.TreasureId);
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }

    /// <summary>
    /// The product id from the server decides what the balloon can show. One of the two balloon
    /// objects must exist.
    /// </summary>
    bool RushTreasureResponse(RushPacket packet)
    {
        TreasureSavePacket _packet = (TreasureSavePacket)packet;
		// The regular balloon is tried first. Without it the happy balloon must exist.
		if(GameObject.Find("ballon(Clone)") == null)
        {
            GameObject.Find("happyballon(Clone)").GetComponent<breakballon>().CanShow(_packet.ProductId);
        }
        else
        {
            GameObject.Find("ballon(Clone)").GetComponent<breakballon>().CanShow(_packet.ProductId);
        }
        return true;
    }
    
    /// <summary>
    /// Notices of type 1 and type 2 go to separate capped queues, and other types are ignored.
    /// </summary>
    bool RushNoticeResponse(RushPacket packet)
    {
        NoticeSavePacket _packet = (NoticeSavePacket)packet;
        if(_packet.cType == 1)
        {
            // The check runs before the enqueue, so the queue can hold up to 11 notices: at 11
            // entries, one is dropped and one is added.
            if(iOSUtil.cNoticeCircleList.Count > 10)
            {
                iOSUtil.cNoticeCircleList.Dequeue();
            }
            iOSUtil.cNoticeCircleList.Enqueue(_packet.Content);
        }
        if (_packet.cType == 2)
        {
            // Same cap as the circle list: at most 11 entries after the enqueue.
            if (iOSUtil.cNoticeTriggerList.Count > 10)
            {
                iOSUtil.cNoticeTriggerList.Dequeue();
            }
            iOSUtil.cNoticeTriggerList.Enqueue(_packet.Content);
        }

        return true;
    }
    
    /// <summary>
    /// Sends the candidate name in KartOptions.Instance.SendUserName. DefaultUserName changes only
    /// when the reply accepts it.
    /// </summary>
    void RiderNameSaveRequest()
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            RiderNameSavePacket packet = new RiderNameSavePacket(0,KartOptions.Instance.SendUserName);
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
    }

    bool RiderNameResponse(RushPacket packet)
    {
        RiderNameSavePacket _packet = (RiderNameSavePacket)packet;
        // 1 means the name was saved, 2 means it was unchanged, and 0 means it was rejected, in
        // which case the previous name is restored.
        if (_packet.IsSuccess == 1)
        {
            GameObject.Find("comp_ridername(Clone)/_script").SendMessage("destroyRiderName");
            // SendUserName becomes the displayed name only here, after the server confirms it and
            // the popup is told to close.
            KartOptions.Instance.DefaultUserName = KartOptions.Instance.SendUserName;
            GameObject _myInfo = GameObject.Find("comp_mainmenu_myInfo(Clone)/_script");
            if (_myInfo != null) _myInfo.SendMessage("RefreshMyInfo");
            popupManager.Instance.ShowMessageBox(2, String.Empty, SysTextManager.Inst.GetText("NICK_NAME_SUCCESS"), "showChampionRnakList");
        }
        if (_packet.IsSuccess == 2)
        {
            // An unchanged name destroys the popup object directly instead of messaging its
            // script.
            UnityEngine.Object.Destroy(GameObject.Find("comp_ridername(Clone)"));
            popupManager.Instance.ShowMessageBox(2 ,SysTextManager.Inst.GetText("NICK_NAME_NOCHANGE"));
        }
        if (_packet.IsSuccess == 0)
        {
            // A rejected name restores OldUserName and lets the popup show its own error.
            KartOptions.Instance.DefaultUserName = KartOptions.Instance.OldUserName;
            GameObject.Find("comp_ridername(Clone)/_script").SendMessage("errorNickName");
        }

        return true;
    }

    /// <summary>
    /// Uploads the current photo bytes from myPhotoString. The server answers with the photo id it
    /// stored.
    /// </summary>
    void RushPhotoSaveRequest()
    {
        if (RushServer.inst_.State == RushServerState.GAME_WAIT)
        {
            Debug.Log("1");
            PhotoSavePacket packet = new PhotoSavePacket(0,KartOptions.Instance.myPhotoString);
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
            Debug.Log("4");
        }
    }

    /// <summary>
    /// The returned photo id and the local bytes are cached before the result is checked, so they
    /// are stored whatever the result. Only the view redraw depends on RES_OK, and the handler
    /// returns false on every path.
    /// </summary>
    bool RushPhotoSaveResponse(RushPacket packet)
    {
        PhotoSavePacket _packet = (PhotoSavePacket)packet;
        KartOptions.Instance.photoid = _packet.photoid;
        KartOptions.Instance.AddPhoto(KartOptions.Instance.photoid, KartOptions.Instance.myPhotoString, true);
        
        if(_packet.IsSuccess == (int)RUSH_RESULT.RES_OK)
        {
            GameObject photo = GameObject.Find("comp_photo(Clone)/_script");
            if (photo != null && KartOptions.Instance.myPhotoString != null)
                photo.GetComponent<comp_photo>().SetTexture();
            GameObject myInfo = GameObject.Find("comp_mainmenu_myInfo(Clone)/_script");
            if (myInfo != null && KartOptions.Instance.myPhotoString != null)
                myInfo.GetComponent<comp_mainmenu_myInfo>().SetTexture();
        }

        return false;
    }

    /// <summary>
    /// Re-login on an existing game session. The packet is sent with no fields set here.
    /// </summary>
    void RushReLoginInGameRequest()
    {
        Debug.Log("_____@ [RushNetworkController_Game.cs] Call- RushReLoginInGameRequest(int)");
        GReLoginPacket packet = new GReLoginPacket();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }
    /// <summary>
    /// Restores the profile like RushLoginInGameResponse, but takes the name as given with no
    /// nickname prompt. It also skips photos, friends, powers, attendance and messages.
    /// </summary>
    bool RushReLoginInGameResponse(RushPacket packet)
    {
        GReLoginPacket _packet = (GReLoginPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            RushNetworkController.instance_.DoneLoginTry();
            RushNetworkController.instance_.StopRetry();
            RushNetworkManager.Inst.RestLoginPackage();
            RushServerInfo.serverInfo.m_sessionKey[(int)RushServerType.TYPE_GAME] = 1;

            KartOptions.Instance.DefaultUserName = _packet.name;
            KartOptions.Instance.RushPoint = _packet.RushPoint;
            KartOptions.Instance.Lucci = _packet.Lucci;
            KartOptions.Instance.Silver = _packet.Silver;
            KartOptions.Instance.MultiWin = _packet.Win;
            KartOptions.Instance.MultiLose = _packet.Lose;
            KartOptions.Instance.TotalClearedMission = KartOptions.Instance.LastClearedMission = _packet.TotalClearedMission;
            KartOptions.Instance.CharID = _packet.MpCharId;
            KartOptions.Instance.SaveRegistry();

            KartOptions.Instance.CharegeNotifyIP = _packet.CharegeNotifyIP;
            KartOptions.Instance.ChargeNotifyPort = _packet.ChargeNotifyPort.ToString();
            GarageManager.Instance.ClearRushPurchasedProductList();
            GarageManager.Instance.Initialize();

            for (int i = 0; i < _packet.myItemCount; i++)
            {
                GarageManager.Instance.AddShopItemToGarage(_packet.PurchasedID[i], _packet.ProductID[i], (AssetType)_packet.ItemType[i], _packet.ItemID[i], (RushItemUseType)_packet.ItemUseType[i], _packet.remainCount[i]);
                try
                {
                    GarageManager.Instance.SetLoginTime((AssetType)_packet.ItemType[i], _packet.ItemID[i], System.DateTime.Now);
                }
                catch (Exception e)
                {
                    Debug.LogError("ERROR : " + e.ToString());
                }
            }

            iOSUtil.bIsLogin = true;

            MenuScene menu = (MenuScene) FindObjectOfType(typeof(MenuScene));
            if (menu != null)
            {
                menu.RefreshKartCharacter();
            }

            GameObject _myInfo = GameObject.Find("comp_mainmenu_myInfo(Clone)/_script");
            if (_myInfo != null) _myInfo.SendMessage("RefreshMyInfo");
            return true;
        }
        else
        {
            RushServer.inst_.AllClose();
         }

        return false;
    }


    /// <summary>
    /// Sent after every successful game login, reliably to the game server.
    /// </summary>
    void RushAttendRequest()
    {
        RushAttendPacket packet = new RushAttendPacket();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }
    /// <summary>
    /// On success this stores the attendance day, reward types and values, Lucci and RP, then
    /// reports ATTEND to the stage. A failure sends a present request and returns false.
    /// </summary>
    bool RushAttendResponse(RushPacket packet)
    {
        RushAttendPacket _packet = (RushAttendPacket)packet;
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            EventManager.Instance.AttendCount = _packet.EventDay;
            // The attendance arrays are filled by index up to ItemCount. Their capacity must cover
            // the packet's count.
            for (int i = 0; i < _packet.ItemCount; i++)
            {
                EventManager.Instance.AttendType[i] = _packet.ItemType[i];
                EventManager.Instance.AttendPids[i] = _packet.ItemValue[i];
            }
            KartOptions.Instance.Lucci = _packet.Lucci;
            KartOptions.Instance.RushPoint = _packet.RP;
            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.ATTEND);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            return true;
        }
        else
        {
            // A failed attendance result leads to a present request instead of an error.
            RushPresentRequest();
        }

        return false;
    }

    void RushChallengeRankingRequest(byte type)
    {
        RushChallengeRanking packet = new RushChallengeRanking();
        // Type 1 is the weekly ranking and type 2 the monthly one. The response stores each
        // separately.
        packet.type = type;
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Types other than 1 and 2 store nothing and still return true.
    /// </summary>
    bool RushChallengeRankingResponse(RushPacket packet)
    {
        RushChallengeRanking _packet = (RushChallengeRanking)packet;
        if (_packet.type == 1)
        {
            userData.Instance.weekRanking = _packet.listRanking;
            userData.Instance.weekgetranking = true;
            userData.Instance.myweekranking = _packet.myranking;
            GameObject ranking = GameObject.Find("comp_rank_list(Clone)/_script");
            if (ranking != null)
            {
                ranking.SendMessage("ShowWeekRanking");
            }
        }
        if (_packet.type == 2)
        {
            userData.Instance.monthRanking = _packet.listRanking;
            userData.Instance.monthgetranking = true;
            userData.Instance.mymonthranking = _packet.myranking;
            GameObject ranking = GameObject.Find("comp_rank_list(Clone)/_script");
            if (ranking != null)
            {
                ranking.SendMessage("ShowMonthRanking");
            }
        }
        return true;
    }

    /// <summary>
    /// The packet is sent with its default contents.
    /// </summary>
    void RushChangeKartCharaterRequest(byte type)
    {
        RushChangeKartCharacter packet = new RushChangeKartCharacter();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Nothing is read from the reply. Receiving it only counts as handled.
    /// </summary>
    bool RushChangeKartCharacterRespopnce(RushPacket packet)
    {
        return true;
    }

    /// <summary>
    /// Requests pending presents. It also runs when the attendance request fails.
    /// </summary>
    void RushPresentRequest()
    {
        PresentPacket packet = new PresentPacket();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }
    /// <summary>
    /// Queues every present in the packet, then shows at most one popup. A failure returns false
    /// with no message.
    /// </summary>
    bool RushPresentResponse(RushPacket packet)
    {
        PresentPacket _packet = (PresentPacket)packet;
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {

            // Entries append to queues that may still hold presents from an earlier reply. The
            // popup below therefore shows the oldest queued present, not necessarily one from this
            // packet.
            for (int i = 0; i < _packet.PresentCount; i++)
            {
                string _presentString = string.Empty;
                // Only item presents resolve a product. Lucci and diamond presents use fixed
                // paths, and any other type leaves the path empty.
                if (_packet.PresentType[i] == (int)SHOP_ASSET_CODE.SHOP_ASSET_ITEM)
                {
                    // The product's asset type picks the image folder. An asset type other than
                    // character, item or kart leaves the path empty.
                    RushProduct rp = shopManager.Instance.productToProductID(_packet.ProductID[i]);
                    switch (rp.assetType)
                    {
                        case AssetType.CHARACTER:
                            _presentString = "character/" + rp.Asset;
                            break;
                        case AssetType.ITEM:
                            _presentString = "gearitem/" + rp.Asset;
                            break;
                        case AssetType.KART:
                            _presentString = "kart/" + rp.Asset;
                            break;
                    }
                }
                if (_packet.PresentType[i] == (int)SHOP_ASSET_CODE.SHOP_ASSET_LUCCI)
                {
                    _presentString = "money/lucci";
                }
                if (_packet.PresentType[i] == (int)SHOP_ASSET_CODE.SHOP_ASSET_DIA)
                {
                    _presentString = "money/diamond";
                }
                KartOptions.Instance.GiftType.Enqueue(_packet.GiftType[i]);
                KartOptions.Instance.PresentQueue.Enqueue(_presentString);
                KartOptions.Instance.PresentMoney.Enqueue(_packet.ProductID[i]);
            }
            // Each present added three parallel entries: gift type, display path and amount or
            // product id. Only the first present is shown here. Each branch dequeues one entry
            // from every queue so the three stay aligned, and the rest stay queued.
            if (KartOptions.Instance.PresentQueue.Count > 0)
            {
                // A gift type of "1" shows the generic event popup and discards the matching
                // PresentMoney entry so the queues stay in step.
                if (KartOptions.Instance.GiftType.Dequeue().ToString() == "1")
                {
                    popupManager.Instance.ShowMessageBox(3, KartOptions.Instance.PresentQueue.Dequeue().ToString(), SysTextManager.Inst.GetText("MAIN_EVENT_POPUP"),"Present");
                    KartOptions.Instance.PresentMoney.Dequeue();
                }
                else if (KartOptions.Instance.PresentQueue.Peek().ToString() == "money/lucci")
                {
                    
                    // For Lucci the PresentMoney entry is the product id field of the packet, and
                    // it is shown as the amount.
                    string text = string.Format(SysTextManager.Inst.GetText("MAIN_EVENT_LUCCI"), KartOptions.Instance.PresentMoney.Dequeue().ToString());
                    popupManager.Instance.ShowMessageBox(3, KartOptions.Instance.PresentQueue.Dequeue().ToString(), text , "Present");
                }
                else if (KartOptions.Instance.PresentQueue.Peek().ToString() == "money/diamond")
                {
                    string text = string.Format(SysTextManager.Inst.GetText("MAIN_EVENT_DIA"), KartOptions.Instance.PresentMoney.Dequeue().ToString());
                    popupManager.Instance.ShowMessageBox(3, KartOptions.Instance.PresentQueue.Dequeue().ToString(), text, "Present");
                }
                else
                {
                    // For item presents the PresentMoney entry is the product id, so it is
                    // resolved back to the product to get its name, count or period.
                    RushProduct temp = shopManager.Instance.productToProductID((int)KartOptions.Instance.PresentMoney.Dequeue());
                    // ItemType 0 is the permanent case. The literal 0 converts to the
                    // RushItemUseType enum for this comparison.
                    if (temp.ItemType == 0)
                    {
                        
                        string text = string.Format(SysTextManager.Inst.GetText("MAIN_EVENT_ITEM_PERMANENT"), TextManager.Instance.getValue((int)temp.assetType, temp.Id.ToString(), "Name"));
                        popupManager.Instance.ShowMessageBox(3, KartOptions.Instance.PresentQueue.Dequeue().ToString(), text , "Present");
                        
                    }
                    else if (temp.ItemType == RushItemUseType.USE_CONSUMABLE)
                    {
                        // The consumable text is filled with the product's name and its count. The
                        // subscription case uses the period instead.
                        string text = string.Format(SysTextManager.Inst.GetText("MAIN_EVENT_ITEM_CONSUMABLE"),  TextManager.Instance.getValue((int)temp.assetType, temp.Id.ToString(), "Name"), temp.Cnt);
                        popupManager.Instance.ShowMessageBox(3, KartOptions.Instance.PresentQueue.Dequeue().ToString(), text , "Present");
                        
                    }
                    else if (temp.ItemType == RushItemUseType.USE_SUBSCRIPTION)
                    {
                        string text = string.Format(SysTextManager.Inst.GetText("MAIN_EVENT_ITEM_SUBSCRIPTION"),  TextManager.Instance.getValue((int)temp.assetType, temp.Id.ToString(), "Name"), temp.Period);
                        popupManager.Instance.ShowMessageBox(3, KartOptions.Instance.PresentQueue.Dequeue().ToString(), text , "Present");
                    }
                }
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// weekId must come from an earlier speed champion ranking reply, since the award list is
    /// requested for that week.
    /// </summary>
    void RushAwardListRequest()
    {
        AwardPacket packet = new AwardPacket();
        // Awards are requested for the week id from the last speed champion ranking.
        packet.id = RushPacketFactory.Inst.getSpeedChampionRankingPacket.weekId;
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// The award screen must be open, since it is used directly. The packet is not read here.
    /// </summary>
    bool RushAwardListResponse(RushPacket packet)
    {
        AwardPacket _packet = (AwardPacket)packet;
        GameObject award = GameObject.Find("comp_award(Clone)/_script");
        award.GetComponent<comp_award>().ShowAward();
        return true;
    }

    /// <summary>
    /// The camp request is sent unreliably, so a lost reply leaves the camp totals unchanged.
    /// </summary>
    void RushVsCampRequest()
    {
        RushVsCampPacket packet = new RushVsCampPacket();

        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.UNRELIABLE, RushSendDataType.UNINGAME);
    }

    bool RushVsCampResponse(RushPacket packet)
    {
        RushVsCampPacket _packet = (RushVsCampPacket)packet;
        // Success stores both team win totals and the event time, then reports VSCAMP. Anything
        // else is handled as an unavailable server.
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            EventManager.Instance.CampTotalWin[(int)TeamID.RED] = _packet.nRedWin;
            EventManager.Instance.CampTotalWin[(int)TeamID.BLUE] = _packet.nBlueWin;
            // ParseExact throws if ResTime is not exactly in yyyyMMddHHmm form.
            EventManager.Instance.CampEventTime = DateTime.ParseExact(_packet.ResTime, "yyyyMMddHHmm", null);
            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.VSCAMP);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            return true;
        }
        else
        {
            // A failed camp result is treated as the server being unavailable, which closes the
            // relay.
            RushServerNotAvailable();
        }
        return false;
    }

    /// <summary>
    /// The friend flag is narrowed to a byte. The RoomList indicator started here is stopped at the
    /// end of the reply.
    /// </summary>
    void RushUpdateRoomListRequest(int bFriend)
    {
        RushUIManager.Instance.StartLoading("RoomList", SERVER_TIMEOUT_INTERVAL);
        RoomListPacket packet = new RoomListPacket((byte)bFriend);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }
    bool RushUpdateRoomListResponse(RushPacket packet)
    {
        RoomListPacket _packet = (RoomListPacket)packet;
        // The player's own win and loss totals come with every room list and are stored before the
        // rooms.
        KartOptions.Instance.MultiWin = _packet.MyWin;
        KartOptions.Instance.MultiLose = _packet.MyLose;

        Debug.LogError("W: " + KartOptions.Instance.MultiWin + ", L: " + KartOptions.Instance.MultiLose);
        MENUScript.Instance.IsGoRoomList = true;

        // The room list reuses existing entries by index. mRoomDataDict must already hold at least
        // RoomListCount rooms.
        for (int i = 0; i < _packet.RoomListCount; i++)
        {
           Debug.LogError(i.ToString());
           userData.instance_.mRoomDataDict[i].RoomNumber = _packet.RoomNumber[i];
            userData.instance_.mRoomDataDict[i].Name = _packet.Name[i];
            userData.instance_.mRoomDataDict[i].RushPoint = _packet.RushPoint[i];
            userData.instance_.mRoomDataDict[i].TrackNumber = _packet.TrackNumber[i];
            userData.instance_.mRoomDataDict[i].GameMode = _packet.GameMode[i];
            userData.instance_.mRoomDataDict[i].UserCount = _packet.UserCount[i];
            userData.instance_.mRoomDataDict[i].UserWin = _packet.UserWin[i];
            userData.instance_.mRoomDataDict[i].UserLose = _packet.UserLose[i];
            // Friends are cleared and refilled so a reused room entry does not keep the previous
            // list.
            userData.instance_.mRoomDataDict[i].Friend.Clear();

            for (int j = 0; j < _packet.FriendCnt[i]; j++)
            {
                // A missing inner friend entry throws only for that friend. It is logged with both
                // indexes, and the loop continues.
                try { userData.instance_.mRoomDataDict[i].Friend.Add(_packet.Friend[i][j]); }
                catch (Exception e) { Debug.LogError("ERROR : " + e.ToString()); Debug.LogError(i + " : " + j); }
            }
        }

        Debug.LogError("step 2");
        // Lists with fewer than 10 rooms are passed to AIRoomCreate with the real count, starting
        // from that index.
        if (_packet.RoomListCount < 10)
        {
			userData.instance_.AIRoomCreate(_packet.RoomListCount);
        }

        Debug.LogError("step 3");
        Debug.LogError("step 4");
        // PlayerPrefs.GetInt returns 0 when no RoomList value was stored.
        int _type = PlayerPrefs.GetInt("RoomList");
        Debug.LogError("step 5");
        MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        Debug.LogError("step 6");
        // The first message parameter carries the stored room-list type instead of a result code.
        dispatchMessage.Initialize(_type, (int)RUSH_CODE.UPDATE_ROOM_LIST);
        Debug.LogError("step 7");
        try
        {
            // An exception raised during SendMessage is logged, so the loading indicator below is
            // still stopped.
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            Debug.LogError("tet");
        }
        Debug.LogError("step 8");
        RushUIManager.Instance.StopLoading("RoomList");
        Debug.Log("UpdateRoomListResponse-OK");
        return true;
    }

    /// <summary>
    /// Asks the game server for a room with both constructor values 0. The send is unreliable, and
    /// the reply carries the relay address and room ticket.
    /// </summary>
    void RushRoomCreateRequest()
    {
        RushUIManager.Instance.StartLoading("RoomCreate", SERVER_TIMEOUT_INTERVAL);
        RoomCreatePacket packet = new RoomCreatePacket(0, 0);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.UNRELIABLE, RushSendDataType.UNINGAME);
    }

    bool RushRoomCreateResponse(RushPacket packet)
    {
        RoomCreatePacket _packet = (RoomCreatePacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            // The user table is emptied first. RushCreateRoomInRelayResponse later adds the host
            // under the slot the relay returns.
            userData.instance_.mUserDataDict.Clear();
            // With the VIP flag set, the relay address is always the fixed VIP address and the
            // packet's IP is ignored. The port still comes from the packet.
            if (RushServerInfo.m_isTencentVIP)
            {
                RushServerInfo.serverInfo.m_ip[(int)RushServerType.TYPE_RELAY] = RushServerInfo.m_TencentVIP;
            }
            else
            {
                RushServerInfo.serverInfo.m_ip[(int)RushServerType.TYPE_RELAY] = _packet.RelayServerIP;
            }

            RushServerInfo.serverInfo.m_port[(int)RushServerType.TYPE_RELAY] = _packet.RelayServerPort;
            userData.instance_.mWaitRoomData.RoomNumber = _packet.RoomNumber;
            userData.instance_.mWaitRoomData.RoomTicket = _packet.RoomTicket;
            userData.instance_.mWaitRoomData.MyLocation = 0;            // CreateRoom의 경우 항상 User가 방장이고 슬롯 0번에 자리한다.
            // A new room starts with GameMode 0 until a GAME_MODE_CHANGE reply updates it.
            userData.instance_.mWaitRoomData.GameMode = 0;
            // The request type decides what RushLoginInRelayResponse sends after the relay login:
            // a room create for Create, or a room-in for CheckIn.
            RushServerInfo.serverInfo.m_reqType = RushRelayRequstType.RelayReqType_Create;

            // Success leads straight to the relay login by posting a client message, which
            // ProcessClientMessage handles as LOGIN_IN_RELAY.
            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.LOGIN_IN_RELAY);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_CLIENT_SEND, dispatchMessage);
            // The RoomCreate indicator ends here. The relay login started by the posted message
            // raises its own RLogin indicator.
            RushUIManager.Instance.StopLoading("RoomCreate");
            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    void RushHeartBeatRequest()
    {
        RushHeartBeatPacket packet = new RushHeartBeatPacket();
        // The check interval and the last stored tick go out with each heartbeat.
        packet.nHeartTime = KartOptions.Instance.CheckHeartTime;
        packet.TimeTick = KartOptions.instance_.TimeTick;
        // The heartbeat uses unreliable delivery, so a lost packet stops the cycle until another
        // request is sent.
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.UNRELIABLE, RushSendDataType.UNINGAME);
    }

    bool RushHeartBeatResponse(RushPacket packet)
    {
        RushHeartBeatPacket _packet = (RushHeartBeatPacket)packet;
        // The server's tick is stored before the next request, so the next heartbeat carries it
        // back.
        KartOptions.instance_.TimeTick = _packet.TimeTick;
        // Each heartbeat response sends the next request, so one heartbeat is in flight at a time,
        // paced by the server's reply.
        RushHeartBeatRequest();

        return true;
    }


    /// <summary>
    /// Requests records for the stored user serial number.
    /// </summary>
    void RushGetRecordRequest()
    {
        GetRecordPacket packet = new GetRecordPacket();

        packet.UserID = KartOptions.Instance.DefaultUserSN;

        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Success only reports GET_RECORD to the stage, and no record data is copied here. A failure
    /// goes through RushServerError.
    /// </summary>
    bool RushGetRecordResponse(RushPacket packet)
    {
        GetRecordPacket _packet = (GetRecordPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.GET_RECORD);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);

            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    /// <summary>
    /// Reports a finished single race. Outside local-load mode it packs track, mode, rank, kart,
    /// character, a digit-coded time, a capped level and worn items. It then sends them and starts
    /// the timeout guard.
    /// </summary>
    void RushSingleCompensationRequest()
    {
        // In local-load mode nothing is sent. The same SINGLE_COMPENSATION success message is
        // dispatched locally and the save flag is set.
        if (iOSUtil.bIsLocalLoad)
        {
            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            // The result value 1 matches the one RushSingleCompensationResponse dispatches on
            // success, so the stage gets the same message on the local and server paths.
            dispatchMessage.Initialize(1, (int)RUSH_CODE.SINGLE_COMPENSATION);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            KartOptions.Instance.MissionDataSaved = 1;
        }
        else
        {
            SingleCompensationPacket packet = new SingleCompensationPacket();

            // The track index is narrowed to a byte.
            packet.Track = (byte)KartManager.Instance.parameter_.track_;
            // Mission races always report LEVEL_HARD as their mode, whatever the selected game
            // mode is.
            if (KartManager.Instance.parameter_.gameType_ == GameType.MISSION)
            {
                packet.GameMode = (byte)LEVEL.LEVEL_HARD;
            }
            else
            {
                packet.GameMode = (byte)(int)KartManager.Instance.parameter_.gameMode_;
            }
            // GetMyRank is zero-based, so first place, 0, is sent as 1.
            packet.Ranking = (byte)(1 + KartManager.Instance.goCourse_.GetMyRank());
            packet.Kart = (short)KartOptions.Instance.Kart;
            packet.Character = (short)KartOptions.Instance.Character;

            float _playTime = KartManager.Instance.result_.GetRaceTime(KartManager.PLAYER_KART_IDX);

            int nMin = (int)_playTime / 60;
            int nSec = (int)_playTime % 60;
            // Hundredths are truncated, not rounded. 12.999 s gives 99 here and 12 whole seconds,
            // never 100.
            int nMSec = (int)((_playTime - (int)_playTime) * 100);

            // The record is packed as decimal digits: minutes, then two-digit seconds, then
            // two-digit hundredths, then a fixed "00". The "00" is a string, so the numeric format
            // is ignored and it is copied as is. For 83.456 s this gives nMin 1, nSec 23 and nMSec
            // 45, so the string is "1234500" and the value is 1234500. Minutes are not padded, so
            // 600 s or more just adds leading digits, for example 605.2 s gives 100052000.
            string strRecord = string.Format("{0}{1:00}{2:00}{3:00}", nMin, nSec, nMSec, "00");
            // A negative race time would give minus signs inside the digit string, so the record
            // is replaced with "0" after formatting and before Convert.ToInt32 parses it.
            if (_playTime < 0)
            {
                strRecord = "0";
            }
            packet.Record = Convert.ToInt32(strRecord);

            // The level sent is the win counter for this track and mode. It goes up by one when
            // the player did not win and is capped at 3. A counter of 2 with a loss sends 3, and a
            // counter of 3 with a loss also sends 3.
            int nLevel = KartOptions.Instance.GetWinCounter(KartManager.Instance.parameter_.track_)[(int)KartManager.Instance.parameter_.gameMode_];
            if (!KartManager.Instance.result_.IsUserWinner())
            {
                ++nLevel;
            }
            if (nLevel > 3)
            {
                nLevel = 3;
            }
            packet.Level = (byte)nLevel;
			packet.ItemCount = 0;
            // Slot order is hand, head, kart, face. ITEM_SIZE must not exceed these four entries.
            int[] ItemID = {KartOptions.Instance.ItemHand, KartOptions.Instance.ItemHead, KartOptions.Instance.ItemKart, KartOptions.Instance.ItemFace};
			packet.ItemType = new List<short>();
			packet.ItemID = new List<short>();
			
			for (int i = 0; i < (int)ITEM_TYPE.ITEM_SIZE; i++)
			{
				// 255 marks an empty slot. Only filled slots are sent, so ItemCount and both lists
				// grow together.
				if (ItemID[i] != 255) 
				{
					// The wear type is read from the item's XML data as a string. Convert.ToInt16
					// throws if that string is not a number.
					short itemType = Convert.ToInt16 (ItemAssetDefinitionManager.Instance.GetXmlData ("Wear", ItemID [i]));
					packet.ItemType.Add (itemType);
                    packet.ItemID.Add((short)ItemID[i]);
						packet.ItemCount++;
				}
			}
			Debug.Log("Item Count : "+packet.ItemCount);
            
            // Reliable delivery to the game server. The reply is handled by
            // RushSingleCompensationResponse, which GSingleStartPacket also reaches.
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
            // The timeout coroutine is started after the send. RushSingleCompensationResponse sets
            // IsBackToMenu, which cancels the error popup.
            StartCoroutine(WaitAndBackToMainMenu(SERVER_TIMEOUT_INTERVAL));
        }
    }

    bool RushSingleCompensationResponse(RushPacket packet)
    {
        // The flag is set before the result is checked, so the timeout popup is suppressed even on
        // an error response.
        MENUScript.IsBackToMenu = true;
        SingleCompensationPacket _packet = (SingleCompensationPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            // The reward is the server's new total minus the local total, so it must be computed
            // before the totals are overwritten below. With 1500 from the server and 1200 local,
            // the reward is 300. A server total of 0 is shown as a reward of 0, not as a negative
            // amount.
            userData.instance_.RewardLucci = _packet.Lucci == 0 ? 0 : _packet.Lucci - KartOptions.Instance.Lucci;
            userData.instance_.RewardRP = _packet.RushPoint == 0 ? 0 : _packet.RushPoint - KartOptions.Instance.RushPoint;

            // This must stay after the reward delta above, which reads the old local values.
            KartOptions.Instance.RushPoint = _packet.RushPoint;
            KartOptions.Instance.Lucci = _packet.Lucci;

            Debug.Log("Lucci : " + _packet.Lucci + " / " + KartOptions.Instance.Lucci + ", RP : " + _packet.RushPoint + " / " + KartOptions.Instance.RushPoint);

            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize(1, (int)RUSH_CODE.SINGLE_COMPENSATION);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);

            // MissionDataSaved is set to 1 only after a success, as on the local-load path, and
            // the registry is saved after the new totals.
            KartOptions.Instance.MissionDataSaved = 1;
            KartOptions.Instance.SaveRegistry();

            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }
    
    /// <summary>
    /// This is a timeout guard. It clears IsBackToMenu, waits, and shows the network error only if
    /// no response handler set the flag back to true within waitTime (10 s from the callers).
    /// </summary>
    IEnumerator WaitAndBackToMainMenu(float waitTime)
    {
        // StartCoroutine runs this first step at once, so the flag is cleared in the same frame as
        // the send, before Update can process any reply.
        MENUScript.IsBackToMenu = false;
        yield return new WaitForSeconds(waitTime);

        // The flag is static and shared. A guard stays silent whenever any handler set it true
        // after the guard began, even a handler for a different request.
        if (!MENUScript.IsBackToMenu)
        {
            popupManager.Instance.ShowMessageBox(2, String.Empty, SysTextManager.Inst.GetText("NETWORK_ERROR"), "GoBackToMenu");
        }
    }

    /// <summary>
    /// Requests the full owned-item list. Its reply replaces the garage contents.
    /// </summary>
    void RushGarageItemRequest()
    {
        GarageItemPacket packet = new GarageItemPacket();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    bool RushGarageItemResponse(RushPacket packet)
    {
        GarageItemPacket _packet = (GarageItemPacket)packet;
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            GarageManager.Instance.ClearRushPurchasedProductList();
            GarageManager.Instance.Initialize();

            for (int i = 0; i < _packet.myItemCount; i++)
            {
                GarageManager.Instance.AddShopItemToGarage(_packet.PurchasedID[i], _packet.ProductID[i], (AssetType)_packet.ItemType[i], _packet.ItemID[i], (RushItemUseType)_packet.ItemUseType[i], _packet.remainCount[i]);
                try
                {
                    GarageManager.Instance.SetLoginTime((AssetType)_packet.ItemType[i], _packet.ItemID[i], System.DateTime.Now);
                }
                catch (Exception e)
                {
                    Debug.LogError("ERROR : " + e.ToString());                    
                }
            }

             // The garage check step is marked finished once the item list arrives.
             ReceiptManager.Instance.GarageItemCheck = ReceiptManager.ItemCheckStep.ITEM_CHECK_STEP_END;

             if (iOSUtil.isOpenTreasure)
             {
                 GameObject selectGarageItem =
                     GameObject.Find("comp_selectgarage_kart_char_item(Clone)/_script");
                 // The screen is updated only when the garage item component is present, but the
                 // treasure flag is cleared either way.
                 if (selectGarageItem != null && selectGarageItem.GetComponent<comp_selectgarage_kart_char_item>() !=
                     null)
                 {
                     // After a treasure opening, the garage screen picks a view depending on
                     // whether the player owns any items.
                     if (GarageManager.Instance.myItems[AssetType.ITEM].Count == 0)
                     {
                         selectGarageItem.GetComponent<comp_selectgarage_kart_char_item>().selectType2();
                     }
                     else
                     {
                         selectGarageItem.GetComponent<comp_selectgarage_kart_char_item>().selectType3();
                     }
                 }
                 iOSUtil.isOpenTreasure = false;
             }

            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    void RushRecordUpdateRequest()
    {
        RecordUpdatePacket packet = new RecordUpdatePacket();

        packet.UserID = KartOptions.Instance.DefaultUserSN;
        packet.Track = (byte)KartManager.Instance.parameter_.track_;
        int nLevel = KartOptions.Instance.GetWinCounter(KartManager.Instance.parameter_.track_)[(int)KartManager.Instance.parameter_.gameMode_];
        // Here the win counter is only capped at 3 and never incremented, unlike in single
        // compensation.
        if (nLevel > 3)
        {
            nLevel = 3;
        }
        packet.Level = (byte)nLevel;
        // Any mode other than NORMAL is reported as HARD.
        if ((int)KartManager.Instance.parameter_.gameMode_ == (int)GAME_MODE.NORMAL)
        {
            packet.GameMode = (byte)GAME_MODE.NORMAL;
        }
        else
        {
            packet.GameMode = (byte)GAME_MODE.HARD;
        }

        float _playTime = KartManager.Instance.result_.GetRaceTime(KartManager.PLAYER_KART_IDX);

        int nMin = (int)_playTime / 60;
        int nSec = (int)_playTime % 60;
        int nMSec = (int)((_playTime - (int)_playTime) * 100);

        // Same digit packing as the single-race result: 83.456 s becomes 1234500. There is no
        // negative-time guard here, so a negative race time reaches Convert.ToInt32 as a string
        // with embedded signs.
        string strRecord = string.Format("{0}{1:00}{2:00}{3:00}", nMin, nSec, nMSec, "00");
        packet.Record = Convert.ToInt32(strRecord);

        // Sent unreliably, unlike the single and mission results.
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.UNRELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Success only saves the registry. A failure returns false with no error dispatch.
    /// </summary>
    bool RushRecordUpdateResponse(RushPacket packet)
    {
        RecordUpdatePacket _packet = (RecordUpdatePacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            KartOptions.Instance.SaveRegistry();

            return true;
        }

        return false;
    }

    void RushMissionDataSaveRequest2()
    {
        // In local-load mode this falls through to single compensation, which handles the local
        // path.
        if (!iOSUtil.bIsLocalLoad)
        {
            MissionDataSave2Packet packet = new MissionDataSave2Packet();

            // The cleared-mission total only moves forward. Replaying an earlier track never
            // lowers it. For example, clearing track index 4 with a total of 3 raises the total to
            // 5.
            if (Statistics.Instance.IsMissionSuccessful())
            {
                int nNextTrack = KartOptions.Instance.SelectMissionTrack + 1;
                int nClearCount = KartOptions.Instance.TotalClearedMission;
                if (nNextTrack > nClearCount)
                {
                    KartOptions.Instance.TotalClearedMission = nNextTrack;
                }
            }

            // Success sends the next track index and failure sends the current one. With
            // SelectMissionTrack 4, that is 5 on success and 4 on failure.
            if (Statistics.Instance.IsMissionSuccessful())
            {
                packet.Track = (short)(KartOptions.Instance.SelectMissionTrack + 1);
            }
            else
            {
                packet.Track = (short)KartOptions.Instance.SelectMissionTrack;
            }
            // GameMode here carries the game type, not the game mode.
            packet.GameMode = (byte)KartManager.Instance.parameter_.gameType_;
            // The zero-based rank plus one, as in the single compensation packet.
            packet.Ranking = (byte)(1 + KartManager.Instance.goCourse_.GetMyRank());

            packet.Kart = (short)KartOptions.Instance.Kart;
            packet.Character = (short)KartOptions.Instance.Character;

            float _playTime = KartManager.Instance.result_.GetRaceTime(KartManager.PLAYER_KART_IDX);
            // A race time of zero or below falls back to the overall play time, so the record is
            // not all zeros.
            if (_playTime <= 0)
            {
                _playTime = KartManager.Instance.GetPlayTime();
            }
            int nMin = (int)_playTime / 60;
            int nSec = (int)_playTime % 60;
            int nMSec = (int)((_playTime - (int)_playTime) * 100);

            // Same packing. _playTime was already replaced by GetPlayTime() when the race time was
            // zero or negative.
            string strRecord = string.Format("{0}{1:00}{2:00}{3:00}", nMin, nSec, nMSec, "00");
            packet.Record = Convert.ToInt32(strRecord);
            // MissionCleared is inverted: 0 is sent for a successful mission and 1 for a failed
            // one.
            packet.MissionCleared = (byte)((Statistics.Instance.IsMissionSuccessful()) ? 0 : 1);

            int[] ItemID = { KartOptions.Instance.ItemHand, KartOptions.Instance.ItemHead, KartOptions.Instance.ItemKart, KartOptions.Instance.ItemFace };
            packet.ItemCount = 0;
            packet.ItemType = new List<short>();
            packet.ItemID = new List<short>();
            for (int i = 0; i < (int)ITEM_TYPE.ITEM_SIZE; i++)
            {
                // Empty slots (255) are skipped, which keeps ItemType, ItemID and ItemCount the
                // same length.
                if (ItemID[i] != 255)
                {
                    short itemType = Convert.ToInt16(ItemAssetDefinitionManager.Instance.GetXmlData("Wear", ItemID[i]));
                    packet.ItemType.Add(itemType);
                    packet.ItemID.Add((short)ItemID[i]);
                    packet.ItemCount++;
                }
            }
            Debug.Log("Item Count : " + packet.ItemCount);

            // This branch runs only inside the outer !bIsLocalLoad block, so the send path is
            // taken here.
            if (iOSUtil.bIsLocalLoad)
            {
                KartOptions.Instance.SaveRegistry();
            }
            else
            {
                RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
                // RushMissionDataSaveResponse2 sets IsBackToMenu to true, which cancels this
                // timeout popup.
                StartCoroutine(WaitAndBackToMainMenu(SERVER_TIMEOUT_INTERVAL));
            }
        }

        else
            RushSingleCompensationRequest();
    }

    bool RushMissionDataSaveResponse2(RushPacket packet)
    {
        // Set first, so any response, successful or not, suppresses the pending timeout popup.
        MENUScript.IsBackToMenu = true;
        MissionDataSave2Packet _packet = (MissionDataSave2Packet)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            KartOptions.Instance.SaveRegistry();
            // On success the single compensation request follows, chaining a second server call.
            // On failure the SINGLE_COMPENSATION result is dispatched at once.
            if (Statistics.Instance.IsMissionSuccessful())
                RushSingleCompensationRequest();
            else
            {
                MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
                dispatchMessage.Initialize(1, (int)RUSH_CODE.SINGLE_COMPENSATION);
                MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            }
            return true;
        }

        // A failed save dispatches nothing. IsBackToMenu is already true, so the pending guard
        // shows no popup either.
        return false;
    }

    void RushTrackRankingRequest(int nTrackIndex)
    {
        TrackRankingPacket packet = new TrackRankingPacket();

        // Time attack asks for the NORMAL ranking, and every other menu position asks for HARD.
        if (MENUScript.currentMenuPos == (int)MENU_POS.MISSION_TIMEATTACK)
        {
            packet.myTrack = (short)nTrackIndex;
            packet.myMode = (byte)GAME_MODE.NORMAL;
        }
        else
        {
            packet.myTrack = (short)nTrackIndex;
            packet.myMode = (byte)GAME_MODE.HARD;
        }
        // Reliable send. The reply fills the userData rankings keyed by track and mode.
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    bool RushTrackRankingResponse(RushPacket packet)
    {
        TrackRankingPacket _packet = (TrackRankingPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            // Rankings are keyed as track * 10 + mode. Track 7 in mode 1 gives key 71. The key
            // stays unique only while the mode is below 10.
            userData.instance_.setMyRanking(_packet.myTrack * 10 + _packet.myMode, _packet.myRanking, _packet.myRecord);

            for (int i = 0; i < _packet.TopRankCount; i++)
            {
                // Same track * 10 + mode key as the caller's own ranking, so a top-rank entry can
                // overwrite the same slot.
                userData.instance_.setTopRanking(_packet.toprankinfo[i].Track * 10 + _packet.toprankinfo[i].GameMode,
                    _packet.toprankinfo[i].Rank,
                    _packet.toprankinfo[i].UserName,
                    _packet.toprankinfo[i].Record);
                // If the player appears in the top list by name, their own ranking is overwritten
                // with that entry's rank and record for that key.
                if (_packet.toprankinfo[i].UserName.Equals(KartOptions.Instance.DefaultUserName))
                {
                    userData.Instance.setMyRanking(_packet.toprankinfo[i].Track * 10 + _packet.toprankinfo[i].GameMode, _packet.toprankinfo[i].Rank, _packet.toprankinfo[i].Record);
                }
            }

            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.GET_TRACK_RANKING);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    void RushPurchaseItemRequest()
    {
        PurchaseItemPacket packet = new PurchaseItemPacket();
        // The latest stored receipt supplies the product id and transaction id, so a receipt must
        // be recorded before PURCHASE_ITEM is posted.
        ReceiptData rd = ReceiptManager.Instance.LastReceiptItem();
        packet.ProductID = rd._pid;
        packet.Receipt = rd._tid;
        // The buying time is sent as yyyyMMddHHmmss, for example 20240305 081502 without the
        // space, 14 digits.
        packet.BuyingTime = string.Format("{0}{1:00}{2:00}{3:00}{4:00}{5:00}", rd._time.Year, rd._time.Month, rd._time.Day,
            rd._time.Hour, rd._time.Minute, rd._time.Second);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Handles a charge result. The purchase popup is removed whatever the result. Success stores
    /// the new silver and saves, and any other result shows the failure text and returns false.
    /// </summary>
    bool RushChargeResponse(RushPacket packet)
    {
        Debug.LogError("RushChargeResponse");
        ChargePacket _packet = (ChargePacket)packet;

        MENUScript.removePrefab("popupShopPurchase");
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            KartOptions.Instance.Silver = _packet.Silver;

            KartOptions.Instance.SaveRegistry();

            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("CHARGE_SUCESS"));

            return true;
        }

        popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("CHARGE_FAIL"));

        return false;
    }

    bool RushPurchaseItemResponse(RushPacket packet)
    {
        PurchaseItemPacket _packet = (PurchaseItemPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {

            // A false flag means this is a receipt being recovered, so itemToBuy is rebuilt from
            // the packet's asset and product ids instead of the current shop selection.
            if (!ReceiptManager.Instance.bIsNotReceiptProcessing)
            {
                // The product lookup is nested: asset type, then the asset id as a string, then
                // the product id. A missing key at any level throws.
                Dictionary<int, RushProduct> itemDict = shopManager.Instance.productDict[(AssetType)_packet.asset_type][_packet.asset_id.ToString()];
                shopManager.Instance.itemToBuy.purchasedId_ = _packet.PurchaseID;
                shopManager.Instance.itemToBuy.productId_ = itemDict[_packet.product_id].ProductId;
                shopManager.Instance.itemToBuy.asset_ = itemDict[_packet.product_id].Asset;
                shopManager.Instance.itemToBuy.assetType_ = itemDict[_packet.product_id].assetType;
                shopManager.Instance.itemToBuy.useType_ = itemDict[_packet.product_id].ItemType;
                shopManager.Instance.itemToBuy.price_ = itemDict[_packet.product_id].Price;
                shopManager.Instance.itemToBuy.assetId_ = itemDict[_packet.product_id].Id;
                shopManager.Instance.itemToBuy.purchasedTime_ = System.DateTime.Now;
                // Period is in days and remains_ is in seconds. A 7-day product gives 7 * 86400 =
                // 604800.
                shopManager.Instance.itemToBuy.remains_ = itemDict[_packet.product_id].Period * 60 * 60 * 24;

                Debug.Log("##### Recovery Recipt Response #####");
            }
            else
            {
                Debug.Log("##### RushPurchaseItem Response #####");
            }

            // The garage entry uses itemToBuy. For a normal purchase that is the shop's current
            // selection, and for a recovery it was rebuilt just above.
            GarageManager.Instance.AddShopItemToGarage(_packet.PurchaseID, shopManager.Instance.itemToBuy.productId_, shopManager.Instance.itemToBuy.assetType_, shopManager.Instance.itemToBuy.assetId_, shopManager.Instance.itemToBuy.useType_, shopManager.Instance.itemToBuy.remains_);
            GarageManager.Instance.SetLoginTime(shopManager.Instance.itemToBuy.assetType_, shopManager.Instance.itemToBuy.assetId_,shopManager.Instance.itemToBuy.purchasedTime_);

            // Shop screens are notified and the completion box is shown only for a normal
            // purchase. A recovery stays silent.
            if (ReceiptManager.Instance.bIsNotReceiptProcessing)
            {
                GameObject[] shops = GameObject.FindGameObjectsWithTag("Shop");
                foreach (GameObject shop in shops)
                {
                    shop.SendMessage("ShopItemPurchased", true);
                }
                MENUScript.removePrefab("popupShopPurchase");
                popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("MAIN_PURCHASE_COMPLETE"));
            }

            ReceiptManager.Instance.CheckReceiptInfo(shopManager.Instance.itemToBuy.productId_);
            // The flag is set back to true after every response, so the next purchase is treated
            // as a normal one.
            ReceiptManager.Instance.bIsNotReceiptProcessing = true;

            iOSEvent.HideIndicator();
			
			// In mission, challenge and speed champion games the purchased asset is equipped at
			// once and resources are reloaded.
			if (KartManager.Instance.parameter_.gameType_ == GameType.MISSION ||
                KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE ||
                KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
            {
                int _itmeId = shopManager.Instance.itemToBuy.assetId_;
                switch (shopManager.Instance.itemToBuy.assetType_)
            {
                case AssetType.KART:
                        KartOptions.Instance.Kart = _itmeId;
                    break;
                case AssetType.CHARACTER:
                        KartOptions.Instance.Character = _itmeId;
                    break;
                case AssetType.ITEM:
                        MENUScript.WearItem(3, _itmeId, true);
                    break;
            }

            // The arguments go as kart, character, hand, head, face and kart item. This slot order
            // differs from the hand, head, kart, face arrays used when building packets.
            TmpKartViewer.Instance.ChangeKartCharacter
            (
                (byte)KartOptions.Instance.Kart,
                (byte)KartOptions.Instance.Character,
                (byte)KartOptions.Instance.ItemHand,
                (byte)KartOptions.Instance.ItemHead,
                (byte)KartOptions.Instance.ItemFace,
                    (byte)KartOptions.Instance.ItemKart
            );
            // Resources are reloaded after the viewer is updated with the new equipment.
            singleManager.Instance.LoadResources();
            }

            return true;
        }
        else
        {
            switch(_packet.Response)
            {
                // These results close the purchase popup and hide the indicator without showing a
                // message. Other failures show a message only outside receipt recovery.
                case (int)RUSH_RESULT.RES_NOTEXISTUSER:
                case (int)RUSH_RESULT.RES_NOTUSERITEM:
                case (int)RUSH_RESULT.RES_NO_BALANCE:
                case (int)RUSH_RESULT.RES_ETC:
                case (int)RUSH_RESULT.RES_NOITEM:
                case (int)RUSH_RESULT.RES_E_TIMEUPDATE:
                case (int)RUSH_RESULT.RES_NOT_EXIST:
                case (int)RUSH_RESULT.RES_E_CASH_PRODUCT:
                case (int)RUSH_RESULT.RES_E_SIZE_TENCENT:
                case (int)RUSH_RESULT.RES_E_SECUREFAIL:
                    break;
                default:
                    if (ReceiptManager.Instance.bIsNotReceiptProcessing)
                    {
                        popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("SHOP_FAILED_PUR"));
                    }
                    break;
            }
            MENUScript.removePrefab("popupShopPurchase");
            Debug.LogError("ERROR CODE : " + _packet.Response);

            // Both outcomes hide the indicator and set bIsNotReceiptProcessing back to true.
            iOSEvent.HideIndicator();
            ReceiptManager.Instance.bIsNotReceiptProcessing = true;
        }

        return false;
    }

    /// <summary>
    /// The product comes from the shop's current selection, so itemToBuy must be set before this
    /// code is posted. The stored token and user serial number are sent with it.
    /// </summary>
    void RushTencentItemBuyRequest()
    {
        CallarixItemBuyPacket packet = new CallarixItemBuyPacket(shopManager.Instance.itemToBuy.productId_);
        packet.token = KartOptions.Instance.Token;
        packet.usrid = KartOptions.Instance.DefaultUserSN;
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    bool RushTencentItemBuyResponse(RushPacket packet)
    {
        CallarixItemBuyPacket _packet = (CallarixItemBuyPacket)packet;

        // Success stores the new silver and Lucci and saves before the garage and shop updates.
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            KartOptions.Instance.Silver = _packet.Silver;
            KartOptions.Instance.Lucci = _packet.Lucci;
            KartOptions.Instance.SaveRegistry();
            // A purchased id of 0 means no garage item was created, for example when only currency
            // was bought.
            if (_packet.purchasedID != 0)
            {
                GarageManager.Instance.AddShopItemToGarage(_packet.purchasedID, shopManager.Instance.itemToBuy.productId_, shopManager.Instance.itemToBuy.assetType_, shopManager.Instance.itemToBuy.assetId_, shopManager.Instance.itemToBuy.useType_, shopManager.Instance.itemToBuy.remains_);
            }

            GameObject[] shops = GameObject.FindGameObjectsWithTag("Shop");
            foreach (GameObject shop in shops)
            {
                shop.SendMessage("ShopItemPurchased", true);
            }

            MENUScript.removePrefab("popupShopPurchase");
            popupManager.Instance.close(1);
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("MAIN_PURCHASE_COMPLETE"));
            return true;
        }
        else if (_packet.Response == 38)
        {
            MENUScript.removePrefab("popupShopPurchase");
            Debug.Log("RushPacket.Result.RES_NO_BALANCE");
            if (iOSUtil.isCanCharge)
            {
                popupManager.Instance.ShowMessageBox(1, string.Empty, SysTextManager.Inst.GetText("NO_BALANCE"), "Nobalance");
            }
            else
            {
                popupManager.Instance.ShowMessageBox(2, string.Empty, SysTextManager.Inst.GetText("NO_BALANCE_NOCHARGE"),string.Empty);
            }
            return false;
        }
        else
        {
			// Other failures remove the purchase popup and go through RushServerError, which
			// closes the relay.
			MENUScript.removePrefab("popupShopPurchase");
            RushServerError(_packet.Response);
        }

        return false;
    }

    /// <summary>
    /// Sends the pending start items held in m_ItemReceived. Only a successful reply clears that
    /// list.
    /// </summary>
    void RushBuyStartItemRequest()
    {
        LucciStartItemBuyPacket packet = new LucciStartItemBuyPacket(KartOptions.Instance.m_ItemReceived);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    bool RushBuyStartItemResponse(RushPacket _packet)
    {
        LucciStartItemBuyPacket packet = (LucciStartItemBuyPacket)_packet;
        KartOptions.Instance.m_bBuyStartItemResult = (int)packet.response;

        if (packet.response == (int)RUSH_RESULT.RES_OK)
        {
            // The pending start items are cleared only on success. On failure the list is kept and
            // the result code is stored for the caller.
            KartOptions.Instance.m_ItemReceived.Clear();
            KartOptions.Instance.Lucci = packet.lucci;
            KartOptions.Instance.Silver = packet.silver;
            KartOptions.Instance.SaveRegistry();
            return true;
        }

        KartOptions.Instance.m_bBuyStartItemResult = (int)packet.response;
        return false;
    }

    /// <summary>
    /// Buys the shop's current selection with Lucci, so itemToBuy must already describe it.
    /// </summary>
    void RushLucciItemBuyRequest()
    {
        LucciItemBuyPacket packet = new LucciItemBuyPacket(shopManager.Instance.itemToBuy.productId_);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Success stores the new Lucci, saves, adds the item from itemToBuy to the garage and notifies
    /// the shops. A failure removes the popup and reports through RushServerError.
    /// </summary>
    bool RushLucciItemBuyResponse(RushPacket packet)
    {
        LucciItemBuyPacket _packet = (LucciItemBuyPacket)packet;
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            KartOptions.Instance.Lucci = _packet.Lucci;
            KartOptions.Instance.SaveRegistry();

            GarageManager.Instance.AddShopItemToGarage(_packet.purchasedID, shopManager.Instance.itemToBuy.productId_, shopManager.Instance.itemToBuy.assetType_, shopManager.Instance.itemToBuy.assetId_, shopManager.Instance.itemToBuy.useType_, shopManager.Instance.itemToBuy.remains_);

            GameObject[] shops = GameObject.FindGameObjectsWithTag("Shop");
            foreach (GameObject shop in shops)
            {
                shop.SendMessage("ShopItemPurchased", true);
            }

            MENUScript.removePrefab("popupShopPurchase");
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("MAIN_PURCHASE_COMPLETE"));

            return true;
        }
        else
        {
            MENUScript.removePrefab("popupShopPurchase");
            RushServerError(_packet.Response);
        }

        return false;
    }

    void RushUseItemRequest(int ItemID)
    {
        UseItemPacket packet = new UseItemPacket();
        
        RushItemInfo info = new RushItemInfo();
        foreach (KeyValuePair<int, RushItemInfo> items in GarageManager.Instance.myItems[AssetType.ITEM])
        {
            // The first consumable item with this asset id is used. If none matches, the default
            // purchasedId_ of a new RushItemInfo is sent.
            if (items.Value.assetType_ == AssetType.ITEM && items.Value.assetId_ == ItemID &&
                items.Value.useType_ == RushItemUseType.USE_CONSUMABLE)
            {
                info.purchasedId_ = items.Value.purchasedId_;
                break;
            }
        }

        packet.UserID = KartOptions.Instance.DefaultUserSN;
        packet.PurchaseHistoryID = info.purchasedId_;
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
      }

    /// <summary>
    /// Reports the server result only. Nothing is updated locally on success.
    /// </summary>
    public bool RushUseItemResponse(RushPacket packet)
    {
        UseItemPacket _packet = (UseItemPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            return true;
        }

        return false;
    }
    void RushCheckInRoomRequest(int index)
    {
        RushUIManager.Instance.StartLoading("CheckRoom", SERVER_TIMEOUT_INTERVAL);
        // This index is read after the relay login to pick the room from mRoomDataDict, so it must
        // be set before check-in.
        RushServerInfo.serverInfo.m_roomIndex = index;
        // The check-in packet is sent with its default contents, and the room index stays local.
        GCheckInPacket packet = new GCheckInPacket();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    bool RushCheckInRoomResponse(RushPacket packet)
    {
        GCheckInPacket _packet = (GCheckInPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            // This has the same VIP override as room creation: the relay IP is replaced, but the
            // packet's port is used.
            if (RushServerInfo.m_isTencentVIP)
            {
                RushServerInfo.serverInfo.m_ip[(int)RushServerType.TYPE_RELAY] = RushServerInfo.m_TencentVIP;
            }
            else
            {
                RushServerInfo.serverInfo.m_ip[(int)RushServerType.TYPE_RELAY] = _packet.IP;
            }
            RushServerInfo.serverInfo.m_port[(int)RushServerType.TYPE_RELAY] = _packet.Port;
            // The check-in ticket is stored in mWaitRoomData, while RushRoomInRequest reads the
            // ticket from the room list entry.
            userData.Instance.mWaitRoomData.RoomTicket = _packet.Ticket;
            // CheckIn makes the relay login response call RushRoomInRequest with the room index
            // stored in RushCheckInRoomRequest.
            RushServerInfo.serverInfo.m_reqType = RushRelayRequstType.RelayReqType_CheckIn;

            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.LOGIN_IN_RELAY);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_CLIENT_SEND, dispatchMessage);
            RushUIManager.Instance.StopLoading("CheckRoom");
            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    void RushSigngleStartRequest()
    {
        GSingleStartPacket packet = new GSingleStartPacket();

        packet.Map = (byte)KartManager.Instance.parameter_.track_;
        // The level is sent as the raw win counter, with no cap, and is truncated to a byte.
        packet.Level = (byte)KartOptions.Instance.GetWinCounter(KartManager.Instance.parameter_.track_)[(int)KartManager.Instance.parameter_.gameMode_];
        // Mission and challenge races report LEVEL_HARD, and other types report the selected game
        // mode.
        if (KartManager.Instance.parameter_.gameType_ == GameType.MISSION ||
            KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
        {
            packet.Mode = (byte)LEVEL.LEVEL_HARD;
        }
        else
        {
            packet.Mode = (byte)KartManager.Instance.parameter_.gameMode_;
        }
      
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.UNRELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Builds the same map, level and mode fields as the start packet and sends them unreliably.
    /// </summary>
    void RushSigngleEndRequest()
    {
        GSingleEndPacket packet = new GSingleEndPacket();

        packet.Map = (byte)KartManager.Instance.parameter_.track_;
        packet.Level = (byte)KartOptions.Instance.GetWinCounter(KartManager.Instance.parameter_.track_)[(int)KartManager.Instance.parameter_.gameMode_];
        // Mission and challenge both report LEVEL_HARD here, while RushSingleCompensationRequest
        // does so only for mission.
        if (KartManager.Instance.parameter_.gameType_ == GameType.MISSION ||
            KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
        {
            packet.Mode = (byte)LEVEL.LEVEL_HARD;
        }
        else
        {
            packet.Mode = (byte)KartManager.Instance.parameter_.gameMode_;
        }

        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.UNRELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Reports a race that ended with AI players. It uses the same per-user layout as
    /// RushGameEndRequest but sends to the game server with no relay check and starts no timeout
    /// guard.
    /// </summary>
    void RushGameAIEndRequest()
    {        
        Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++ RushGameAIEndRequest");

        Debug.Log("Sending RushGameEndRequest");
        Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++");
        AIGameEndPacket packet = new AIGameEndPacket();

        packet.RoomNumber = userData.instance_.mWaitRoomData.RoomNumber;
        packet.UserCount = (short)userData.instance_.mUserDataDict.Count;
        packet.UserID = new List<string>();
        packet.Rank = new List<byte>();
        packet.Character = new List<short>();
        packet.Kart = new List<short>();
        packet.Record = new List<int>();

        packet.UserItemType = new List<short>();
        packet.UserItemIndex = new List<short>();
        // Each user adds one entry to every per-user list in dictionary enumeration order, so
        // UserID, Rank, Character, Kart and Record stay aligned with UserCount.
        foreach (var item in userData.Instance.mUserDataDict)
        {
            int nID = item.Key;
            MultiUserData UserData = item.Value;

            packet.UserID.Add(UserData.UserID);
            int nCurRank = KartManager.Instance.goCourse_.GetRank(UserData.Slot);
            // GetRank returns -1 when the course has no rank for the slot. The last stored rank is
            // sent instead, and other ranks are converted from 0-based to 1-based.
            if (nCurRank == -1)
            {
                packet.Rank.Add((byte)UserData.Rank);   // 게임 중 끊김...
            }
            else
            {
                packet.Rank.Add((byte)(nCurRank + 1));
            }
            packet.Character.Add((short)UserData.Character);
            packet.Kart.Add((short)UserData.Kart);

            float _fPlayTime = KartManager.Instance.result_.GetRaceTime(UserData.Slot);
            if (_fPlayTime <= 0)
            {
                packet.Record.Add(Convert.ToInt32(0));
            }
            else
            {
                // In multiplayer results the record is in whole seconds, not packed digits.
                // Convert.ToInt32(float) rounds to nearest with ties to even, so 83.5 gives 84 and
                // 82.5 gives 82. A time of zero or below is sent as 0.
                packet.Record.Add(Convert.ToInt32(_fPlayTime));
            }

            // Equipment is sent only for the entry with key 0 in MULTI_SINGLE. ItemCount is reset
            // there, so other entries never add items.
            if ((KartManager.Instance.parameter_.gameType_ == GameType.MULTI_SINGLE) && (nID == 0))
            {
                packet.ItemCount = 0;
                if (UserData.ItemHand != 255)
                {
                    // Hand maps to ITEM_SKIN, kart to ITEM_BACK, head to ITEM_WING and face to
                    // ITEM_COSTUME. RushRoomInResponse uses the same mapping when it reads these
                    // types back.
                    packet.UserItemType.Add((short)ITEM_TYPE.ITEM_SKIN);
                    packet.UserItemIndex.Add((short)UserData.ItemHand);
                    packet.ItemCount++;
                }
                if (UserData.ItemKart != 255)
                {
                    packet.UserItemType.Add((short)ITEM_TYPE.ITEM_BACK);
                    packet.UserItemIndex.Add((short)UserData.ItemKart);
                    packet.ItemCount++;
                }
                if (UserData.ItemHead != 255)
                {
                    packet.UserItemType.Add((short)ITEM_TYPE.ITEM_WING);
                    packet.UserItemIndex.Add((short)UserData.ItemHead);
                    packet.ItemCount++;
                }
                if (UserData.ItemFace != 255)
                {
                    packet.UserItemType.Add((short)ITEM_TYPE.ITEM_COSTUME);
                    packet.UserItemIndex.Add((short)UserData.ItemFace);
                    packet.ItemCount++;
                }
            }
        }
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    /// <summary>
    /// Handles the AI race result. Slot 0 gets the server's Lucci and RP, which also become the
    /// local totals, and the other slots get fixed rewards by rank.
    /// </summary>
    public bool RushGameAIEndResponse(RushPacket packet)
    {
        AIGameEndPacket _packet = (AIGameEndPacket)packet;
        // bInGame is cleared before the result check, so the room leaves race mode even on a
        // failure.
        userData.Instance.mWaitRoomData.bInGame = false;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++");
            Debug.Log("Receiving RushGameEndResponse");
            Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++");

            Debug.Log("Player Count : " + _packet.PlayerCount);
	        
            int nCurRank = KartManager.Instance.goCourse_.GetRank(userData.Instance.mUserDataDict[0].Slot);

			// Slot 0 holds the local player. The reward is the difference from the old local
			// total, computed before KartOptions is updated. A server value of 0 gives a reward of
			// 0.
			userData.Instance.RewardLucci = _packet.Lucci[0] == 0 ? 0 : _packet.Lucci[0] - KartOptions.Instance.Lucci;
			userData.Instance.RewardRP = _packet.RushPoint[0] == 0 ? 0 : _packet.RushPoint[0] - KartOptions.Instance.RushPoint;

			userData.Instance.mUserDataDict[0].Lucci = _packet.Lucci[0];
			userData.Instance.mUserDataDict[0].RushPoint = _packet.RushPoint[0];
            KartOptions.Instance.Lucci = _packet.Lucci[0];
			KartOptions.Instance.RushPoint = _packet.RushPoint[0];

			// Slots from 1 upward get fixed Lucci by their rank: 20 for first, 10 for second, 5
			// for third, and 0 otherwise. RushPoint is always 0. Every slot below MAX_MULTIKART
			// must exist in mUserDataDict.
			for (int i = 1; i < KartManager.MAX_MULTIKART; i++)
			{
				// The rank switched on is the value already stored in each slot's MultiUserData.
				// This reply does not update it.
				switch (userData.Instance.mUserDataDict[i].Rank)
				{
				case 1:
					userData.Instance.mUserDataDict[i].Lucci = 20;
					userData.Instance.mUserDataDict[i].RushPoint = 0;
					break;
				case 2:
					userData.Instance.mUserDataDict[i].Lucci = 10;
					userData.Instance.mUserDataDict[i].RushPoint = 0;
					break;
				case 3:
					userData.Instance.mUserDataDict[i].Lucci = 5;
					userData.Instance.mUserDataDict[i].RushPoint = 0;
					break;
				default:
					userData.Instance.mUserDataDict[i].Lucci = 0;
					userData.Instance.mUserDataDict[i].RushPoint = 0;
					break;
				}
			}
			MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
			dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.GAME_END);
			MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
        }
        else
        {
            // On an error the handler reports true after the error dispatch. On success it falls
            // through and returns false.
            RushServerError(_packet.Response);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Platform friend add. The packet is sent with its default contents, and the reply is passed
    /// on to the native layer.
    /// </summary>
    void RushFriendAddRequest()
    {
        GFriendAddPacket packet = new GFriendAddPacket();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    public bool RushFriendAddResponse(RushPacket packet)
    {
        GFriendAddPacket _packet = (GFriendAddPacket)packet;

        if (_packet.nResponse == (int)RUSH_RESULT.RES_OK)
        {
            string sResult = SysTextManager.Inst.GetText("SUCCESS_FRIEND_ADD");

            // The result text goes to a static method of the native Android class, with true as
            // the success flag.
            AndroidJavaClass pNativeActivity = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
            if (pNativeActivity != null)
            {
                pNativeActivity.CallStatic("NXMPFriendProcessResult", true, sResult);
            }
        }
        else
        {
            // This is the same return pattern: true only for the error path.
            RushServerError(_packet.nResponse);
            return true;
        }

        return false;
    }

    void RushFriendDeleteRequest()
    {
        GFriendDeletePacket packet = new GFriendDeletePacket();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    public bool RushFriendDeleteResponse(RushPacket packet)
    {
        GFriendDeletePacket _packet = (GFriendDeletePacket)packet;

        if (_packet.nResponse == (int)RUSH_RESULT.RES_OK)
        {
            string sResult = SysTextManager.Inst.GetText("SUCCESS_FRIEND_DELETE");

            AndroidJavaClass pNativeActivity = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
            if (pNativeActivity != null)
            {
                pNativeActivity.CallStatic("NXMPFriendProcessResult", true, sResult);
            }
        }
        else
        {
            RushServerError(_packet.nResponse);
            return true;
        }

        return false;
    }

    void RushFriendListRequest()
    {
        GFriendListPacket packet = new GFriendListPacket();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_GAME, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);        
    }

    /// <summary>
    /// The JSON friend list is printed to a string and handed, with the friend count as an int, to
    /// the native class.
    /// </summary>
    public bool RushFriendListResponse(RushPacket packet)
    {
        GFriendListPacket _packet = (GFriendListPacket)packet;

        if (_packet.nResponse == (int)RUSH_RESULT.RES_OK)
        {
            string friendlist = _packet.kpJSONFriendList.print();
            AndroidJavaClass pNativeActivity = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
            if (pNativeActivity != null)
            {
                Debug.Log("_____@ [RushNetworkController_Game.cs] RushFriendListResponse(RushPacket)___( " + _packet.n16FriendNum + " ) " + friendlist);
                pNativeActivity.CallStatic("NXMPFriendListResult", (int)_packet.n16FriendNum, friendlist);
            }
        }
        else
        {
            RushServerError(_packet.nResponse);
            return true;
        }

        return false;
    }

    /// <summary>
    /// bIsLogin is cleared before the login server is asked. Only a later game login or relogin
    /// sets it again.
    /// </summary>
    public void RushLoginInLoginRequest(int bIsMPLogin)
    {
        iOSUtil.bIsLogin = false;
        LLoginPacket packet = new LLoginPacket((byte)bIsMPLogin, KartOptions.Instance.DefaultUserSN, KartOptions.Instance.DefaultUserName);
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_LOGIN, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    private bool RushLoginInLoginResponse(RushPacket packet)
    {
        LLoginPacket _packet = (LLoginPacket)packet;
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            RushNetworkController.instance_.DoneLoginTry();
            RushNetworkController.instance_.StopRetry();
            // The login connection is closed once its result is read. Only the game and relay
            // connections stay open after this.
            RushServer.inst_.LoginClose();
            RushNetworkManager.Inst.RestLoginPackage();
            // The login server's session key is stored before the login connection's state is used
            // for the game server connection.
            RushServerInfo.serverInfo.m_sessionKey[(int)RushServerType.TYPE_LOGIN] = _packet._SessionKey;            
            // nServer is the game server's index into the per-server address tables.
            int nServer = (int)RushServerType.TYPE_GAME;
            // The game server address follows the same VIP override. The port and ticket always
            // come from the packet.
            if (RushServerInfo.m_isTencentVIP)
            {
                RushServerInfo.serverInfo.m_ip[nServer] = RushServerInfo.m_TencentVIP;
            }
            else
            {
                RushServerInfo.serverInfo.m_ip[nServer] = _packet._IP;
            }
            RushServerInfo.serverInfo.m_port[nServer] = _packet._Port;
            // The ticket from the login server is stored for the game login that follows.
            RushServerInfo.serverInfo.m_ticket = _packet._Ticket;
            RushNetworkController.instance_.StopRetry();

            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    /// <summary>
    /// Logs in to the relay with a default packet. A successful reply stops the RLogin indicator.
    /// </summary>
    private void RushLoginInRelayRequest(int nRelayReqType)
    {
        RushUIManager.Instance.StartLoading("RLogin", SERVER_TIMEOUT_INTERVAL);
        RLoginPacket packet = new RLoginPacket();
        RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    private bool RushLoginInRelayResponse(RushPacket packet)
    {
        RLoginPacket _packet = (RLoginPacket)packet;
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            RushNetworkController.instance_.StopRetry();
            RushNetworkManager.Inst.RestLoginPackage();

            // Any other request type only finishes the relay login and sends no room packet.
            switch (RushServerInfo.serverInfo.m_reqType)
            {
                case RushRelayRequstType.RelayReqType_Create:
                    RushCreateRoomInRelayRequest();
                    break;
                case RushRelayRequstType.RelayReqType_CheckIn:
                    RushRoomInRequest(RushServerInfo.serverInfo.m_roomIndex);
                    break;
            }
            RushUIManager.Instance.StopLoading("RLogin");
            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    /// <summary>
    /// Creates the room on the relay after the relay login, sending character, kart and worn items.
    /// Without a relay connection it reports the server unavailable.
    /// </summary>
    void RushCreateRoomInRelayRequest()
    {
        if (RushServer.inst_.IsRelayConn())
        {
            RushUIManager.Instance.StartLoading("RRoomCreate", SERVER_TIMEOUT_INTERVAL);
            RRoomCreatePacket packet = new RRoomCreatePacket();
            packet.CharacterNo = (short)KartOptions.instance_.Character;
            packet.KartNo = (short)KartOptions.instance_.Kart;

            int[] ItemSlot = {KartOptions.Instance.ItemHand, KartOptions.Instance.ItemHead, KartOptions.Instance.ItemKart, KartOptions.Instance.ItemFace};
            for (int i = 0; i < (int)ITEM_TYPE.ITEM_SIZE; ++i)
            {

                // Empty slots (255) are skipped. ListCount counts only the entries added to
                // WearType and Id.
                if (ItemSlot[i] != 255)
                {
                    // The wear type is read with GetXmlDataById here, while the single and mission
                    // packets use GetXmlData.
                    short itemType = Convert.ToInt16(ItemAssetDefinitionManager.Instance.GetXmlDataById("Wear", ItemSlot[i]));
                    packet.WearType.Add((short)itemType);
                    packet.Id.Add((short)ItemSlot[i]);
                    packet.ListCount++;
                }
            }
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
        else
        {
            RushServerNotAvailable();
        }

    }

    bool RushCreateRoomInRelayResponse(RushPacket packet)
    {
        bool bResult = false;
		RRoomCreatePacket _packet = (RRoomCreatePacket)packet;
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            // The room creator is added under the slot the relay returned, with LOCATION.HOST. The
            // table was cleared when the game server approved the room.
            userData.instance_.mUserDataDict.Add(_packet.Slot, new MultiUserData(false, KartOptions.Instance.DefaultUserSN, KartOptions.Instance.DefaultUserName, KartOptions.Instance.Character, KartOptions.Instance.Kart, KartOptions.Instance.ItemHand, KartOptions.Instance.ItemHead, KartOptions.Instance.ItemKart, KartOptions.Instance.ItemFace, 1, KartOptions.Instance.RushPoint, _packet.Slot, (int)LOCATION.HOST, KartOptions.Instance.Lucci));

            // Creating a room puts this client in host mode, while room-in sets client mode.
            RushNetworkManager.Inst.RushServer.Mode = RushSessionMode.HOST;
            RushNetworkManager.Inst.RushServer.Id = KartOptions.Instance.DefaultUserSN;

            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.ROOM_CREATE);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            bResult = true;
        }

        // This runs on both success and failure, so the network-busy state and the loading
        // indicator are always released.
        KartManager.instance_.SetNetworkProc(false);
        RushUIManager.Instance.StopLoading("RRoomCreate");

        return bResult;
    }

    /// <summary>
    /// The track change goes unreliably to the relay. Without a relay connection nothing is sent.
    /// </summary>
    void RushTrackChangeRequest()
    {
        if (RushServer.inst_.IsRelayConn())
        {
            RushUIManager.Instance.StartLoading("TrackChange", SERVER_TIMEOUT_INTERVAL);
            TrackChangePacket packet = new TrackChangePacket((short)userData.instance_.mWaitRoomData.TrackNumber);
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.UNRELIABLE, RushSendDataType.UNINGAME);
        }
    }

    /// <summary>
    /// The track from the reply overwrites the local waiting-room track before the stage is told.
    /// </summary>
    bool RushTrackChangeResponse(RushPacket packet)
    {
        TrackChangePacket _packet = (TrackChangePacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            userData.instance_.mWaitRoomData.TrackNumber = _packet.Track;

            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.TRACK_CHANGE);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            RushUIManager.Instance.StopLoading("TrackChange");
            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    /// <summary>
    /// Sends the waiting room's game mode as a byte, unreliably.
    /// </summary>
    void RushGameModeChangeRequest()
    {
        if (RushServer.inst_.IsRelayConn())
        {
            RushUIManager.Instance.StartLoading("ModeChange", SERVER_TIMEOUT_INTERVAL);
            GameModeChangePacket packet = new GameModeChangePacket((byte)userData.instance_.mWaitRoomData.GameMode);
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.UNRELIABLE, RushSendDataType.UNINGAME);
        }
        else
        {
            RushServerNotAvailable();
        }
    }

    bool RushGameModeChangeResponse(RushPacket packet)
    {
        GameModeChangePacket _packet = (GameModeChangePacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            // The server's game mode replaces the local one.
            userData.instance_.mWaitRoomData.GameMode = _packet.GameMode;

            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.GAME_MODE_CHANGE);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            RushUIManager.Instance.StopLoading("ModeChange");
            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    /// <summary>
    /// Sends the current room number to leave that room.
    /// </summary>
    void RushRoomOutRequest()
    {
        if (RushServer.inst_.IsRelayConn())
        {
            RoomOutPacket packet = new RoomOutPacket(userData.instance_.mWaitRoomData.RoomNumber);
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
        else
        {
            RushServerNotAvailable();
        }
    }

    public bool RushRoomOutResponse(RushPacket packet)
    {
        RoomOutPacket _packet = (RoomOutPacket)packet;
        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            userData.instance_.mUserDataDict.Clear();
            userData.Instance.mWaitRoomData.bInGame = false;
            // Leaving the room closes the relay with false, unlike the error paths, which call
            // RelayClose() with no argument.
            RushServer.inst_.RelayClose(false);

			MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
			dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.ROOM_OUT);
			MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    /// <summary>
    /// Asks the relay to start the race in the current room.
    /// </summary>
    void RushGameStartRequest()
    {
        if (RushServer.inst_.IsRelayConn())
        {
            GameStartPacket packet = new GameStartPacket();
            packet.RoomNumber = userData.instance_.mWaitRoomData.RoomNumber;
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
        else
        {
            RushServerNotAvailable();
        }
    }

    bool RushGameStartResponse(RushPacket packet)
    {
        GameStartPacket _packet = (GameStartPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            userData.Instance.mWaitRoomData.bInGame = true;
            // The room, track and mode from the reply overwrite the waiting-room data. bInGame
            // switches RushRoomOutResponse2 to flagging leavers instead of removing them.
            userData.Instance.mWaitRoomData.RoomNumber = _packet.RoomNumber;
            userData.Instance.mWaitRoomData.TrackNumber = _packet.Track;
            userData.Instance.mWaitRoomData.GameMode = _packet.Mode;
            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.GAME_START);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            return true;
        }
        else
        {
            // A start failure reports the error with bNotDisconn true, so the relay connection
            // stays open.
            RushServerError(_packet.Response, true);
        }

        return false;
    }

    /// <summary>
    /// Joins the room at nIndex in the room list, using that entry's room number and ticket
    /// together with the local character, kart and worn items.
    /// </summary>
    void RushRoomInRequest(int nIndex)
    {
        RushUIManager.Instance.StartLoading("RRoomIn", SERVER_TIMEOUT_INTERVAL);
        // nIndex must be a key in mRoomDataDict. It arrives from the check-in request through
        // m_roomIndex.
        RoomInPacket packet = new RoomInPacket(userData.instance_.mRoomDataDict[nIndex].RoomNumber, userData.instance_.mRoomDataDict[nIndex].RoomTicket, (short)KartOptions.Instance.Character, (short)KartOptions.Instance.Kart);

		packet.ItemType = new List<short>();
		packet.ItemID = new List<short>();

		packet.ItemCount = 0;
        int[] ItemSlot = { KartOptions.Instance.ItemHand, KartOptions.Instance.ItemHead, KartOptions.Instance.ItemKart, KartOptions.Instance.ItemFace };
        for (int i = 0; i < (int)ITEM_TYPE.ITEM_SIZE; i++)
        {
            // The same 255 empty-slot rule applies. ItemCount must match the list lengths.
            if (ItemSlot[i] != 255)
            {
                short itemType = Convert.ToInt16(ItemAssetDefinitionManager.Instance.GetXmlDataById("Wear", ItemSlot[i]));
				packet.ItemType.Add(itemType);
				packet.ItemID.Add((short)ItemSlot[i]);
				packet.ItemCount++;
            }
        }
		RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
    }

    bool RushRoomInResponse(RushPacket packet)
    {
        // The user table is cleared before the result is checked, so a failed room-in also leaves
        // it empty.
        userData.instance_.mUserDataDict.Clear();

        RoomInPacket _packet = (RoomInPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            for (int i = 0; i < _packet.UserCount; i++)
            {
                if (KartOptions.Instance.DefaultUserSN.Equals(_packet.userID[i]))
                {
                    // MyLocation is the position in the packet's user list, not the slot number.
                    // The two can differ.
                    userData.instance_.mWaitRoomData.MyLocation = i;
                }
				// 255 marks an empty equipment slot. It is passed through unchanged when the user
				// has no item of that type.
				int hand = 255;
				int cos = 255;
				int skin = 255;
				int back = 255;
				for (short j = 0; j < _packet.UserItemCnt[i]; ++j)
				{
					// Only the last decimal digit of the item type picks the slot, so 13 and 23
					// both count as the type whose value is 3. Types with no matching case are
					// ignored, and the slot stays 255.
					switch (_packet.UserItemType[i][j] % 10)
					{
						// hand takes the ITEM_SKIN index, skin the ITEM_WING index, back the
						// ITEM_BACK index and cos the ITEM_COSTUME index. They are passed in the
						// positions where the host entry puts hand, head, kart and face.
						case (short)ITEM_TYPE.ITEM_SKIN: hand = _packet.UserItemIndex[i][j]; break;
						case (short)ITEM_TYPE.ITEM_COSTUME: cos = _packet.UserItemIndex[i][j]; break;
						case (short)ITEM_TYPE.ITEM_WING: skin = _packet.UserItemIndex[i][j]; break;
						case (short)ITEM_TYPE.ITEM_BACK: back = _packet.UserItemIndex[i][j]; break;
					}
				}
				int moderator;
				// The user whose id equals ModeratorsID gets moderator 1, and everyone else gets
				// 0.
				if (_packet.ModeratorsID.CompareTo(_packet.userID[i]) == 0)
				{
                    moderator = 1;
				}
				else
				{
                    moderator = 0;
				}
				// Users are keyed by their server slot. A duplicate slot in one packet would make
				// Dictionary.Add throw.
				userData.instance_.mUserDataDict.Add(_packet.Slot[i], new MultiUserData(false, _packet.userID[i], _packet.Name[i], _packet.Character[i], _packet.Kart[i], hand, skin, back, cos, (int)_packet.Ready[i], _packet.RushPoint[i], _packet.Slot[i], moderator, _packet.Lucci[i]));
            }

            userData.Instance.mWaitRoomData.TrackNumber = _packet.Track;
            userData.Instance.mWaitRoomData.GameMode = _packet.GameMode;

            // Joining puts this client in client mode, with its own serial number as the session
            // id.
            RushNetworkManager.Inst.RushServer.Mode = RushSessionMode.CLIENT;
            RushNetworkManager.Inst.RushServer.Id = KartOptions.Instance.DefaultUserSN;

            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.ROOM_IN);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            RushUIManager.Instance.StopLoading("RRoomIn");
            return true;
        }
        else
        {            
            // A failed join stops every indicator and clears the busy state, but does not close
            // the relay or dispatch an error code.
            RushUIManager.Instance.AllStopLoading();
            KartManager.Instance.SetNetworkProc(false);
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("MAIN_ERROR_MULTI_ROOM"));
        }

        return false;
    }

    /// <summary>
    /// Adds one user who joined after this client, with equipment decoded the same way as in
    /// room-in.
    /// </summary>
    bool RushRoomInResponse2(RushPacket packet)
    {
        Debug.Log("<<RUSH_SERVER>> RoomInResponse2Packet");
        RoomInResponse2Packet _packet = (RoomInResponse2Packet)packet;

		int hand = 255;
		int cos = 255;
		int skin = 255;
		int back = 255;
        // A null type array leaves all four slots at 255.
        if (_packet.UserItemType != null)
        {
            for (int i = 0; i < _packet.UserItemType.Length; ++i)
            {
                if (_packet.UserItemType[i] != -1 && _packet.UserItemIndex[i] != -1)
                {
                    // Same last-digit rule as in room-in. Entries with -1 in either the type or
                    // the index are skipped.
                    switch (_packet.UserItemType[i] % 10)
                    {
                        case (short)ITEM_TYPE.ITEM_SKIN: hand = _packet.UserItemIndex[i]; break;
                        case (short)ITEM_TYPE.ITEM_COSTUME: cos = _packet.UserItemIndex[i]; break;
                        case (short)ITEM_TYPE.ITEM_WING: skin = _packet.UserItemIndex[i]; break;
                        case (short)ITEM_TYPE.ITEM_BACK: back = _packet.UserItemIndex[i]; break;
                    }
                }
            }
        }

        // A user joining later is added by slot with LOCATION.NOT_IN_ROOM. An already occupied
        // slot makes Add throw.
        userData.instance_.mUserDataDict.Add((int)_packet.Slot, new MultiUserData(false, _packet.userID, _packet.Name, (int)_packet.Character, (int)_packet.Kart, hand, skin, back, cos, (int)_packet.Ready, _packet.RushPoint, (int)_packet.Slot, (int)LOCATION.NOT_IN_ROOM, _packet.Lucci));

        MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.ROOM_IN2);
        MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);

        return true;
    }

    /// <summary>
    /// Handles another user leaving. It finds the old moderator slot, flags or removes the leaver
    /// and marks the new moderator. When this client is the new moderator, it switches to host
    /// mode.
    /// </summary>
    public bool RushRoomOutResponse2(RushPacket packet)
    {
        Debug.Log("<<RUSH_SERVER>> RoomOutResponse2Packet");
        RoomOutResponse2Packet _packet = (RoomOutResponse2Packet)packet;
        int OldModeratorLocation = -1;
        int NewModeratorLocation = -1;
        bool bIAmModerator = false;

        // The packet's moderator id is compared with the local serial number to learn whether this
        // client is the new host.
        if (_packet.ModeratorsUserID.CompareTo(KartOptions.Instance.DefaultUserSN) == 0)
        {
            bIAmModerator = true;
        }

        for (int i = 0; i < (int)KartManager.PLAYER_MAX_KART; i++)
        {
            if (userData.Instance.mUserDataDict.ContainsKey(i))
            {
                // old 방장을 순회하다 찾는다.
                if (userData.Instance.mUserDataDict[i].Moderators == (int)MODERATOR.MODERATOR_TRUE)
                {
                    // The last slot with MODERATOR_TRUE is taken as the old moderator. Each slot's
                    // flag is read before this pass changes it.
                    OldModeratorLocation = i;
                }

                // UserID 로 찾아 제거한다. (Client, Host)
                if (_packet.OutUserID.CompareTo(userData.instance_.mUserDataDict[i].UserID) == 0)
                {
                    // During a race the leaving user is only flagged as disconnected. The slot
                    // stays so results and ranks still cover that user. Outside a race the slot is
                    // removed.
                    if (userData.Instance.mWaitRoomData.bInGame)
                    {
                        userData.Instance.mUserDataDict[i].IsDisconnect = true;
                    }
                    else
                    {
                        Debug.Log("Outed Slot No. : " + i);
                        userData.instance_.mUserDataDict.Remove(i);
                    }
                    
                }
                // new 방장을 찾는다. .
                else if (_packet.ModeratorsUserID.CompareTo(userData.Instance.mUserDataDict[i].UserID) == 0)
                {
                    userData.instance_.mUserDataDict[i].Moderators = (int)MODERATOR.MODERATOR_TRUE;
                    NewModeratorLocation = i;
                }
            }
        }

        // 방장 변경!!!
        if (OldModeratorLocation != NewModeratorLocation && bIAmModerator == true)
        {
            // 클라이언트 모드 변경
            RushNetworkManager.Inst.RushServer.Mode = RushSessionMode.HOST;
            
            // During a race no stage message is sent for either outcome.
            if(!userData.Instance.mWaitRoomData.bInGame)
            {   
                MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
                dispatchMessage.Initialize(1, (int)RUSH_CODE.NEW_HOST);
                MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            }
        }
        else
        {
            if(!userData.Instance.mWaitRoomData.bInGame)
            {
                MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
                dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.ROOM_OUT2);
                MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            }
        }
        return true;
    }   

    /// <summary>
    /// Sends a ready toggle to the relay. The packet has no fields set here.
    /// </summary>
    void RushReadyChangeRequest()
    {
        if (RushServer.Inst.IsRelayConn())
        {
            Debug.LogError("RushReadyChangeRequest begin");
            ReadyChangePacket packet = new ReadyChangePacket();
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
            Debug.LogError("RushReadyChangeRequest end");
        }
        else
        {
            Debug.LogError("RushServerNotAvailable begin");
            RushServerNotAvailable();
            Debug.LogError("RushServerNotAvailable end");
        }
    }

    bool RushReadyChangeResponse(RushPacket packet)
    {
        ReadyChangePacket _packet = (ReadyChangePacket)packet;
        Debug.LogError("RushReadyChangeResponse begin");

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            // The id check is the same for every entry, so a packet without an id leaves all ready
            // values unchanged.
            foreach (var item in userData.instance_.mUserDataDict)
            {
                // Packets without a user id change no ready state but still dispatch READY_CHANGE.
                if ((_packet.userID != null) && (_packet.IdLength > 0))
                {
                    // User ids are compared without regard to case, and every matching entry gets
                    // the new ready state.
                    if (String.Compare(item.Value.UserID, _packet.userID, true) == 0)
                    {
                        item.Value.Ready = _packet.Ready;
                    }
                }
            }
            Debug.LogError("RushReadyChangeResponse begin");

            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.READY_CHANGE);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            return true;
        }
        else
        {
            RushServerError(_packet.Response);
        }

        return false;
    }

    /// <summary>
    /// Sends the room number and the selected emoticon to the relay.
    /// </summary>
    void RushHostWarningRequest()
    {
        if (RushServer.Inst.IsRelayConn())
        {
            RushHostWarningPacket packet = new RushHostWarningPacket(userData.instance_.mWaitRoomData.RoomNumber, KartManager.Instance.selEmoticon);
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
        }
        else
        {
            RushServerNotAvailable();
        }
    }

    /// <summary>
    /// Success resets the emoticon data and fills it from the packet before reporting HOSTWARNING.
    /// A failure returns false with no dispatch.
    /// </summary>
    bool RushHostWarningResponse(RushPacket packet)
    {
        RushHostWarningPacket _packet = (RushHostWarningPacket)packet;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            emoData.Instance.ResetData();
            emoData.Instance.UserId = _packet.UserId;
            emoData.Instance.WarningCnt = _packet.WarnCnt;
            emoData.Instance.EmoType = _packet.EmoType;
            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.HOSTWARNING);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sends every room user's result to the relay and starts the timeout guard.
    /// </summary>
    void RushGameEndRequest()
    {
		Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++");
		Debug.Log("Sending RushGameEndRequest");
		Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++");

        if (RushServer.Inst.IsRelayConn())
        {
            GameEndPacket packet = new GameEndPacket();
            packet.RoomNumber = userData.instance_.mWaitRoomData.RoomNumber;
            packet.UserCount = (short)userData.instance_.mUserDataDict.Count;
            packet.UserID = new List<string>();
            packet.Rank = new List<byte>();
            packet.Character = new List<short>();
            packet.Kart = new List<short>();
            packet.Record = new List<int>();

            packet.UserItemType = new List<short>();
            packet.UserItemIndex = new List<short>();

            foreach (var item in userData.Instance.mUserDataDict)
            {
                int nID = item.Key;
                MultiUserData UserData = item.Value;

                packet.UserID.Add(UserData.UserID);
                int nCurRank = KartManager.Instance.goCourse_.GetRank(UserData.Slot);
                if (nCurRank == -1)
                {
                    packet.Rank.Add((byte)UserData.Rank);   // 게임 중 끊김...
                }
                else
                {
                    packet.Rank.Add((byte)(nCurRank + 1));
                }
                packet.Character.Add((short)UserData.Character);
                packet.Kart.Add((short)UserData.Kart);

                float _fPlayTime = KartManager.Instance.result_.GetRaceTime(UserData.Slot);
                if (_fPlayTime <= 0)
                {
                    packet.Record.Add(Convert.ToInt32(0));
                }
                else
                {
                    // Hundredths of a second, as the result popup reads the time back (83.5 s gives 8350).
                    // This differs from the packed single-race record format.
                    packet.Record.Add(Convert.ToInt32(_fPlayTime * 100));
                }

                // Items are sent only for dictionary key 0 in MULTI_SINGLE games, and ItemCount is
                // reset inside this branch.
                if ((KartManager.Instance.parameter_.gameType_ == GameType.MULTI_SINGLE) && (nID == 0))
                {
					packet.ItemCount = 0;
					if (UserData.ItemHand != 255)
					{
                        packet.UserItemType.Add((short)ITEM_TYPE.ITEM_SKIN);
						packet.UserItemIndex.Add((short)UserData.ItemHand);
						packet.ItemCount++;
					}
					if (UserData.ItemKart != 255)
					{
                        packet.UserItemType.Add((short)ITEM_TYPE.ITEM_BACK);
						packet.UserItemIndex.Add((short)UserData.ItemKart);
						packet.ItemCount++;
					}
					if (UserData.ItemHead != 255)
					{
                        packet.UserItemType.Add((short)ITEM_TYPE.ITEM_WING);
						packet.UserItemIndex.Add((short)UserData.ItemHead);
						packet.ItemCount++;
					}
					if (UserData.ItemFace != 255)
					{
                        packet.UserItemType.Add((short)ITEM_TYPE.ITEM_COSTUME);
						packet.UserItemIndex.Add((short)UserData.ItemFace);
						packet.ItemCount++;
					}
				}
            }

            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
            // RushGameEndResponse sets IsBackToMenu, which cancels the network error popup started
            // here.
            StartCoroutine(WaitAndBackToMainMenu(SERVER_TIMEOUT_INTERVAL));
        }
        else
        {
            RushServerNotAvailable();
        }
    }

    public bool RushGameEndResponse(RushPacket packet)
    {
        // Set before the result check, so the timeout popup is cancelled even when the server
        // reports an error.
        MENUScript.IsBackToMenu = true;
        GameEndPacket _packet = (GameEndPacket)packet;
        // bInGame is cleared before the result check, as in the AI end handler.
        userData.Instance.mWaitRoomData.bInGame = false;

        if (_packet.Response == (int)RUSH_RESULT.RES_OK)
        {
            Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++");
            Debug.Log("Receiving RushGameEndResponse");
            Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++");

            Debug.Log("Player Count : " + _packet.PlayerCount);

            KartOptions.Instance.MultiWin = _packet.Win;
            KartOptions.Instance.MultiLose = _packet.Lose;

            // Each packet entry is matched by user id against the dictionary, and the inner loop
            // stops at the first match.
            for (int i = 0; i < _packet.PlayerCount; i++)
            {
                foreach (var item in userData.Instance.mUserDataDict)
                {
                    int nID = item.Key;
                    MultiUserData UserData = item.Value;

                    if (_packet.PlayerID[i] == UserData.UserID)
                    {
                        UserData.Lucci = _packet.Lucci[i];
                        UserData.RushPoint = _packet.RushPoint[i];
                        UserData.Rank = _packet.Rank[i];
                        UserData.RaceTime = _packet.Record[i];
                        // Connected 0 marks the user disconnected. A non-zero value leaves the
                        // existing flag unchanged.
                        if (_packet.Connected[i] == 0)
                        {
							UserData.IsDisconnect = true;
						}
                        Debug.Log("Reward Lucci" + UserData.Rank + " RP " + UserData.RushPoint + " Lucci" + UserData.Lucci + " RaceTime " + UserData.RaceTime + "Rank " + UserData.Rank);

                        if (_packet.PlayerID[i] == KartOptions.Instance.DefaultUserSN)
                        {
                            // This must run before the two assignments below, because the delta
                            // reads the previous local Lucci and RushPoint. For example, a server
                            // value of 800 with a local value of 650 gives 150.
                            userData.Instance.RewardLucci = _packet.Lucci[i] == 0 ? 0 : _packet.Lucci[i] - KartOptions.Instance.Lucci;
                            userData.Instance.RewardRP = _packet.RushPoint[i] == 0 ? 0 : _packet.RushPoint[i] - KartOptions.Instance.RushPoint;
                            KartOptions.Instance.Lucci = _packet.Lucci[i];
                            KartOptions.Instance.RushPoint = _packet.RushPoint[i];

                            Debug.Log("Reward Lucci" + userData.Instance.RewardLucci + " Reward RP " + userData.Instance.RewardRP);
                        }
                        break;
                    }
                    // This log line runs only for entries checked before the match, since a match
                    // breaks out of the loop first.
                    Debug.Log("mUserDataDict[" + nID + "]" + UserData.Slot + " UserID: " + UserData.UserID + " Name: " + UserData.Name + " Rank " + UserData.Rank + " RP: " + UserData.RushPoint + " Lucci: " + UserData.Lucci + "Record : " + UserData.RaceTime + "] IsAI: " + UserData.IsAIPlayer + "] IsDisconnect: " + UserData.IsDisconnect);
                }
            }

            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            dispatchMessage.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.GAME_END);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
        }
        else
        {
            RushServerError(_packet.Response);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sent unreliably to the relay with the check interval and last tick, only while the relay is
    /// connected.
    /// </summary>
    void RushRHeartBeatRequest()
    {
        if (RushServer.inst_.IsRelayConn())
        {
            RushRHeartBeatPacket packet = new RushRHeartBeatPacket();
            packet.nHeartTime = KartOptions.Instance.CheckHeartTime;
            packet.TimeTick = KartOptions.instance_.TimeTick;
            RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, packet, RushSendDataMode.UNRELIABLE, RushSendDataType.UNINGAME);
        }
    }

    bool RushRHeartBeatResponse(RushPacket packet)
    {
        RushRHeartBeatPacket _packet = (RushRHeartBeatPacket)packet;
        KartOptions.instance_.TimeTick = _packet.TimeTick;
        // The relay heartbeat works the same way and stops once the relay is no longer connected.
        RushRHeartBeatRequest();

        return true;
    }
}
