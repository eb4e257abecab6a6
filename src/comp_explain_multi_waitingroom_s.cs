/*
 * Drives a multiplayer waiting-room panel. Start finds its labels, buttons and sprites by name,
 * then sets the panel up for a host or a client. The host picks item or speed mode and the track,
 * and each change goes out as a client message. A client's controls are locked, and it either
 * starts the game countdown or waits out a short delay before the emoticon button unlocks. Player
 * rows are filled with names, gloves and emoticons by display row, handed out in key order over
 * the shared user dictionary. Warning counts light up to three signal lamps, and at three a
 * room-out countdown ends in a kick popup and a back-button click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class comp_explain_multi_waitingroom_s : MonoBehaviour
{
	private bool bIsHost;

	private GameObject go;

	/// <summary>
	/// Seconds left in the game-start countdown; CheckTimer shows the value and then decrements it,
	/// and SetStartCount resets it to 5.
	/// </summary>
	private int GAME_START_COUNT = 5;

	/// <summary>
	/// Ticks left before CheckRoomOut shows the kick popup and presses the back button: 3, 2, 1,
	/// and the third tick fires.
	/// </summary>
	private int ROOM_OUT_COUNT = 3;

	/// <summary>
	/// Ticks before CheckEnableTimer re-enables the emoticon button; from 2 it reaches 0 on the
	/// second one-second tick.
	/// </summary>
	private int WARN_ENABLE_COUNT = 2;

	private bool bIsInitialized;

	/// <summary>
	/// Last track index sent by RefreshList; -1 makes the first comparison differ from any index 0
	/// or above.
	/// </summary>
	private int nCurrentIndex = -1;

	private UIButton PlayBtn;

	private UIButton IconBtn;

	private SpriteText trackTitle;

	private SpriteText start_text;

	private UIRadioBtn itemButton;

	private UIRadioBtn speedButton;

	private Texture2D texture;

	private string language;

	private bool bIsStartCount;

	private bool bIsRoomOut;

	private AutoSprite SignalBgImg;

	private bool bIsEnable;

	/// <summary>
	/// Each of the four row arrays holds six entries, matching userListName, so every loop over
	/// KartManager.PLAYER_MAX_KART needs that constant to be at most six.
	/// </summary>
	private SpriteText[] UserID = new SpriteText[6];

	private AutoSprite[] GloveImg = new AutoSprite[6];

	private AutoSprite[] IconImg = new AutoSprite[6];

	/// <summary>
	/// Warning lamps; SetHostSignal turns on the first cnt of them.
	/// </summary>
	private AutoSprite[] SignalImg = new AutoSprite[3];

	private string[] userListName = new string[]
	{
		"user1",
		"user2",
		"user3",
		"user4",
		"user5",
		"user6"
	};

	public void Start()
	{
		// The four searches below look under the parent object, including inactive children,
		// because the second argument is true.
		this.go = this.transform.parent.gameObject;
		// Cleared here and set to true again by play_btn.
		KartOptions.Instance.needdeductpower = false;
		Component[] componentsInChildren = this.go.GetComponentsInChildren(typeof(SpriteText), true);
		Component[] componentsInChildren2 = this.go.GetComponentsInChildren(typeof(UIButton), true);
		Component[] componentsInChildren3 = this.go.GetComponentsInChildren(typeof(UIRadioBtn), true);
		Component[] componentsInChildren4 = this.go.GetComponentsInChildren(typeof(AutoSprite), true);
		if (userData.instance_.mWaitRoomData.RoomNumber != 0L)
		{
			MENUScript.InvokeReady();
		}
		KartManager.Instance.SetNetworkProc(false);
		KartManager.Instance.WarningCount = 0;
		this.bIsStartCount = false;
		this.GAME_START_COUNT = 5;
		this.language = MENUScript.LANGUAGE;
		MENUScript.list.collider.enabled = true;
		// Every signal lamp and its background start hidden; BecameHost(true) and SetHostSignal
		// show them later.
		foreach (AutoSprite autoSprite in componentsInChildren4)
		{
			if (autoSprite.name == "sign1")
			{
				this.SignalImg[0] = autoSprite;
				this.SignalImg[0].renderer.enabled = false;
			}
			else if (autoSprite.name == "sign2")
			{
				this.SignalImg[1] = autoSprite;
				this.SignalImg[1].renderer.enabled = false;
			}
			else if (autoSprite.name == "sign3")
			{
				this.SignalImg[2] = autoSprite;
				this.SignalImg[2].renderer.enabled = false;
			}
			else if (autoSprite.name == "sign_bg")
			{
				this.SignalBgImg = autoSprite;
				this.SignalBgImg.renderer.enabled = false;
			}
		}
		// Both radio buttons report to this script; their handler names are set later in
		// BecameHost.
		for (int j = 0; j < componentsInChildren3.Length; j++)
		{
			if (componentsInChildren3[j].name == "slider_item")
			{
				this.itemButton = (componentsInChildren3[j] as UIRadioBtn);
				this.itemButton.scriptWithMethodToInvoke = this;
			}
			else if (componentsInChildren3[j].name == "slider_speed")
			{
				this.speedButton = (componentsInChildren3[j] as UIRadioBtn);
				this.speedButton.scriptWithMethodToInvoke = this;
			}
		}
		for (int k = 0; k < componentsInChildren.Length; k++)
		{
			if (componentsInChildren[k].name == "waitingroom_trackTitle")
			{
				this.trackTitle = (componentsInChildren[k] as SpriteText);
				// changeFont returns the SpriteText to use, so the reference is replaced by its
				// result.
				this.trackTitle = fontManager.changeFont(this.trackTitle, this.language, "shadow");
				this.trackTitle.Text = TextManager.Instance.getValue(2, userData.instance_.mWaitRoomData.TrackNumber, "Name");
			}
			else if (componentsInChildren[k].name == "play_btn_text")
			{
				this.start_text = (componentsInChildren[k] as SpriteText);
				this.start_text = fontManager.changeFont(this.start_text, this.language, "shadow");
			}
		}
		for (int l = 0; l < componentsInChildren2.Length; l++)
		{
			if (componentsInChildren2[l].name == "play_btn")
			{
				this.PlayBtn = (componentsInChildren2[l] as UIButton);
				// play_btn is reached by name through the button's invoke target.
				this.PlayBtn.scriptWithMethodToInvoke = this;
				this.PlayBtn.methodToInvoke = "play_btn";
			}
			else if (componentsInChildren2[l].name == "emo_btn")
			{
				this.IconBtn = (componentsInChildren2[l] as UIButton);
				this.IconBtn.renderer.enabled = false;
				this.IconBtn.scriptWithMethodToInvoke = this;
			}
		}
		Texture2D texture2D = (Texture2D)Resources.Load("image/common/alpha", typeof(Texture2D));
		// Rows are found by GameObject name, user1 to user6, across the whole scene, not under the
		// parent.
		for (int m = 0; m < KartManager.PLAYER_MAX_KART; m++)
		{
			GameObject gameObject = GameObject.Find(this.userListName[m]);
			if (gameObject)
			{
				this.UserID[m] = (gameObject.GetComponentInChildren(typeof(SpriteText)) as SpriteText);
				this.UserID[m] = fontManager.changeFont(this.UserID[m], this.language, "normal");
				this.UserID[m].Text = string.Empty;
				Component[] componentsInChildren5 = gameObject.GetComponentsInChildren(typeof(AutoSprite));
				for (int n = 0; n < componentsInChildren5.Length; n++)
				{
					if (componentsInChildren5[n].name == "emoticon_img")
					{
						this.IconImg[m] = (componentsInChildren5[n] as AutoSprite);
						this.IconImg[m].animation.Stop();
						this.IconImg[m].renderer.enabled = false;
					}
					else if (componentsInChildren5[n].name == "glove_img")
					{
						this.GloveImg[m] = (componentsInChildren5[n] as AutoSprite);
						this.GloveImg[m].renderer.enabled = false;
						// Glove sprites start on a transparent texture until GameUserChanged loads
						// a real glove.
						this.GloveImg[m].renderer.material.SetTexture("_MainTex", texture2D);
					}
				}
			}
		}
		// Set before the host branch, because RefreshList does nothing until it is true.
		this.bIsInitialized = true;
		// Row n gets the nth dictionary value in enumeration order: red when Ready is 0, white
		// otherwise. A row index past the six rows is caught and logged.
		if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI)
		{
			int row = 0;
			foreach (MultiUserData user in userData.Instance.mUserDataDict.Values)
			{
				try
				{
					if (user.Ready == 0)
					{
						this.UserID[row].Color = Color.red;
					}
					else
					{
						this.UserID[row].Color = Color.white;
					}
				}
				catch (Exception)
				{
					Debug.LogError("ERROR : " + row);
				}
				row++;
			}
		}
		// The host claims the current track, syncs the mode buttons and gains controls. A client
		// locks everything, shows the room's track and mode, then starts a timer.
		if (RushNetworkManager.Inst.RushServer.Mode == RushSessionMode.HOST)
		{
			Debug.LogError("RefreshList begin");
			this.RefreshList();
			Debug.LogError("RefreshList end");
			this.GameModeChanged();
			Debug.LogError("GameModeChanged end");
			this.BecameHost(true);
			Debug.LogError("BecameHost end");
		}
		else
		{
			this.buttonSetting();
			this.GameTrackChanged();
			this.GameModeChanged();
			this.BecameHost(false);
			// Room number 0 starts the game countdown at once; any other room only delays the
			// emoticon button.
			if (userData.instance_.mWaitRoomData.RoomNumber == 0L)
			{
				this.SetStartCount(true);
			}
			else
			{
				this.SetEnableWarningCount(true);
			}
		}
		// Keys are collected first because removing from a Dictionary while enumerating its Keys
		// throws InvalidOperationException.
		List<int> disconnected = new List<int>();
		foreach (int key in userData.Instance.mUserDataDict.Keys)
		{
			MultiUserData user = userData.Instance.mUserDataDict[key];
			if (user.IsDisconnect)
			{
				disconnected.Add(key);
			}
		}
		foreach (int key in disconnected)
		{
			userData.Instance.mUserDataDict.Remove(key);
		}
	}

	/// <summary>
	/// Locks the two mode buttons and the play and emoticon buttons for a client; BecameHost(false)
	/// then reopens only the emoticon button.
	/// </summary>
	private void buttonSetting()
	{
		this.itemButton.disableHoverEffect = true;
		this.itemButton.controlIsEnabled = false;
		this.speedButton.disableHoverEffect = true;
		this.speedButton.controlIsEnabled = false;
		this.PlayBtn.controlIsEnabled = false;
		this.IconBtn.controlIsEnabled = false;
	}

	/// <summary>
	/// Switches the panel between host and client. The host's radio buttons call itemClicked or
	/// speedClicked on tap, while a client's invoke nothing and show the waiting label. Both paths
	/// then rebuild the rows and the mode display, so this needs the buttons, labels and lamps
	/// found in Start.
	/// </summary>
	private void BecameHost(bool bHost)
	{
		this.bIsHost = bHost;
		if (this.bIsHost)
		{
			this.itemButton.methodToInvoke = "itemClicked";
			this.itemButton.whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
			this.itemButton.disableHoverEffect = false;
			this.itemButton.controlIsEnabled = true;
			this.speedButton.methodToInvoke = "speedClicked";
			this.speedButton.whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
			this.speedButton.disableHoverEffect = false;
			this.speedButton.controlIsEnabled = true;
			this.PlayBtn.controlIsEnabled = true;
			this.IconBtn.controlIsEnabled = false;
			this.IconBtn.renderer.enabled = false;
			this.SignalBgImg.renderer.enabled = true;
			this.start_text.Text = MenuTextManager.Inst.GetText("MAIN_ALL_START");
		}
		else
		{
			this.itemButton.methodToInvoke = string.Empty;
			this.itemButton.whenToInvoke = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			this.speedButton.methodToInvoke = string.Empty;
			this.speedButton.whenToInvoke = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			this.start_text.Text = MenuTextManager.Inst.GetText("MAIN_BUTTON_WAITINGSTART");
			this.IconBtn.controlIsEnabled = true;
			this.IconBtn.renderer.enabled = true;
			// Relies on all three lamps having been found in Start, since each one is
			// dereferenced.
			foreach (AutoSprite autoSprite in this.SignalImg)
			{
				autoSprite.renderer.enabled = false;
			}
			this.SignalBgImg.renderer.enabled = false;
		}
		this.GameUserChanged();
		this.GameModeChanged();
	}

	/// <summary>
	/// The timer calls CheckEnableTimer once a second, starting after one second, and the emoticon
	/// button stays locked until the timer finishes.
	/// </summary>
	private void SetEnableWarningCount(bool benable)
	{
		this.bIsEnable = benable;
		if (this.bIsEnable)
		{
			this.IconBtn.controlIsEnabled = false;
			base.InvokeRepeating("CheckEnableTimer", 1f, 1f);
		}
		else
		{
			base.CancelInvoke("CheckEnableTimer");
		}
	}

	private void CheckEnableTimer()
	{
		// Pre-decrement: from 2, the first tick leaves 1 and the second reaches 0 and unlocks the
		// button.
		if (--this.WARN_ENABLE_COUNT <= 0)
		{
			base.CancelInvoke("CheckEnableTimer");
			this.IconBtn.controlIsEnabled = true;
		}
	}

	/// <summary>
	/// Starts or stops the once-a-second CheckRoomOut timer; the emoticon button stays locked while
	/// it runs.
	/// </summary>
	private void SetRoomOutCount(bool broomout)
	{
		this.bIsRoomOut = broomout;
		if (this.bIsRoomOut)
		{
			this.IconBtn.controlIsEnabled = false;
			base.InvokeRepeating("CheckRoomOut", 1f, 1f);
		}
		else
		{
			this.StopRoomOutCount();
		}
	}

	private void StopRoomOutCount()
	{
		base.CancelInvoke("CheckRoomOut");
	}

	private void CheckRoomOut()
	{
		// With the count at 3, the third tick reaches 0, cancels the timer, shows the kick popup
		// and sends clickBtn to the back-button script, which must exist in the scene.
		if (--this.ROOM_OUT_COUNT <= 0)
		{
			base.CancelInvoke("CheckRoomOut");
			popupManager.Instance.ShowMessageBox(0, SysTextManager.Inst.GetText("MULTI_MASTER_KICK_POPUP"));
			GameObject gameObject = GameObject.Find("comp_multiRoomBackBtn(Clone)/_script");
			gameObject.SendMessage("clickBtn");
		}
	}

	/// <summary>
	/// Starting the game countdown first cancels any room-out timer and resets the count to 5, so a
	/// restart begins from the top.
	/// </summary>
	private void SetStartCount(bool bisStart)
	{
		this.bIsStartCount = bisStart;
		if (this.bIsStartCount)
		{
			this.SetRoomOutCount(false);
			this.GAME_START_COUNT = 5;
			base.InvokeRepeating("CheckTimer", 1f, 1f);
			this.IconBtn.controlIsEnabled = false;
		}
		else
		{
			this.StopStartCount();
		}
	}

	private void StopStartCount()
	{
		base.CancelInvoke("CheckTimer");
		// The restored label depends on the current menu position: 6 shows the all-start text, and
		// any other position shows the wait text.
		if (MENUScript.currentMenuPos == 6)
		{
			this.start_text.Text = MenuTextManager.Inst.GetText("MAIN_ALL_START");
		}
		else
		{
			this.start_text.Text = MenuTextManager.Inst.GetText("INIT_WAIT_FORAMOMENT");
		}
	}

	private void itemClicked()
	{
		// Acts only below three warnings and when the mode really changes, so repeated taps send
		// nothing. The new mode is stored locally before the message with code 22 goes out.
		if (KartManager.Instance.WarningCount < 3 && userData.instance_.mWaitRoomData.GameMode != 0)
		{
			userData.instance_.mWaitRoomData.GameMode = 0;
			MonoBehaviourMessage2Param<int, int> monoBehaviourMessage2Param = MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
			monoBehaviourMessage2Param.Initialize(0, 22);
			MonoBehaviourExCenter.Instance.SendMessage(0, 1024, monoBehaviourMessage2Param);
		}
	}

	private void speedClicked()
	{
		// Same gate as itemClicked, selecting mode 1.
		if (KartManager.Instance.WarningCount < 3 && userData.instance_.mWaitRoomData.GameMode != 1)
		{
			userData.instance_.mWaitRoomData.GameMode = 1;
			MonoBehaviourMessage2Param<int, int> monoBehaviourMessage2Param = MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
			monoBehaviourMessage2Param.Initialize(0, 22);
			MonoBehaviourExCenter.Instance.SendMessage(0, 1024, monoBehaviourMessage2Param);
		}
	}

	private void StartGame()
	{
		// Mode 0 maps to item mode and 1 to speed mode, storing the room track as that mode's
		// selection; other mode values leave both unchanged.
		if (userData.instance_.mWaitRoomData.GameMode == 0)
		{
			KartManager.Instance.parameter_.gameMode_ = GameMode.ITEM_MODE;
			KartOptions.Instance.SelectItemTrack = userData.instance_.mWaitRoomData.TrackNumber;
		}
		else if (userData.instance_.mWaitRoomData.GameMode == 1)
		{
			KartManager.Instance.parameter_.gameMode_ = GameMode.SPEED_MODE;
			KartOptions.Instance.SelectSpeedTrack = userData.instance_.mWaitRoomData.TrackNumber;
		}
		// With one user or none, the game type becomes MULTI_SINGLE, so the check below sends it
		// to the GAME stage instead of GAME_WIFI.
		if (userData.instance_.mUserDataDict.Count <= 1)
		{
			KartManager.Instance.parameter_.gameType_ = GameType.MULTI_SINGLE;
		}
		if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI)
		{
			Debug.Log("<<MULTI PLAY - SERVER>> MULTI ROOM START");
			StageController.Instance.ChangeStage(StageType.GAME_WIFI);
		}
		else
		{
			Debug.Log("<<MULTI PLAY - SERVER>> AI ROOM START");
			StageController.Instance.ChangeStage(StageType.GAME);
		}
	}

	private void GameTrackChanged()
	{
		// At three or more warnings the track display stays frozen.
		if (KartManager.Instance.WarningCount < 3)
		{
			// Only menu position 7 rebuilds and scrolls the list here, passing 1f where
			// GameModeChanged passes 0f.
			if (MENUScript.currentMenuPos == 7)
			{
				MENUScript.listController(MENUScript.currentMenuPos, TrackAssetDefinitionManager.Instance.GetAssetCount());
				MENUScript.list.ScrollToItem(userData.instance_.mWaitRoomData.TrackNumber, 1f);
			}
			this.trackTitle.Text = TextManager.Instance.getValue(2, userData.instance_.mWaitRoomData.TrackNumber, "Name");
		}
	}

	private void GameModeChanged()
	{
		if (KartManager.Instance.WarningCount < 3)
		{
			// The chosen mode's button gets state 0 and the other gets state 1; any mode other
			// than 0 counts as speed.
			if (userData.instance_.mWaitRoomData.GameMode == 0)
			{
				(this.itemButton as AutoSpriteBase).SetState(0);
				(this.speedButton as AutoSpriteBase).SetState(1);
			}
			else
			{
				(this.itemButton as AutoSpriteBase).SetState(1);
				(this.speedButton as AutoSpriteBase).SetState(0);
			}
			MENUScript.listController(MENUScript.currentMenuPos, TrackAssetDefinitionManager.Instance.GetAssetCount());
			MENUScript.list.ScrollToItem(userData.Instance.mWaitRoomData.TrackNumber, 0f);
		}
	}

	private void Update()
	{
		// Runs every frame, but only while in a numbered room; ReadyStatusChanged does the same
		// colouring on demand without the room check.
		if (userData.instance_.mWaitRoomData.RoomNumber != 0L)
		{
			// Rows are matched to players by display name; a matched row takes its player's colour.
			for (int i = 0; i < KartManager.PLAYER_MAX_KART; i++)
			{
				foreach (object obj in userData.instance_.mUserDataDict.Values)
				{
					MultiUserData multiUserData = (MultiUserData)obj;
					if (this.UserID[i].Text == multiUserData.Name)
					{
						if (multiUserData.Ready == 1)
						{
							this.UserID[i].Color = Color.white;
						}
						else
						{
							this.UserID[i].Color = Color.red;
						}
					}
				}
			}
		}
	}

	private void ReadyStatusChanged()
	{
		for (int i = 0; i < KartManager.PLAYER_MAX_KART; i++)
		{
			foreach (object obj in userData.instance_.mUserDataDict.Values)
			{
				MultiUserData multiUserData = (MultiUserData)obj;
				// A row whose text matches no player keeps its colour. If two players share a
				// name, both colour that row and the later one in enumeration wins.
				if (this.UserID[i].Text == multiUserData.Name)
				{
					if (multiUserData.Ready == 1)
					{
						this.UserID[i].Color = Color.white;
					}
					else
					{
						this.UserID[i].Color = Color.red;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rows are packed: only present, connected, named entries take a row, in key order from 0
	/// upward. For example, with keys 0 and 2 present, key 0 fills row 0 and key 2 fills row 1, and
	/// the rows after that stay blank from InitGUISettings.
	/// </summary>
	private void GameUserChanged()
	{
		this.InitGUISettings();
		int num = 0;
		for (int i = 0; i < KartManager.PLAYER_MAX_KART; i++)
		{
			if (userData.Instance.mUserDataDict.ContainsKey(i) && !userData.Instance.mUserDataDict[i].IsDisconnect && userData.instance_.mUserDataDict[i].Name != null)
			{
				this.UserID[num].Text = userData.instance_.mUserDataDict[i].Name;
				// AI players get the fixed AI glove; others get the glove path derived from their
				// RushPoint.
				if (userData.instance_.mUserDataDict[i].IsAIPlayer)
				{
					Texture2D texture2D = (Texture2D)Resources.Load("image/glove/glove_ai", typeof(Texture2D));
					this.GloveImg[num].renderer.material.SetTexture("_MainTex", texture2D);
					this.GloveImg[num].renderer.enabled = true;
				}
				else
				{
					Texture2D texture2D2 = (Texture2D)Resources.Load(KartManager.GetMyGloveImagePath(userData.instance_.mUserDataDict[i].RushPoint), typeof(Texture2D));
					this.GloveImg[num].renderer.material.SetTexture("_MainTex", texture2D2);
					this.GloveImg[num].renderer.enabled = true;
				}
				num++;
			}
		}
	}

	/// <summary>
	/// Broadcast by gameStart to every object tagged Multi. It disables the mode buttons' colliders
	/// and the play and emoticon button components, which ButtonReset turns back on.
	/// </summary>
	public void ButtonStop()
	{
		this.itemButton.collider.enabled = false;
		this.speedButton.collider.enabled = false;
		this.PlayBtn.enabled = false;
		this.IconBtn.enabled = false;
	}

	public void ButtonReset()
	{
		this.itemButton.collider.enabled = true;
		this.speedButton.collider.enabled = true;
		this.PlayBtn.enabled = true;
		this.IconBtn.enabled = true;
	}

	private void PlayEmoticon(int row)
	{
		// A running animation is not restarted, so repeated triggers for the same row are ignored
		// until it ends.
		if (!this.IconImg[row].animation.isPlaying)
		{
			this.IconImg[row].renderer.enabled = true;
			this.IconImg[row].animation.Play();
		}
	}

	/// <summary>
	/// Tick trace from 5: the label shows 5, 4, 3, 2 and 1 on the first five ticks. On the sixth
	/// tick the count is 0, so the timer is cancelled and StartGame runs, after which the label
	/// shows 0 and the count drops to -1.
	/// </summary>
	private void CheckTimer()
	{
		if (this.GAME_START_COUNT == 0)
		{
			base.CancelInvoke("CheckTimer");
			this.StartGame();
		}
		string text = string.Format(MenuTextManager.Inst.GetText("MAIN_BUTTON_GAMESTART"), this.GAME_START_COUNT--);
		this.start_text.Text = text;
		// After the first tick the count is already below 5, so the emoticon button stays locked
		// for the whole countdown.
		if (this.GAME_START_COUNT < 5)
		{
			this.IconBtn.controlIsEnabled = false;
		}
	}

	/// <summary>
	/// Caps the warning count at 3, and at that value starts the room-out countdown; the stored
	/// count gates mode and track changes elsewhere. For example, cnt 2 shows the background and
	/// the first two lamps.
	/// </summary>
	private void SetHostSignal(byte cnt)
	{
		if (cnt >= 3)
		{
			cnt = 3;
			this.SetRoomOutCount(true);
		}
		KartManager.Instance.WarningCount = (int)cnt;
		if (cnt > 0)
		{
			this.SignalBgImg.renderer.enabled = true;
		}
		for (int i = 0; i < (int)cnt; i++)
		{
			this.SignalImg[i].renderer.enabled = true;
		}
	}

	private void RefreshEmo()
	{
		// Only the host shows warning lamps.
		if (this.bIsHost)
		{
			this.SetHostSignal(emoData.Instance.WarningCnt);
		}
		// Rows are counted over present, named entries in key order, so num is the row the sending
		// player occupies.
		int num = 0;
		for (int i = 0; i < KartManager.PLAYER_MAX_KART; i++)
		{
			try
			{
				if (userData.Instance.mUserDataDict.ContainsKey(i) && userData.instance_.mUserDataDict[i].Name != null)
				{
					if (userData.Instance.mUserDataDict[i].UserID == emoData.Instance.UserId)
					{
						this.PlayEmoticon(num);
					}
					num++;
				}
			}
			catch (Exception ex)
			{
				Debug.LogError("ERROR : " + ex.ToString());
			}
		}
	}

	private void iconClickBtn()
	{
		// No new emoticon is sent while any row's animation is still playing.
		for (int i = 0; i < KartManager.PLAYER_MAX_KART; i++)
		{
			if (this.IconImg[i].animation.isPlaying)
			{
				return;
			}
		}
		for (int j = 0; j < KartManager.PLAYER_MAX_KART; j++)
		{
			// The local player is found by comparing names with the default user name. The message
			// with code 47 goes out for each matching key, with selEmoticon set to 0.
			if (userData.Instance.mUserDataDict.ContainsKey(j) && userData.instance_.mUserDataDict[j].Name != null && userData.Instance.mUserDataDict[j].Name == KartOptions.Instance.DefaultUserName)
			{
				KartManager.Instance.selEmoticon = 0;
				MonoBehaviourMessage2Param<int, int> monoBehaviourMessage2Param = MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
				monoBehaviourMessage2Param.Initialize(0, 47);
				MonoBehaviourExCenter.Instance.SendMessage(0, 1024, monoBehaviourMessage2Param);
			}
		}
	}

	private void play_btn()
	{
		// Set before any checks, so even a refused start leaves it true.
		KartOptions.Instance.needdeductpower = true;
		// A locked track shows a popup. Otherwise the start request goes out only when no
		// countdown is running and at least two users are in the room.
		if (!Statistics.Instance.IsTrackOpened(userData.Instance.mWaitRoomData.TrackNumber))
		{
			popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("MAIN_MULTI_TRACK"));
		}
		else if (!this.bIsStartCount)
		{
			if (userData.instance_.mUserDataDict.Count > 1)
			{
				MonoBehaviourMessage2Param<int, int> monoBehaviourMessage2Param = MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
				// The verify-challenge packet fields are set before the message with code 71 is
				// sent.
				RushPacketFactory.Inst.getVerifyChallengePacket.gameType = 3;
				RushPacketFactory.Inst.getVerifyChallengePacket.type = 1;
				monoBehaviourMessage2Param.Initialize(0, 71);
				MonoBehaviourExCenter.Instance.SendMessage(0, 1024, monoBehaviourMessage2Param);
			}
			else
			{
				Debug.Log("2 Players required");
			}
		}
	}

	/// <summary>
	/// Handles the verify result: haspower 0 freezes every Multi panel and sends code 24, 1062
	/// calls comp_menuChallenge.addPower, and any other value does nothing.
	/// </summary>
	private void gameStart()
	{
		if (RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 0)
		{
			GameObject[] array = GameObject.FindGameObjectsWithTag("Multi");
			foreach (GameObject gameObject in array)
			{
				gameObject.SendMessage("ButtonStop", SendMessageOptions.DontRequireReceiver);
			}
			MonoBehaviourMessage2Param<int, int> monoBehaviourMessage2Param = MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
			monoBehaviourMessage2Param.Initialize(0, 24);
			MonoBehaviourExCenter.Instance.SendMessage(0, 1024, monoBehaviourMessage2Param);
		}
		else if (RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 1062)
		{
			comp_menuChallenge.addPower();
		}
	}

	/// <summary>
	/// Host only: the list's selected index becomes the room track and is sent with code 21, but
	/// only when it differs from the last one sent. nCurrentIndex starts at -1, so the first call
	/// sends unless the list index is also -1.
	/// </summary>
	private void RefreshList()
	{
		if (this.bIsInitialized)
		{
			if (RushNetworkManager.Inst.RushServer.Mode == RushSessionMode.HOST)
			{
				if (this.nCurrentIndex != MENUScript.getListIndex())
				{
					this.nCurrentIndex = MENUScript.getListIndex();
					userData.Instance.mWaitRoomData.TrackNumber = this.nCurrentIndex;
					MonoBehaviourMessage2Param<int, int> monoBehaviourMessage2Param = MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
					monoBehaviourMessage2Param.Initialize(0, 21);
					MonoBehaviourExCenter.Instance.SendMessage(0, 1024, monoBehaviourMessage2Param);
				}
			}
		}
	}

	/// <summary>
	/// Re-finds each row's objects, clears the name and hides the glove and emoticon sprites, so
	/// GameUserChanged starts from blank rows. Unlike Start, it does not stop emoticon animations
	/// or reset the glove texture.
	/// </summary>
	private void InitGUISettings()
	{
		for (int i = 0; i < KartManager.PLAYER_MAX_KART; i++)
		{
			GameObject gameObject = GameObject.Find(this.userListName[i]);
			if (gameObject)
			{
				this.UserID[i] = (gameObject.GetComponentInChildren(typeof(SpriteText)) as SpriteText);
				this.UserID[i] = fontManager.changeFont(this.UserID[i], this.language, "normal");
				this.UserID[i].Text = string.Empty;
				Component[] componentsInChildren = gameObject.GetComponentsInChildren(typeof(AutoSprite));
				for (int j = 0; j < componentsInChildren.Length; j++)
				{
					if (componentsInChildren[j].name == "glove_img")
					{
						this.GloveImg[i] = (componentsInChildren[j] as AutoSprite);
						this.GloveImg[i].renderer.enabled = false;
					}
					else if (componentsInChildren[j].name == "emoticon_img")
					{
						this.IconImg[i] = (componentsInChildren[j] as AutoSprite);
						this.IconImg[i].renderer.enabled = false;
					}
				}
			}
		}
	}
}
