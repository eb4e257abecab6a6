/*
 * Drives a multiplayer room-list panel. Start finds the SpriteText, AutoSprite, UIButton and
 * UIRadioBtn children of the parent object by name, applies fonts and localized labels, and then
 * calls RefreshList. RefreshList fills the track title, host name, win/lose record, guest names
 * and glove images from the room selected in MENUScript's list, looked up in userData's room
 * dictionary. The join and create buttons store the chosen action in verifyByte and send a
 * challenge-check request through the message center; gameStart later reads the reply from
 * RushPacketFactory's verify packet and enters or creates a room. The All/Friend radio buttons
 * save the choice in the RoomList player pref and request a room list for it.
 */
using System;
using UnityEngine;


public class comp_explain_multi : MonoBehaviour
{
	private GameObject go;
	/// <summary>
	/// Child component lists gathered once in Start, including inactive children; every later
	/// lookup matches on the GameObject name.
	/// </summary>
	private Component[] spriteArray;
	private Component[] spriteTextArray;
	private Component[] btnArray;
	
	/// <summary>
	/// Set only at the end of Start; RefreshList returns early until then, so it does not touch
	/// fields Start has not yet filled.
	/// </summary>
	private bool bIsInitialized = false;
	SpriteText trackTitle = null;					
	SpriteText userCnt_text = null;
	SpriteText joinBtn_text = null;
	SpriteText makeBtn_text = null;
	SpriteText allBtn_text = null;
	SpriteText friendBtn_text = null;
	
	SpriteText user = null;
	SpriteText host = null;
	

	AutoSprite user_glove = null;
	AutoSprite my_glove = null; 
	SpriteText record = null;
	
	// rival record
	SpriteText multiWin = null;
	SpriteText multiLose = null;
	
	/// <summary>
	/// Last texture loaded by RefreshList; reassigned on each load.
	/// </summary>
	Texture2D texture = null;

	string language;

	private UIButton Btn;
	/// <summary>
	/// Values stored in verifyByte so gameStart knows which button started the challenge check. A
	/// byte field starts at 0, so an unset verifyByte reads as CREATE_ROOM.
	/// </summary>
	private const byte JOININ = 1;
	private const byte CREATE_ROOM = 0;
	
	private byte verifyByte;
	private UIRadioBtn AllRoomList;
	private UIRadioBtn FriendRoomList;
	
	/// <summary>
	/// One slot per other racer, filled from the guest1..guest5 labels in Start; index k holds
	/// label guest(k+1).
	/// </summary>
	SpriteText[] guestName = new SpriteText[KartManager.MAX_MULTIKART - 1];

    private void OnDestroy()
    {
        // Frees assets that nothing references any more, such as the glove textures RefreshList
        // loads with Resources.Load, once this panel is destroyed.
        Resources.UnloadUnusedAssets(); 
    }
	
    public void Start()
    {
		// Resets waiting-room state and clears the network-busy flag, so the GetNetworkProc checks
		// in the handlers below let the first request through.
		RushNetworkManager.Inst.WaitRoomInit();
		KartManager.Instance.SetNetworkProc (false);
		
		language = MENUScript.LANGUAGE;


		// The labels and buttons are searched from the parent, so siblings of this object are
		// found as well.
		go = transform.parent.gameObject;
        spriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);
        spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
        btnArray = go.GetComponentsInChildren(typeof(UIButton), true);

		// Each matched label gets a new font, and the reference returned by changeFont replaces
		// the stored one. A name with no match leaves its field null, and the Text assignments
		// below need joinBtn_text, makeBtn_text, host, allBtn_text, friendBtn_text, record, user
		// and userCnt_text to have been found.
		for (int i = 0; i < spriteTextArray.Length; i++)
		{
			if (spriteTextArray[i].name == "roomlist_trackTitle")
			{
				trackTitle = (SpriteText)spriteTextArray[i];									
				
				trackTitle = fontManager.changeFont(trackTitle, language, "shadow");		
			}
			else if (spriteTextArray[i].name == "enter_btn_text")
			{
				joinBtn_text = (SpriteText)spriteTextArray[i];
				joinBtn_text = fontManager.changeFont(joinBtn_text, language, "shadow");						
			}
			else if (spriteTextArray[i].name == "make_btn_text")
			{
				makeBtn_text = (SpriteText)spriteTextArray[i];
				makeBtn_text = fontManager.changeFont(makeBtn_text, language, "shadow");								
			}		
			else if (spriteTextArray[i].name == "userCnt_text")
			{
				userCnt_text = (SpriteText)spriteTextArray[i];									
				userCnt_text = fontManager.changeFont(userCnt_text, language, "normal");
				
			}
			else if (spriteTextArray[i].name == "user_text")
			{
				user = (SpriteText)spriteTextArray[i];									
				user = fontManager.changeFont(user, language, "normal");
				
			}
			else if (spriteTextArray[i].name == "id_text")
			{
				host = (SpriteText)spriteTextArray[i];									
				host = fontManager.changeFont(host, language, "normal");
			}
			else if (spriteTextArray[i].name == "guest1")
			{
				guestName[0] = (SpriteText)spriteTextArray[i];									
				guestName[0] = fontManager.changeFont(guestName[0], language, "normal");
				// Guest slots start blank; RefreshList refills them from room data.
				guestName[0].Text = string.Empty;
			}
			else if (spriteTextArray[i].name == "guest2")
			{
				guestName[1] = (SpriteText)spriteTextArray[i];									
				guestName[1] = fontManager.changeFont(guestName[1], language, "normal");
				guestName[1].Text = string.Empty;
			}
			else if (spriteTextArray[i].name == "guest3")
			{
				guestName[2] = (SpriteText)spriteTextArray[i];									
				guestName[2] = fontManager.changeFont(guestName[2], language, "normal");
				guestName[2].Text = string.Empty;
			}
			else if (spriteTextArray[i].name == "guest4")
			{
				guestName[3] = (SpriteText)spriteTextArray[i];									
				guestName[3] = fontManager.changeFont(guestName[3], language, "normal");
				guestName[3].Text = string.Empty;
			}
			else if (spriteTextArray[i].name == "guest5")
			{
				guestName[4] = (SpriteText)spriteTextArray[i];									
				guestName[4] = fontManager.changeFont(guestName[4], language, "normal");
				guestName[4].Text = string.Empty;
			}
			else if (spriteTextArray[i].name == "all_btn_text")
			{
				allBtn_text = (SpriteText)spriteTextArray[i];									
				allBtn_text = fontManager.changeFont(allBtn_text, language, "normal");
			}
			else if (spriteTextArray[i].name == "friend_btn_text")
			{
				friendBtn_text = (SpriteText)spriteTextArray[i];									
				friendBtn_text = fontManager.changeFont(friendBtn_text, language, "normal");
			}
			else if (spriteTextArray[i].name == "record_text")
			{
				record = (SpriteText)spriteTextArray[i];
				record = fontManager.changeFont(record, language, "normal");	
			}
			else if (spriteTextArray[i].name == "win_text") {
				multiWin = (SpriteText)spriteTextArray[i];
				multiWin = fontManager.changeFont(multiWin, language, "normal");	
			}
			else if (spriteTextArray[i].name == "lose_text") {
				multiLose = (SpriteText)spriteTextArray[i];
				multiLose = fontManager.changeFont(multiLose, language, "normal");	
			}

		}

		for (int i = 0; i < spriteArray.Length; i++)
		{
			if (spriteArray[i].name == "user_glove_img")
			{
				user_glove = (AutoSprite)spriteArray[i];
			}
			else if (spriteArray[i].name == "my_glove_img")
			{
				my_glove = (AutoSprite)spriteArray[i];
			}
		}
			
	
		// Captions come from MenuTextManager keys; the record label stays empty.
		joinBtn_text.Text = MenuTextManager.Inst.GetText("MAIN_MULTI_JOIN");		
		makeBtn_text.Text = MenuTextManager.Inst.GetText("MAIN_MULTI_MAKE_ROOM");
		host.Text = MenuTextManager.Inst.GetText("MAIN_MULTI_ID");
		allBtn_text.Text = MenuTextManager.Inst.GetText("MAIN_ALL_ROOM");
		friendBtn_text.Text = MenuTextManager.Inst.GetText("MAIN_FRIEND_ROOM");

		record.Text = string.Empty; 


		// Each matched button gets this script as its invocation target. The private handlers
		// enter_btn, make_btn and refresh_btn have no callers in this class, so they are reached
		// through that hookup.
		for (int i = 0; i < btnArray.Length; i++)
		{
			if (btnArray[i].name == "enter_btn")
			{	
				
				Btn = (UIButton)btnArray[i];
				Btn.scriptWithMethodToInvoke = this;

				
				
			}
			else if (btnArray[i].name == "make_btn")
			{	
				
				Btn = (UIButton)btnArray[i];
				Btn.scriptWithMethodToInvoke = this;

				
				
			}
			else if (btnArray[i].name == "refresh_btn")
			{	
				
				Btn = (UIButton)btnArray[i];
				Btn.scriptWithMethodToInvoke = this;

				
				
			}
			
		}

		for (int i = 0; i < KartManager.PLAYER_MAX_KART; i++)
		{
			user.Text = string.Empty; 
			// Placeholder count in the form 0/MAX_MULTIKART, without parentheses; RefreshList
			// later writes (count/MAX_MULTIKART).
			userCnt_text.Text = string.Format("0/{0}", KartManager.MAX_MULTIKART); 

		}

		// RoomList pref: 0 selects the all-rooms list and 1 the friends list; any other value
		// leaves both radio buttons off.
		int roomList = PlayerPrefs.GetInt( "RoomList", 0) ;

		Component[] AllSlider = go.GetComponentsInChildren(typeof(UIRadioBtn), true);
		for (int i = 0; i < AllSlider.Length; i++)
		{
			if (AllSlider[i].name == "slider_all")
			{	
				AllRoomList = (UIRadioBtn)AllSlider[i];
				AllRoomList.SetState( 0);
				if(roomList == 0)
				{												
					AllRoomList.defaultValue = true;
					AllRoomList.Value = true;					
				}
				else
				{	
					AllRoomList.defaultValue = false;
					AllRoomList.Value = false;
				}
					
				AllRoomList.disableHoverEffect = false;
				AllRoomList.controlIsEnabled = true;
				AllRoomList.scriptWithMethodToInvoke = this;

						
			}				
			else if (AllSlider[i].name == "slider_friend")
			{														
				FriendRoomList = (UIRadioBtn)AllSlider[i];
				FriendRoomList.SetState( 0);
				if(roomList == 1)
				{					
					FriendRoomList.defaultValue = true;
					FriendRoomList.Value = true;						
				}
				else
				{							
					FriendRoomList.defaultValue = false;
					FriendRoomList.Value = false;
				}
					
				FriendRoomList.disableHoverEffect = false;
				FriendRoomList.controlIsEnabled = true;
				FriendRoomList.scriptWithMethodToInvoke = this;
		

			}
		}

		bIsInitialized = true;

		// Runs only after bIsInitialized is set, because RefreshList returns at once before that.
		RefreshList();	

    }

	void RefreshList()
	{
		if (!bIsInitialized)
			return;
		
		// Clears every slot first, so names from a previously shown room do not stay when the new
		// room has fewer guests. This needs all guest labels to have been found in Start.
		for (int i = 0; i < KartManager.MAX_MULTIKART - 1; i++) {
			guestName[i].Text = string.Empty;
		}

		// The player's own glove image path is derived from KartOptions' RushPoint.
		texture = (Texture2D)Resources.Load(KartManager.GetMyGloveImagePath ( KartOptions.Instance.RushPoint) , typeof(Texture2D));
		my_glove.renderer.material.SetTexture ("_MainTex", texture);



		int listIndex = MENUScript.getListIndex();
		// A value of -1, or an index missing from mRoomDataDict, means no room is shown; the panel
		// then keeps blank guests and the placeholder texts.
		if( listIndex > -1 && userData.instance_.mRoomDataDict.ContainsKey(listIndex))
		{
			int i = 0;
			// Guests fill slots in list order, skipping the entry whose name equals the room's
			// Name. Example: a room with Name A and Friend list [A, B, C] puts B in guest1 and C
			// in guest2. IsFriend 0 colours the name yellow; any other value colours it white.
			foreach (RoomListPacket.User guest in userData.instance_.mRoomDataDict[listIndex].Friend) {

				if (userData.Instance.mRoomDataDict[listIndex].Name.Equals(guest.Name))	// 본인은 제외
					continue;	

				guestName[i].Color = guest.IsFriend == 0 ? Color.yellow : Color.white;					
				guestName[i++].Text = guest.Name;
			}

	
			int trackNumber = userData.instance_.mRoomDataDict[listIndex].TrackNumber;
			trackTitle.Text = TextManager.Instance.getValue(categoryType._MENU_TITLE_TRACK__, trackNumber, "Name");

			int count = userData.instance_.mRoomDataDict[listIndex].UserCount;
			// The room's Name is shown as the host, and UserWin and UserLose are written with the
			// localized MULTI_WIN and MULTI_LOSE suffixes appended.
			user.Text = string.Format("{0}", userData.instance_.mRoomDataDict[listIndex].Name);	
			multiWin.Text = string.Format("{0}{1}", userData.instance_.mRoomDataDict[listIndex].UserWin.ToString(), MenuTextManager.Inst.GetText("MULTI_WIN"));
			multiLose.Text = string.Format("{0}{1}", userData.instance_.mRoomDataDict[listIndex].UserLose.ToString(), MenuTextManager.Inst.GetText("MULTI_LOSE"));
			userCnt_text.Text = string.Format("({0}/{1})", count, KartManager.MAX_MULTIKART);

			// AI 인 경우
			if(userData.instance_.mRoomDataDict[listIndex].RoomNumber == 0)
			{
				// RoomNumber 0 marks the AI room: the AI glove is shown and the record just
				// written is replaced by zero wins and zero losses.
				texture = (Texture2D)Resources.Load("image/glove/glove_ai", typeof(Texture2D));
				user_glove.renderer.material.SetTexture ("_MainTex", texture);
				
				multiWin.Text = string.Format("{0}{1}", "0", MenuTextManager.Inst.GetText("MULTI_WIN"));
				multiLose.Text = string.Format("{0}{1}", "0", MenuTextManager.Inst.GetText("MULTI_LOSE"));
			}
			else	// 기존의 user 데이터
			{
				// Other rooms show a glove chosen from the room's RushPoint, using the same path
				// lookup as the player's own glove.
				texture = (Texture2D)Resources.Load(KartManager.GetMyGloveImagePath(userData.instance_.mRoomDataDict[listIndex].RushPoint), typeof(Texture2D));
				user_glove.renderer.material.SetTexture ("_MainTex", texture);
			}
		}
		
	}

	private void enter_btn()
	{	
		// Set before any check, so gameStart takes the join branch when the challenge reply
		// arrives.
		verifyByte = JOININ;

		int listIndex = MENUScript.getListIndex();
		// A selection that is -1 or no longer in the dictionary stops here with a log message and
		// sends nothing.
		if(!userData.instance_.mRoomDataDict.ContainsKey(listIndex)){
			Debug.Log("CAUTION - ROOM DOESN'T EXIST. Check userData.instance_.mRoomDataDict");
			return;
		}
		userData.instance_.mWaitRoomData.RoomNumber = userData.instance_.mRoomDataDict[listIndex].RoomNumber;

		// Only the AI room sends the challenge check, with game type 2, and gameStart finishes the
		// join after the reply. Other rooms are joined directly when no network request is in
		// progress.
		if(userData.instance_.mWaitRoomData.RoomNumber == 0)
		{

			MonoBehaviourMessage2Param<int, int> recvMsg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			RushPacketFactory.Inst.getVerifyChallengePacket.gameType = userData.instance_.mWaitRoomData.RoomNumber == 0 ? (byte)2 : (byte)3;
			RushPacketFactory.Inst.getVerifyChallengePacket.type = 1;
			
			recvMsg.Initialize(0, PacketDefineREQ.UO_Check_Challenge_REQ);
			MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, MonoBehaviourMessageType.RUSHNETWORK_MESSAGE, recvMsg);							

						
		}
		else
		{

			// Joining a player room sets GameType.MULTI and calls MENUScript.InvokeRoomIn, and
			// only while GetNetworkProc is false.
			if( ! KartManager.Instance.GetNetworkProc ()) {
				if(!userData.instance_.mRoomDataDict.ContainsKey(listIndex)){
					Debug.Log("CAUTION - ROOM DOESN'T EXIST. Check userData.instance_.mRoomDataDict");
					return;
				}
				
				if(userData.instance_.mWaitRoomData.RoomNumber == 0)
				{
					KartManager.Instance.parameter_.gameType_ = GameType.MULTI_SINGLE;
					MENUScript.InvokeAIRoomIn();
				}
				else
				{
					KartManager.Instance.parameter_.gameType_ = GameType.MULTI;
					MENUScript.InvokeRoomIn();
				}
			}	
		}
		
	}
	/// <summary>
	/// Acts on the challenge-check reply held in the shared verify packet, with verifyByte choosing
	/// between join and create. haspower 0 goes ahead, the other value checked here calls
	/// comp_menuChallenge.addPower, and any other value does nothing.
	/// </summary>
	void gameStart(){
		Debug.LogError ("gameStart");
		if(verifyByte == JOININ)
		{
			if(RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 0)
			{	
				
				if( ! KartManager.Instance.GetNetworkProc ()) {
					int listIndex = MENUScript.getListIndex();
					if(!userData.instance_.mRoomDataDict.ContainsKey(listIndex)){
						Debug.Log("CAUTION - ROOM DOESN'T EXIST. Check userData.instance_.mRoomDataDict");
						return;
					}
					
					// RoomNumber is read again from the current selection. 0 enters the AI room as
					// MULTI_SINGLE; any other value enters a normal MULTI room.
					userData.instance_.mWaitRoomData.RoomNumber = userData.instance_.mRoomDataDict[listIndex].RoomNumber;													
					if(userData.instance_.mWaitRoomData.RoomNumber == 0)
					{
						KartManager.Instance.parameter_.gameType_ = GameType.MULTI_SINGLE;
						MENUScript.InvokeAIRoomIn();
					}
					else
					{
						KartManager.Instance.parameter_.gameType_ = GameType.MULTI;
						MENUScript.InvokeRoomIn();
					}
				}	
			}
			else if(RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 1062)
			{
				comp_menuChallenge.addPower();
			}
			
			
		}
		else if(verifyByte == CREATE_ROOM)
		{
			if(RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 0)
			{	
				
				if( ! KartManager.Instance.GetNetworkProc ()) {
					
					// Creating a room always sets GameType.MULTI.
					KartManager.Instance.parameter_.gameType_ = GameType.MULTI;
					MENUScript.InvokeRoomCreate();
				}	
			}
			else if(RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 1062)
			{
				comp_menuChallenge.addPower();
			}
		}
	}

	private void make_btn()
	{
		// Set before sending, so gameStart takes the create branch. Game type 3 matches the non-AI
		// value in enter_btn's expression.
		verifyByte = CREATE_ROOM;
		MonoBehaviourMessage2Param<int, int> recvMsg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		RushPacketFactory.Inst.getVerifyChallengePacket.gameType = 3;
		RushPacketFactory.Inst.getVerifyChallengePacket.type = 1;
		
		recvMsg.Initialize(0, PacketDefineREQ.UO_Check_Challenge_REQ);
		// Unlike the room-list requests, this send is not gated on GetNetworkProc.
		MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, MonoBehaviourMessageType.RUSHNETWORK_MESSAGE, recvMsg);		
	}
	
	private void refresh_btn()
	{	
		// Requests again the list last chosen with the radio buttons, 0 for all rooms or 1 for
		// friends, and only while no network request is in progress.
		int roomList = PlayerPrefs.GetInt("RoomList", 0);				
		if(! KartManager.Instance.GetNetworkProc () ) {
			
			MonoBehaviourMessage2Param<int, int> recvMsg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			recvMsg.Initialize(roomList, Macro.ROOMLIST);
			MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, MonoBehaviourMessageType.RUSHNETWORK_MESSAGE, recvMsg);	
		}
		
	}
	
	private void select_AllRoomList()
	{
		// Stores the choice so that Start and refresh_btn restore it, sets both radio values by
		// hand so exactly one shows as selected, and requests list 0.
		PlayerPrefs.SetInt( "RoomList", 0);				
	
		AllRoomList.Value = true;
		FriendRoomList.Value = false;

		if(! KartManager.Instance.GetNetworkProc () ) {

			MonoBehaviourMessage2Param<int, int> recvMsg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			recvMsg.Initialize(0, Macro.ROOMLIST);
			MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, MonoBehaviourMessageType.RUSHNETWORK_MESSAGE, recvMsg);		
		}		

	}

	private void select_FriendRoomList()
	{
		// Same steps as select_AllRoomList, but for the friends list with value 1.
		PlayerPrefs.SetInt( "RoomList", 1);		

		AllRoomList.Value = false;
		FriendRoomList.Value = true;

		if(! KartManager.Instance.GetNetworkProc () ) {
			
			MonoBehaviourMessage2Param<int, int> recvMsg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			recvMsg.Initialize(1, Macro.ROOMLIST);
			MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, MonoBehaviourMessageType.RUSHNETWORK_MESSAGE, recvMsg);		
			
		}		
		
	}
}
