/*
 * Handles a main menu tile press and, for the gift box and garage tiles, runs a receipt and
 * owned-item check before the chosen menu opens. touchArea first requires a live game connection
 * and session, then either acts at once or sets check_type to CHECK_START. Update then moves
 * check_type through CHECK_FILE, CHECK_ITEM and CHECK_END, waiting on ReceiptManager flags that
 * are changed elsewhere. It finally opens the menu stored in touchCount. Update also rebuilds the
 * speed champion ranking whenever the ranking packet asks for a refresh.
 */
using UnityEngine;

public class list_main_menu : MonoBehaviour {
	private IUIListObject newItem;

	private int menuID = -1;
	private string language;

	/// <summary>
	/// Menu id of this tile; touchArea compares it with COMPS values and passes it to
	/// MENUScript.SetCurrentMenu.
	/// </summary>
	public int touchCount = 0;

	/// <summary>
	/// Current stage of the check that Update runs; CHECK_NONE means idle.
	/// </summary>
	private CHECK_RECEIPT check_type = CHECK_RECEIPT.CHECK_NONE;//영수증 정보

	// Use this for initialization
	void Start () {
	}

	void Update()
	{
		// At most one stage runs per frame, and stages that wait on server replies simply do
		// nothing until the ReceiptManager flags change.
		switch(check_type)
		{
			case CHECK_RECEIPT.CHECK_START:
			{
				//영수증 리스트 정보를 가지고 온다.
				ReceiptManager.Instance.LoadRegistry();

				//인덱스 초기화 한다.
				ReceiptManager.Instance.ResetIndex();				
				
				//등록된 영수증 개수를 가져왔다.
				ReceiptManager.Instance.nCheckCount = ReceiptManager.Instance.nCheckIndex;

				//영수증 검증 프로세스 시작한다.
				check_type = CHECK_RECEIPT.CHECK_FILE;				
			}
			break;
			
			case CHECK_RECEIPT.CHECK_FILE:
			{				
				//카운트가 0보다 크면 다음으로 넘어 간다.
				if(ReceiptManager.Instance.bIsNotReceiptProcessing == true)
				{
					// The counter drops by one per request sent, and the stage moves on to the
					// garage check once it falls below zero.
					if(ReceiptManager.Instance.nCheckCount >= 0)
					{
						//다운받을 영수증이 남아 있음.
						ReceiptManager.Instance.nCheckCount--;
					
						// Clearing this flag blocks further requests until it becomes true again,
						// so verification requests go out one at a time.
						ReceiptManager.Instance.bIsNotReceiptProcessing = false;
						MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
						msg.Initialize(0, (int)RushPacketInfo.COMMAND.REQ_RECIPT_VERIFY);
						MonoBehaviourExCenter.Instance.SendMessage(0, 1024, msg);
					}
					else
					{
						//영수증 검증 프로세스 종료.
						check_type = CHECK_RECEIPT.CHECK_ITEM;
					}
				}
			}
			break;

			case CHECK_RECEIPT.CHECK_ITEM:
			{
				//보유 카트 리스트 검증을 시작한다.
				if(ReceiptManager.Instance.GarageItemCheck == default(ReceiptManager.ItemCheckStep))
				{
					//카트 검증 프로세스 중입니다.
					ReceiptManager.Instance.GarageItemCheck = ReceiptManager.ItemCheckStep.ITEM_CHECK_STEP_START;

					//영수증 리스트 검증이 끝나고, 어떠한 항목을 택하느냐에 따라 다르다.
					if(touchCount == (int)COMPS.SELECT_MENU_CHARACTER ||
						touchCount == (int)COMPS.SELECT_MENU_ITEM ||
						touchCount == (int)COMPS.SELECT_MENU_KART)
					{
						//보유 아이템 검증을 시작한다.
						MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
						// Marking the step started before sending keeps this request from going
						// out again on later frames while the reply is pending.
						msg.Initialize(0, (int)RushPacketInfo.COMMAND.VERIFY_GARAGE_ITEM);
						MonoBehaviourExCenter.Instance.SendMessage(0, 1024, msg);
					}
					else
					{
						//카트 검증 프로세스 종료.
						check_type = CHECK_RECEIPT.CHECK_END;
					}
				}
				else if(ReceiptManager.Instance.GarageItemCheck == ReceiptManager.ItemCheckStep.ITEM_CHECK_STEP_END)
				{
					//카트 검증 프로세스 종료.
					check_type = CHECK_RECEIPT.CHECK_END;
				}			
			}
			break;
			
			case CHECK_RECEIPT.CHECK_END:
			{
				// Returns both the garage step and this component's stage to idle, then opens the
				// menu stored in touchCount and hides the friend list.
				ReceiptManager.Instance.GarageItemCheck = ReceiptManager.ItemCheckStep.ITEM_CHECK_STEP_NONE;
				check_type = CHECK_RECEIPT.CHECK_NONE;			

				MENUScript.SetCurrentMenu(touchCount);

				KartOptions.Instance.friendList.SetActive(false);
			}
			break;
		}
		
		// Runs every frame whatever the stage: a pending refresh flag is consumed, and the ranking
		// is removed and built again.
		if(RushPacketFactory.Inst.getSpeedChampionRankingPacket.needRefreshRank) {
			RushPacketFactory.Inst.getSpeedChampionRankingPacket.needRefreshRank = false;
			MENUScript.removeSpeedChampionRanking();
			MENUScript.initSpeedChampionRanking();
		}
	}

	void touchArea() {
		
		Debug.Log(touchCount);
		
		// A game connection and a game session are both needed; otherwise an error popup offers
		// reconnect, and the login and game state are reset.
		if(RushServer.Inst.IsGameConn() == true &&
		   RushServerInfo.serverInfo.IsGetSession(RushServerType.TYPE_GAME) == true)
		{
			switch(touchCount)
			{
			case (int)COMPS.SELECT_MENU_MULTIPLAY:
				if(KartManager.Instance.GetNetworkProc() == false)
				{
					MENUScript.Instance.InvokeRoomList();
				}
				break;

			case (int)COMPS.SELECT_MENU_CHALLENGE:
				KartOptions.Instance.needselect = true;

				// Fewer than five friends also triggers the recommended-friend request; both paths
				// clear the recommendation list and open the challenge menu.
				if(userData.Instance.getFriendCount(0) < 5)
				{
					KartOptions.Instance.launchchallenge = true;
					RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs.Clear();
					MENUScript.SetCurrentMenu(touchCount);
					MENUScript.Instance.InvokeChallengeRecommendFriend();
				}
				else
				{
					KartOptions.Instance.launchchallenge = true;
					RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs.Clear();
					MENUScript.SetCurrentMenu(touchCount);
				}
				break;

			case (int)COMPS.SELECT_MENU_SPEEDCHAMPIONSHIP:
				MENUScript.initSpeedChampionRanking();
				break;
				
			case (int)COMPS.SELECT_MENU_GIFTBOXSILVER:
			case (int)COMPS.SELECT_MENU_GIFTBOXGOLD:
			case (int)COMPS.SELECT_MENU_GIFTBOXDIA:
				
				iOSUtil.SetStoreKey();
				
				// Without product info the check is not started. A popup is shown and product info
				// is requested, so the tile has to be pressed again.
				if(shopManager.bIsGetProductInfo == true)
				{
					if(KartManager.Instance.bIsHackUser == false)
					{
						KartOptions.Instance.CheckHeartTime = 180;
						check_type = CHECK_RECEIPT.CHECK_START;
					}
					else
					{//Hack user.
						// Users flagged by bIsHackUser skip the check, and only the menu scene
						// status is changed.
						MenuScene.currentStatus = MenuScene.MENUSCENE_STATUS.MENU_NORMAL_UPDATE;
					}				
				}
				else
				{
					check_type = CHECK_RECEIPT.CHECK_NONE;

					popupManager.Instance.ShowMessageBox(popupManager.MessageType.CONFIRM, SysTextManager.Inst.GetText("SHOP_REFRESH_POPUP"));
					shopManager.Instance.RequestProductInfo();
				}
				break;

			case (int)COMPS.SELECT_MENU_ITEM:
			case (int)COMPS.SELECT_MENU_KART:
			case (int)COMPS.SELECT_MENU_CHARACTER:
				//영수증 리스트 정보를 가지고 온다.
				check_type = CHECK_RECEIPT.CHECK_START;
				break;
				
			default:
				MENUScript.SetCurrentMenu(touchCount);
				break;
			}
			
			// When a check has started, CHECK_END hides the friend list later; the speed
			// championship tile leaves it shown.
			if(check_type != CHECK_RECEIPT.CHECK_START && touchCount != (int)COMPS.SELECT_MENU_SPEEDCHAMPIONSHIP)
			{
				KartOptions.Instance.friendList.SetActive(false);
			}
		} else {
			popupManager.Instance.ShowMessageBox(popupManager.MessageType.SINGLE, string.Empty, SysTextManager.Inst.GetText("COMMON_ERROR_NETWORK"), "TryReconnect");			
			RushServerInfo.serverInfo.ResetLogin();
			RushServerInfo.serverInfo.ResetGame();
		}
	}

	void RefreshList()
	{		

	}
}
