/*
 * Created lazily on first access to Instance, which at once copies the values stored in
 * PlayerPrefs over the field defaults. Lasting settings move only through the
 * LoadRegistry/SaveRegistry pair, but per-track best times and win counts are packed into two byte
 * arrays, one slot per (track, game mode), and stored as Base64 strings. ReloadEquipment rereads
 * the saved equipment and CheckItem then fits it to GarageManager's owned items. Photos sit in an
 * in-memory cache by id and are written to files only on request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's options and state. LoadRegistry/SaveRegistry keep the lasting values in PlayerPrefs
/// (a stored value wins over the one in memory); the versions are read and written there directly,
/// so a later LoadRegistry keeps what InitScene and EULAScene set. Photos are kept as files in
/// PhotoDir (iOSUtil.GetAllPhoto reads them back).
/// </summary>
public class KartOptions
{
	public const int MAX_STRANGERINFO_NUM = 20;

	public class StartItemState
	{
		public int iBoosterStartId;
		public int iBoostTimeId;
		public int iN2OStrengthId;
	}

	public static KartOptions instance_ = null;
	public static KartOptions Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new KartOptions();
				// LoadRegistry runs once, right after construction, so stored values replace the
				// field initializers; an instance made elsewhere with new would keep the bare
				// defaults until LoadRegistry is called.
				instance_.LoadRegistry();
			}
			return instance_;
		}
	}

	/// <summary>
	/// Evaluated once, when the instance is built, so it stays true for the whole run even after
	/// SaveRegistry writes UserSN; the next start sees the key and reports false.
	/// </summary>
	private readonly bool isFirstRun_ = PlayerPrefs.GetString("UserSN", null) == null;
	private readonly Dictionary<long, byte[]> photos_ = new Dictionary<long, byte[]>();
	/// <summary>
	/// Four bytes per (track, mode) slot holding a float in seconds, at offset (track *
	/// GameMode.SIZE + mode) * 4; empty until SetBestTime grows it.
	/// </summary>
	private byte[] bestTimes_ = new byte[0];
	/// <summary>
	/// One byte per (track, mode) slot at track * GameMode.SIZE + mode; grown on demand by
	/// SetWinCounter.
	/// </summary>
	private byte[] winCounters_ = new byte[0];

	// saved
	public string DefaultUserName = string.Empty;
	public string DefaultUserSN = string.Empty;
	public string DefaultLanguage = "en";
	public int Controller = -1;
	public bool Bgm = true;
	public int EulaAgreed = 0;
	public int EulaNext = 0;
	public int IsCyletixUser = 0;
	public int MultiWin = 0;
	public int MultiLose = 0;
	public int TotalClearedMission = 0;
	public int LastClearedMission = 0;
	public int MissionDataSaved = 0;
	public int Kart = 0;
	public int Character = 0;
	/// <summary>
	/// Worn item slots hold an item asset id, or 0xFF for none, the same 255 that
	/// MENUScript.WearItem writes on taking an item off.
	/// </summary>
	public int ItemHand = (int)ITEM_HAND.CHARACTER_DEFAULT;
	public int ItemHead = (int)ITEM_HEAD.CHARACTER_DEFAULT;
	public int ItemFace = (int)ITEM_FACE.CHARACTER_DEFAULT;
	public int ItemKart = (int)ITEM_KART.KART_DEFAULT;
	public int SelectItemTrack = 0;
	public int SelectSpeedTrack = 0;
	public int SelectMissionTrack = 0;
	/// <summary>
	/// Stored as a decimal string, since PlayerPrefs keeps only ints, floats and strings.
	/// </summary>
	public long photoid = 0;

	/// <summary>
	/// These bypass LoadRegistry and SaveRegistry: each get reads PlayerPrefs and each set writes
	/// it at once, so no in-memory copy can go stale.
	/// </summary>
	public string KartVersion { get { return PlayerPrefs.GetString("KartVersion"); } set { PlayerPrefs.SetString("KartVersion", value); } }
	public string EulaVersion { get { return PlayerPrefs.GetString("EulaVersion"); } set { PlayerPrefs.SetString("EulaVersion", value); } }
	public string NoticeVersion { get { return PlayerPrefs.GetString("NoticeVersion"); } set { PlayerPrefs.SetString("NoticeVersion", value); } }

	// this run only
	public string ApplicationID = "kartrush";
	public string ProgramVersion = "1.0";
	public string Token = string.Empty;
	public string OldUserName = string.Empty;
	public string SendUserName = string.Empty;
	public string FindName = string.Empty;
	public string CharegeNotifyIP = string.Empty;
	public string ChargeNotifyPort = string.Empty;
	public int CharID = 0;
	public int Lucci = 0;
	public int Silver = 0;
	public int RushPoint = 0;
	public int NXMPStatus = 0;
	public int FriendTote = 0;
	public int CheckHeartTime = 60;
	public long TimeTick = 0;
	/// <summary>
	/// MENUScript.SetCurrentMenu writes each menu position it opens here.
	/// </summary>
	public int SelectedMenu = ZSMENUTYPE.TYPE_MAIN_MENU;
	public int TreasureId = 0;
	public int DeleteFriendID = 0;
	public long messageIdx = 0;
	public int length = 0;
	public int buypowers = 0;
	public int current_power = 0;
	public int current_weekly_challengepoint = 0;
	public byte addfriendlimits = 0;
	public int addfriendIndex = -1;
	public bool addfriendResult = false;
	public bool firstlogin = false;
	public bool launchchallenge = false;
	public bool needselect = false;
	public bool needdeductpower = false;
	public bool IsResetItem = false;
	public int m_bBuyStartItemResult = 0;
	public StartItemState m_StartItemState = new StartItemState();
	public List<int> m_ItemReceived = new List<int>();
	public byte[] myPhotoString = new byte[0];
	public List<long> needgetphotoid = new List<long>();
	public List<GLoginPacket.SFriendsInfo> FriendsInfo = new List<GLoginPacket.SFriendsInfo>();
	public List<FindFriendPacket.findFriendInfo> FindFriendInfos = new List<FindFriendPacket.findFriendInfo>();
	public Dictionary<int, GetStrangerInfoPacket.SStrangerInfo> StrangersInfos = new Dictionary<int, GetStrangerInfoPacket.SStrangerInfo>();
	public Dictionary<int, List<MessageInfo>> DicChatInfos = new Dictionary<int, List<MessageInfo>>();
	public Dictionary<int, List<MessageInfo>> StrangerChatInfos = new Dictionary<int, List<MessageInfo>>();
	public List<AwardPacket.award> awardInfos = new List<AwardPacket.award>();
	public Queue<int> GiftType = new Queue<int>();
	public Queue<int> PresentMoney = new Queue<int>();
	public Queue<string> PresentQueue = new Queue<string>();
	public GameObject friendList;
	public comp_friendList friendlist_scrpit;
	public GameObject speedChampionRank;
	public comp_speedchampion_ranking speedChampionRankScript;

	public bool IsFirstRun()
	{
		return isFirstRun_;
	}

	public bool IsDefaultUserNameSet()
	{
		return DefaultUserName != string.Empty;
	}

	/// <summary>
	/// Every read passes the current field as its default, so a key that was never saved leaves the
	/// field as it is.
	/// </summary>
	public void LoadRegistry()
	{
		DefaultUserName = PlayerPrefs.GetString("UserName", DefaultUserName);
		DefaultUserSN = PlayerPrefs.GetString("UserSN", DefaultUserSN);
		DefaultLanguage = PlayerPrefs.GetString("Language", DefaultLanguage);
		Controller = PlayerPrefs.GetInt("Controller", Controller);
		Bgm = PlayerPrefs.GetInt("Bgm", Bgm ? 1 : 0) == 1;
		EulaAgreed = PlayerPrefs.GetInt("EulaAgreed", EulaAgreed);
		EulaNext = PlayerPrefs.GetInt("EulaNext", EulaNext);
		IsCyletixUser = PlayerPrefs.GetInt("IsCyletixUser", IsCyletixUser);
		MultiWin = PlayerPrefs.GetInt("MultiWin", MultiWin);
		MultiLose = PlayerPrefs.GetInt("MultiLose", MultiLose);
		TotalClearedMission = PlayerPrefs.GetInt("TotalClearedMission", TotalClearedMission);
		LastClearedMission = PlayerPrefs.GetInt("LastClearedMission", LastClearedMission);
		MissionDataSaved = PlayerPrefs.GetInt("MissionDataSaved", MissionDataSaved);
		Kart = PlayerPrefs.GetInt("Kart", Kart);
		Character = PlayerPrefs.GetInt("Character", Character);
		ItemHand = PlayerPrefs.GetInt("ItemHand", ItemHand);
		ItemHead = PlayerPrefs.GetInt("ItemHead", ItemHead);
		ItemFace = PlayerPrefs.GetInt("ItemFace", ItemFace);
		ItemKart = PlayerPrefs.GetInt("ItemKart", ItemKart);
		SelectItemTrack = PlayerPrefs.GetInt("SelectItemTrack", SelectItemTrack);
		SelectSpeedTrack = PlayerPrefs.GetInt("SelectSpeedTrack", SelectSpeedTrack);
		SelectMissionTrack = PlayerPrefs.GetInt("SelectMissionTrack", SelectMissionTrack);
		// long.Parse throws a FormatException if the stored text is not a number.
		photoid = long.Parse(PlayerPrefs.GetString("PhotoId", photoid.ToString()));
		// An empty array encodes to an empty string and decodes back to an empty array, so a
		// missing key keeps the arrays empty.
		bestTimes_ = Convert.FromBase64String(PlayerPrefs.GetString("BestTimes", Convert.ToBase64String(bestTimes_)));
		winCounters_ = Convert.FromBase64String(PlayerPrefs.GetString("WinCounters", Convert.ToBase64String(winCounters_)));
	}

	public void SaveRegistry()
	{
		PlayerPrefs.SetString("UserName", DefaultUserName);
		PlayerPrefs.SetString("UserSN", DefaultUserSN);
		PlayerPrefs.SetString("Language", DefaultLanguage);
		PlayerPrefs.SetInt("Controller", Controller);
		PlayerPrefs.SetInt("Bgm", Bgm ? 1 : 0);
		PlayerPrefs.SetInt("EulaAgreed", EulaAgreed);
		PlayerPrefs.SetInt("EulaNext", EulaNext);
		PlayerPrefs.SetInt("IsCyletixUser", IsCyletixUser);
		PlayerPrefs.SetInt("MultiWin", MultiWin);
		PlayerPrefs.SetInt("MultiLose", MultiLose);
		PlayerPrefs.SetInt("TotalClearedMission", TotalClearedMission);
		PlayerPrefs.SetInt("LastClearedMission", LastClearedMission);
		PlayerPrefs.SetInt("MissionDataSaved", MissionDataSaved);
		PlayerPrefs.SetInt("Kart", Kart);
		PlayerPrefs.SetInt("Character", Character);
		PlayerPrefs.SetInt("ItemHand", ItemHand);
		PlayerPrefs.SetInt("ItemHead", ItemHead);
		PlayerPrefs.SetInt("ItemFace", ItemFace);
		PlayerPrefs.SetInt("ItemKart", ItemKart);
		PlayerPrefs.SetInt("SelectItemTrack", SelectItemTrack);
		PlayerPrefs.SetInt("SelectSpeedTrack", SelectSpeedTrack);
		PlayerPrefs.SetInt("SelectMissionTrack", SelectMissionTrack);
		PlayerPrefs.SetString("PhotoId", photoid.ToString());
		PlayerPrefs.SetString("BestTimes", Convert.ToBase64String(bestTimes_));
		PlayerPrefs.SetString("WinCounters", Convert.ToBase64String(winCounters_));
		// Writes the values to disk now, without waiting for the application to quit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Makes the folder that downloaded asset bundles are kept in.
	/// </summary>
	public void LoadAssetFile()
	{
		iOSUtil.SetDownloadAssetPath();
		Directory.CreateDirectory(iOSUtil.DownloadAssetPath);
	}

	/// <summary>
	/// The win counts of a track, one byte a game mode (a copy; Statistics.IncreaseWinCount counts).
	/// </summary>
	public byte[] GetWinCounter(byte track)
	{
		// Always returns a fresh array of GameMode.SIZE bytes, so changing it does not touch the
		// stored counts.
		byte[] counts = new byte[(int)GameMode.SIZE];
		int at = track * (int)GameMode.SIZE;
		// With a SIZE of 3, track 2 covers bytes 6 to 8; if the array is shorter than 9 bytes, the
		// zeroed array is returned as it is.
		if (at + counts.Length <= winCounters_.Length)
			Array.Copy(winCounters_, at, counts, 0, counts.Length);
		return counts;
	}

	public void SetWinCounter(byte track, int mode, byte count)
	{
		int at = track * (int)GameMode.SIZE + mode;
		// Array.Resize keeps the existing bytes and zero-fills the rest, up to the end of this
		// track's slots; tracks skipped over read back as zero wins.
		if (at >= winCounters_.Length)
			Array.Resize(ref winCounters_, (track + 1) * (int)GameMode.SIZE);
		winCounters_[at] = count;
	}

	/// <summary>
	/// The stored best time of a track and mode in seconds, 0 when there is none.
	/// </summary>
	public float GetBestTime(byte track, int mode)
	{
		// With a SIZE of 3, track 1 and mode 2 give (3 + 2) * 4 = 20, so the float is read from
		// bytes 20 to 23 in machine byte order.
		int at = (track * (int)GameMode.SIZE + mode) * 4;
		return at + 4 <= bestTimes_.Length ? BitConverter.ToSingle(bestTimes_, at) : 0.0f;
	}

	public void SetBestTime(byte track, int mode, float time)
	{
		int at = (track * (int)GameMode.SIZE + mode) * 4;
		// Grows the array to cover every mode of this track; the new slots are zero bytes, which
		// GetBestTime reads as 0, meaning no time.
		if (at + 4 > bestTimes_.Length)
			Array.Resize(ref bestTimes_, (track + 1) * (int)GameMode.SIZE * 4);
		BitConverter.GetBytes(time).CopyTo(bestTimes_, at);
	}

	public GhostFilenameInfo GetBestInfo(byte track, int mode)
	{
		float time = GetBestTime(track, mode);
		// A time of 0 or below counts as no record and gives null.
		return time > 0.0f ? new GhostFilenameInfo(time) : null;
	}

	/// <summary>
	/// Keeps the equipment on what the garage holds: a kart or character that is not owned goes
	/// back to the first owned one, and a worn item that is not owned is taken off. Until the
	/// login has brought the server's item list, the garage holds only the defaults, and the
	/// equipment is kept as saved.
	/// </summary>
	public void CheckItem()
	{
		// Until login, GarageManager holds only the defaults, so checking against it would undo
		// the saved equipment.
		if (!iOSUtil.bIsLogin)
			return;
		Dictionary<AssetType, Dictionary<int, RushItemInfo>> items = GarageManager.Instance.myItems;
		// An empty or absent kart list leaves Kart unchanged; otherwise an unowned id is replaced
		// by the first entry in the dictionary's enumeration order.
		if (items.ContainsKey(AssetType.KART) && items[AssetType.KART].Count > 0 && !items[AssetType.KART].ContainsKey(Kart))
			Kart = items[AssetType.KART].Values.First().assetId_;
		if (items.ContainsKey(AssetType.CHARACTER) && items[AssetType.CHARACTER].Count > 0 && !items[AssetType.CHARACTER].ContainsKey(Character))
			Character = items[AssetType.CHARACTER].Values.First().assetId_;
		// Without an ITEM entry the worn items stay as they are; a slot already at 0xFF is looked
		// up too and simply set to 0xFF again.
		if (items.ContainsKey(AssetType.ITEM))
		{
			Dictionary<int, RushItemInfo> worn = items[AssetType.ITEM];
			if (!worn.ContainsKey(ItemHand)) ItemHand = (int)ITEM_HAND.CHARACTER_DEFAULT;
			if (!worn.ContainsKey(ItemHead)) ItemHead = (int)ITEM_HEAD.CHARACTER_DEFAULT;
			if (!worn.ContainsKey(ItemFace)) ItemFace = (int)ITEM_FACE.CHARACTER_DEFAULT;
			if (!worn.ContainsKey(ItemKart)) ItemKart = (int)ITEM_KART.KART_DEFAULT;
		}
	}

	/// <summary>
	/// Before a race: the saved equipment, checked against the garage.
	/// </summary>
	public void ReloadEquipment()
	{
		// Keys that exist override the in-memory values, so equipment changed but not saved is
		// dropped before the check.
		Kart = PlayerPrefs.GetInt("Kart", Kart);
		Character = PlayerPrefs.GetInt("Character", Character);
		ItemHand = PlayerPrefs.GetInt("ItemHand", ItemHand);
		ItemHead = PlayerPrefs.GetInt("ItemHead", ItemHead);
		ItemFace = PlayerPrefs.GetInt("ItemFace", ItemFace);
		ItemKart = PlayerPrefs.GetInt("ItemKart", ItemKart);
		CheckItem();
	}

	/// <summary>
	/// Keeps a photo by id; with save it is also written to the photo folder for the next start.
	/// </summary>
	public void AddPhoto(long id, byte[] image, bool save)
	{
		// A null image is ignored and the cache is left as it was.
		if (image == null)
			return;
		// A repeated id replaces the cached image, and with save also overwrites the file of that
		// id.
		photos_[id] = image;
		if (save)
		{
			// CreateDirectory does nothing when the folder already exists; the file name is the id
			// in decimal, with no extension.
			Directory.CreateDirectory(PhotoDir);
			File.WriteAllBytes(Path.Combine(PhotoDir, id.ToString()), image);
		}
	}

	/// <summary>
	/// The photo of an id (the player's own or a friend's), empty when there is none.
	/// </summary>
	public byte[] GetPhoto(long id, bool mine)
	{
		byte[] image;
		// On a miss, a new empty array is returned instead of null, so callers can check Length.
		return photos_.TryGetValue(id, out image) ? image : new byte[0];
	}

	public static string PhotoDir
	{
		// Lives under Application.persistentDataPath, which is kept between runs of the
		// application.
		get { return Path.Combine(Application.persistentDataPath, "photo"); }
	}
}
