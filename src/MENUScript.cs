using System.Linq;
using UnityEngine;

/// <summary>
/// The menu root of the main menu scene. Each menu position opens its screen prefabs
/// (Prefabs/{TARGET_MODE}/controller/NAME) under this object and fills the shared scroll list with
/// the position's entry prefab (Prefabs/{TARGET_MODE}/list/NAME); the selected entry is the one the
/// list is scrolled to, and a change of it is broadcast as RefreshList. Server requests go to the
/// network controller (id 1024) as client messages.
/// </summary>
public class MENUScript : MonoBehaviour
{
	public enum SUBMENU_CONTENTS_STR
	{
		MAIN, OPTION, MISSION, SINGLE_ITEM, SINGLE_SPEED, MP_MULTI, MP_WAITINGROOM_HOST, MP_WAITINGROOM,
		GARAGE_CHARACTER, GARAGE_KART, GARAGE_ITEM, SHOP_CHARACTER, SHOP_KART, SHOP_ITEM, HELP, CHALLENGE, SPEEDCHAMPION,
	}

	public enum SCROLL_VIEW_TYPE { SV_CHALLENGE_FRIEND = SUBMENU_CONTENTS_STR.CHALLENGE }

	public enum MayMenu { NONE = SUBMENU_CONTENTS_STR.MAIN, MULTI_CAFE_RESULT = SUBMENU_CONTENTS_STR.SPEEDCHAMPION }

	// Screen prefabs of each menu position, in SUBMENU_CONTENTS_STR order.
	static readonly string[][] screens = {
		new[] { "comp_mainmenu_myInfo", "comp_friendList", "comp_mylucci", "comp_settingBtn", "comp_cyletixBtn", "comp_top_display", "comp_rank_list" },
		new[] { "comp_explain_option", "comp_photo", "comp_menuTitle2" },
		new[] { "comp_explain_mission", "comp_menuTitle2", "comp_mylucci" },
		new[] { "comp_explain_single", "comp_menuTitle2", "comp_mylucci" },
		new[] { "comp_explain_single", "comp_menuTitle2", "comp_mylucci" },
		new[] { "comp_explain_multi", "comp_menuTitle2", "comp_mylucci" },
		new[] { "comp_explain_multi_waitingroom_s", "comp_multiRoomBackBtn", "comp_menuTitle2", "comp_idBalloon" },
		new[] { "comp_explain_multi_waitingroom_s", "comp_multiRoomBackBtn", "comp_menuTitle2", "comp_idBalloon" },
		new[] { "comp_explain_garage", "comp_selectgarage_kart_char_item", "comp_menuTitle2", "comp_mylucci" },
		new[] { "comp_explain_garage", "comp_selectgarage_kart_char_item", "comp_menuTitle2", "comp_mylucci" },
		new[] { "comp_explain_garage", "comp_selectgarage_kart_char_item", "comp_menuTitle2", "comp_mylucci" },
		new[] { "comp_explain_shop", "comp_selectshop_kart_char_item", "comp_menuTitle2", "comp_mylucci" },
		new[] { "comp_explain_shop", "comp_selectshop_kart_char_item", "comp_menuTitle2", "comp_mylucci" },
		new[] { "comp_explain_shop", "comp_selectshop_kart_char_item", "comp_menuTitle2", "comp_mylucci" },
		new[] { "comp_explain_help", "comp_menuTitle2" },
		new[] { "comp_menuChallenge", "comp_menuTitle2" },
		new[] { "comp_explain_speedchampion", "comp_menuTitle2", "comp_mylucci" },
	};

	// Entry prefab of each position's list (null: the screen keeps no list here).
	static readonly string[] listItems = {
		"list_main_menu", null, "list_mission_menu_front", "list_item_menu_front", "list_speed_menu_front",
		"list_multi_menu_roomlist", "list_multi_menu_waitingroom_s", "list_multi_menu_waitingroom_s",
		"list_garage_menu_front", "list_garage_menu_front", "list_garage_menu_front",
		"list_shop_menu_front", "list_shop_menu_front", "list_shop_menu_front", null, "list_challenge_menu_front", null,
	};

	// Main menu entries: the menu position each one opens (list_main_menu.touchCount).
	static readonly SUBMENU_CONTENTS_STR[] mainEntries = {
		SUBMENU_CONTENTS_STR.MISSION, SUBMENU_CONTENTS_STR.SINGLE_ITEM, SUBMENU_CONTENTS_STR.SINGLE_SPEED, SUBMENU_CONTENTS_STR.MP_MULTI,
		SUBMENU_CONTENTS_STR.GARAGE_CHARACTER, SUBMENU_CONTENTS_STR.GARAGE_KART, SUBMENU_CONTENTS_STR.GARAGE_ITEM,
		SUBMENU_CONTENTS_STR.SHOP_CHARACTER, SUBMENU_CONTENTS_STR.SHOP_KART, SUBMENU_CONTENTS_STR.SHOP_ITEM,
		SUBMENU_CONTENTS_STR.HELP, SUBMENU_CONTENTS_STR.CHALLENGE, SUBMENU_CONTENTS_STR.SPEEDCHAMPION,
	};

	static MENUScript instance_;
	public static MENUScript Instance
	{
		get
		{
			if (instance_ == null) new GameObject("MENU").AddComponent<MENUScript>();
			return instance_;
		}
	}

	public static string LANGUAGE = "en";
	public static string TARGET_MODE = "default";
	public static string FONT_EFFECT = "normal";
	public static int currentMenuPos = 0;
	static int prevMenuPos = 0;
	public static bool IsBackToMenu = false;
	public static UIScrollList list;

	public bool IsGoRoomList = false;
	int lastListIndex = -1;

	void Awake()
	{
		instance_ = this;
		list = new GameObject("ScrollList").AddComponent<UIScrollList>();
		list.transform.parent = transform;
	}

	void Start()
	{
		// An AI room ends with its race: back from it, the room list opens, not the room, which would count down again.
		if (currentMenuPos == (int)SUBMENU_CONTENTS_STR.MP_WAITINGROOM && userData.Instance.mWaitRoomData.RoomNumber == 0)
			currentMenuPos = (int)SUBMENU_CONTENTS_STR.MP_MULTI;
		SetCurrentMenu(currentMenuPos);
	}

	void Update()
	{
		if (IsGoRoomList)
		{
			IsGoRoomList = false;
			SetCurrentMenu((int)SUBMENU_CONTENTS_STR.MP_MULTI);
		}
		int index = getListIndex();
		if (index != lastListIndex)
		{
			lastListIndex = index;
			BroadcastMessage("RefreshList", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDestroy()
	{
		if (instance_ == this) instance_ = null;
	}

	public static GameObject playPrefab(string name)
	{
		GameObject prefab = (GameObject)Resources.Load(string.Format("Prefabs/{0}/controller/{1}", TARGET_MODE, name));
		if (prefab == null)
		{
			Debug.LogError("playPrefab: no prefab " + name);
			return null;
		}
		GameObject go = (GameObject)Instantiate(prefab);
		if (instance_ != null) go.transform.parent = instance_.transform;
		return go;
	}

	public static void removePrefab(string name)
	{
		GameObject go = GameObject.Find(name + "(Clone)");
		if (go == null) return;
		go.SetActive(false);
		Destroy(go);
	}

	/// <summary>Closes the open menu's screens and opens those of pos with its list.</summary>
	public static void SetCurrentMenu(int pos)
	{
		if (currentMenuPos != pos) prevMenuPos = currentMenuPos;
		int old = currentMenuPos;
		currentMenuPos = pos;
		KartOptions.Instance.SelectedMenu = pos;
		if (instance_ == null) return;
		if (old >= 0 && old < screens.Length)
			foreach (string s in screens[old]) removePrefab(s);
		list.ClearList(true);
		if (pos < 0 || pos >= screens.Length) return;
		foreach (string s in screens[pos]) playPrefab(s);
		listController(pos, DefaultCount(pos));
		// A new list is no change of the selected entry: the closed screens' entries get no RefreshList.
		instance_.lastListIndex = getListIndex();
	}

	/// <summary>The rows a menu screen's list is built with.</summary>
	public static int DefaultCount(int pos)
	{
		switch ((SUBMENU_CONTENTS_STR)pos)
		{
			case SUBMENU_CONTENTS_STR.MAIN: return mainEntries.Length;
			case SUBMENU_CONTENTS_STR.MISSION: return MissionAssetDefinitionManager.Instance.GetAssetCount();
			case SUBMENU_CONTENTS_STR.SINGLE_ITEM:
			case SUBMENU_CONTENTS_STR.SINGLE_SPEED:
			case SUBMENU_CONTENTS_STR.MP_WAITINGROOM_HOST:
			case SUBMENU_CONTENTS_STR.MP_WAITINGROOM: return TrackAssetDefinitionManager.Instance.GetAssetCount();
			case SUBMENU_CONTENTS_STR.MP_MULTI: return userData.Instance.mRoomDataDict.Count;
			case SUBMENU_CONTENTS_STR.GARAGE_CHARACTER: return GarageManager.Instance.myItems[AssetType.CHARACTER].Count;
			case SUBMENU_CONTENTS_STR.GARAGE_KART: return GarageManager.Instance.myItems[AssetType.KART].Count;
			case SUBMENU_CONTENTS_STR.GARAGE_ITEM: return GarageManager.Instance.myItems[AssetType.ITEM].Count;
			case SUBMENU_CONTENTS_STR.SHOP_CHARACTER: return shopManager.Instance.productDisplayDict[AssetType.CHARACTER].Count;
			case SUBMENU_CONTENTS_STR.SHOP_KART: return shopManager.Instance.productDisplayDict[AssetType.KART].Count;
			case SUBMENU_CONTENTS_STR.SHOP_ITEM: return shopManager.Instance.productDisplayDict[AssetType.ITEM].Count;
			case SUBMENU_CONTENTS_STR.CHALLENGE: return userData.Instance.getFriendCount((int)enLIST.Friend) + RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs.Count;
		}
		return 0;
	}

	/// <summary>Fills the list with count entries of the type's entry prefab and selects the first.</summary>
	public static void listController(int type, int count)
	{
		list.ClearList(true);
		string item = type >= 0 && type < listItems.Length ? listItems[type] : null;
		if (item == null) return;
		GameObject prefab = (GameObject)Resources.Load(string.Format("Prefabs/{0}/list/{1}", TARGET_MODE, item));
		for (int i = 0; i < count; i++)
		{
			IUIListObject entry = list.CreateItem(prefab);
			list_main_menu menu = entry.gameObject.GetComponentInChildren<list_main_menu>();
			if (menu == null) continue;
			menu.touchCount = (int)mainEntries[i];
			UIButton btn = entry.gameObject.GetComponentInChildren<UIButton>();
			btn.scriptWithMethodToInvoke = menu;
			btn.methodToInvoke = "touchArea";
		}
		list.ScrollToItem(0, 0f);
	}

	public static int getListIndex()
	{
		if (list == null || list.Count < 2) return 0;
		return (int)(list.ScrollPosition * (list.Count - 1) + 0.5f);
	}

	/// <summary>Menu definition id of the race's pause and controller prefabs: 0 single, 1 multi.</summary>
	public static int getCtlMenuIndex()
	{
		return KartManager.Instance.parameter_.gameType_ == GameType.MULTI ? 1 : 0;
	}

	public static void GoBackToMenu()
	{
		SetCurrentMenu(prevMenuPos);
	}

	/// <summary>Opens the main menu, loading the menu scene when away from it.</summary>
	public static void GoBackToMainMenu()
	{
		if (instance_ != null)
		{
			SetCurrentMenu((int)SUBMENU_CONTENTS_STR.MAIN);
			return;
		}
		currentMenuPos = 0;
		KartOptions.Instance.SelectedMenu = 0;
		KartManager.Instance.parameter_.Stage = StageType.MAIN;
		Application.LoadLevel("track_mainmenu");
	}

	static void Request(int code, int param)
	{
		MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		msg.Initialize(param, code);
		MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourID.NO_TYPE, MonoBehaviourID.STAGE_CLIENT_SEND, msg);
	}

	public void InvokeRoomList() { Request((int)RUSH_CODE.UPDATE_ROOM_LIST, PlayerPrefs.GetInt("RoomList")); }
	public void InvokeChallengeRecommendFriend() { Request((int)RUSH_CODE.CHALLENGE_FRINDLIST, 0); }
	public static void InvokeRoomCreate() { Request((int)RUSH_CODE.ROOM_CREATE, 0); }
	public static void InvokeRoomIn() { Request((int)RUSH_CODE.CHECKIN_ROOM, getListIndex()); }
	public static void InvokeReady() { Request((int)RUSH_CODE.READY_CHANGE, 0); }
	public static void InvokeTrackRanking(int trackIndex) { Request((int)RUSH_CODE.GET_TRACK_RANKING, trackIndex); }

	/// <summary>
	/// An AI room (number 0) has no server side: the player (slot 0), the room's AI host and AI
	/// riders in the other slots take the selected room's track and mode into the waiting room,
	/// which counts down at once for the player as its guest (a host of an earlier room included).
	/// Each rider's name differs from the others': rows are matched by name.
	/// </summary>
	public static void InvokeAIRoomIn()
	{
		userData data = userData.Instance;
		var room = data.mRoomDataDict[getListIndex()];
		data.mWaitRoomData.TrackNumber = room.TrackNumber;
		data.mWaitRoomData.GameMode = room.GameMode;
		KartOptions o = KartOptions.Instance;
		data.mUserDataDict.Clear();
		data.mUserDataDict.Add(0, new MultiUserData(false, o.DefaultUserSN, o.DefaultUserName, o.Character, o.Kart, o.ItemHand, o.ItemHead, o.ItemKart, o.ItemFace, 1, o.RushPoint, 0, (int)LOCATION.HOST, o.Lucci));
		for (int slot = 1; slot < KartManager.MAX_MULTIKART; ++slot)
		{
			string name = room.Name;
			while (data.mUserDataDict.Values.Any(u => u.Name == name)) name = userData.RandomRiderName();
			data.mUserDataDict.Add(slot, new MultiUserData(true, string.Empty, name, 0, 0, 255, 255, 255, 255, 1, 0, slot, (int)LOCATION.NOT_IN_ROOM, 0));
		}
		KartManager.PLAYER_KART_IDX = 0;
		RushNetworkManager.Inst.RushServer.Mode = RushSessionMode.CLIENT;
		SetCurrentMenu((int)SUBMENU_CONTENTS_STR.MP_WAITINGROOM);
	}

	/// <summary>Opens the challenge menu in accept mode for the challenge just accepted, one row for each of its racers.</summary>
	public void changeToAcceptChallenge()
	{
		KartOptions.Instance.launchchallenge = false;
		SetCurrentMenu((int)SUBMENU_CONTENTS_STR.CHALLENGE);
		listController((int)SUBMENU_CONTENTS_STR.CHALLENGE, RushPacketFactory.Inst.getAcceptChallengePacket.groupCount);
	}

	/// <summary>Shows the next queued present.</summary>
	public static void Present()
	{
		popupManager.Instance.ShowMessageBox(3, KartOptions.Instance.PresentQueue.Dequeue().ToString(), SysTextManager.Inst.GetText("MAIN_EVENT_POPUP"), "Present");
	}

	/// <summary>Asks for the speed champion ranking; the answer opens its window (openSpeedChampionRanking).</summary>
	public static void initSpeedChampionRanking()
	{
		Request((int)RUSH_CODE.GET_SPEED_CHAMPO_RANK, 0);
	}

	/// <summary>Opens the speed champion ranking, unless it is open, with the week's track and time left the answer gave.</summary>
	public static void openSpeedChampionRanking()
	{
		if (KartOptions.Instance.speedChampionRank != null) return;
		KartOptions.Instance.speedChampionRank = playPrefab("comp_speedchampion_ranking");
		KartOptions.Instance.speedChampionRankScript = KartOptions.Instance.speedChampionRank.GetComponentInChildren<comp_speedchampion_ranking>();
	}

	public static void removeSpeedChampionRanking()
	{
		removePrefab("comp_speedchampion_ranking");
		KartOptions.Instance.speedChampionRank = null;
		KartOptions.Instance.speedChampionRankScript = null;
	}

	/// <summary>type 0 sets the character, 1 the kart; the server is told, and the viewer shows the new loadout.</summary>
	public static void ChangeKartCharacter(int type, int assetId)
	{
		if (type == 0) KartOptions.Instance.Character = assetId;
		else KartOptions.Instance.Kart = assetId;
		Request((int)RUSH_CODE.CHANGE_KART_CHARACTER, type);
		RefreshViewer();
	}

	/// <summary>Puts the item on (or takes it off) the slot its Wear value names: 0 hand, 1 head, 2 face, 3 kart.</summary>
	public static void WearItem(int parentType, int assetId, bool wear)
	{
		int slot = int.Parse(ItemAssetDefinitionManager.Instance.GetXmlDataById("Wear", assetId));
		int value = wear ? assetId : 255;
		KartOptions o = KartOptions.Instance;
		switch (slot)
		{
			case 0: if (wear || o.ItemHand == assetId) o.ItemHand = value; break;
			case 1: if (wear || o.ItemHead == assetId) o.ItemHead = value; break;
			case 2: if (wear || o.ItemFace == assetId) o.ItemFace = value; break;
			case 3: if (wear || o.ItemKart == assetId) o.ItemKart = value; break;
		}
		RefreshViewer();
	}

	/// <summary>Saves the loadout where a race reloads it (KartOptions.ReloadEquipment) and shows it in the viewer.</summary>
	static void RefreshViewer()
	{
		KartOptions o = KartOptions.Instance;
		o.SaveRegistry();
		TmpKartViewer.Instance.ChangeKartCharacter((byte)o.Kart, (byte)o.Character, (byte)o.ItemHand, (byte)o.ItemHead, (byte)o.ItemFace, (byte)o.ItemKart);
	}

	/// <summary>
	/// Bonus percent (kind 0 rp, 1 lucci) of the worn character, kart and items with assetId put
	/// in place of the worn asset of its type (items: of its Wear slot).
	/// </summary>
	public static float GetTotalItemPercent(int assetType, int assetId, int kind)
	{
		KartOptions o = KartOptions.Instance;
		int character = o.Character, kart = o.Kart;
		int[] items = { o.ItemHand, o.ItemHead, o.ItemFace, o.ItemKart };
		if (assetType == (int)AssetType.CHARACTER) character = assetId;
		else if (assetType == (int)AssetType.KART) kart = assetId;
		else if (assetType == (int)AssetType.ITEM) items[int.Parse(ItemAssetDefinitionManager.Instance.GetXmlDataById("Wear", assetId))] = assetId;
		string node = kind == 0 ? "Rp" : "Lucci";
		float total = Percent(CharacterAssetDefinitionManager.Instance.GetXmlDataById(node, character))
			+ Percent(KartAssetDefinitionManager.Instance.GetXmlDataById(node, kart));
		foreach (int item in items)
			if (item != 255) total += Percent(ItemAssetDefinitionManager.Instance.GetXmlDataById(node, item));
		return total;
	}

	static float Percent(string value)
	{
		float f;
		return float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f * 100 : 0f;
	}
}
