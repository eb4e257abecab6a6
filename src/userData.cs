using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Multiplayer and ranking data from the server: the room list (ten rooms, AI rooms fill the rest),
/// the waiting room and its users by slot, track rankings keyed track * 10 + mode, the week and
/// month rankings, and the rewards of the last race.
/// </summary>
public class userData
{
	public const int MAX_ROOM = 10;
	public const int MAX_TOP_RANK = 5;

	public class RoomData
	{
		public long RoomNumber;
		public long RoomTicket;
		public string Name = string.Empty;
		public int RushPoint;
		public int TrackNumber;
		public int GameMode;
		public int UserCount;
		public int UserWin;
		public int UserLose;
		public List<RoomListPacket.User> Friend = new List<RoomListPacket.User>();
	}

	public class WaitRoomData
	{
		public long RoomNumber;
		public long RoomTicket;
		public int TrackNumber;
		public int GameMode;
		public int MyLocation;
		public bool bInGame;
	}

	public class RankingData
	{
		public int myRanking;
		public int myRecord;
		public string[] UserName = new string[MAX_TOP_RANK];
		public int[] UserRecord = new int[MAX_TOP_RANK];
	}

	public static userData instance_ = null;
	public static userData Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new userData();
				instance_.Initialize();
			}
			return instance_;
		}
	}

	public Dictionary<int, RoomData> mRoomDataDict = new Dictionary<int, RoomData>();
	public WaitRoomData mWaitRoomData = new WaitRoomData();
	public Dictionary<int, MultiUserData> mUserDataDict = new Dictionary<int, MultiUserData>();
	public Dictionary<int, RankingData> mRankingDataDict = new Dictionary<int, RankingData>();
	public List<RushChallengeRanking.RankingInfo> weekRanking = new List<RushChallengeRanking.RankingInfo>();
	public List<RushChallengeRanking.RankingInfo> monthRanking = new List<RushChallengeRanking.RankingInfo>();
	public bool weekgetranking = false;
	public bool monthgetranking = false;
	public int myweekranking = 0;
	public int mymonthranking = 0;
	public int RewardLucci = 0;
	public int RewardRP = 0;

	public void Initialize()
	{
		mRoomDataDict.Clear();
		for (int i = 0; i < MAX_ROOM; ++i)
			mRoomDataDict[i] = new RoomData();
		mWaitRoomData = new WaitRoomData();
		mUserDataDict.Clear();
		mRankingDataDict.Clear();
	}

	/// <summary>
	/// Fills the rooms from start to the last with AI rooms (room number 0) on a random track and mode.
	/// </summary>
	public void AIRoomCreate(int start)
	{
		for (int i = start; i < MAX_ROOM; ++i)
		{
			RoomData room = mRoomDataDict[i];
			room.RoomNumber = 0;
			room.TrackNumber = Random.Range(0, TrackAssetDefinitionManager.Instance.GetAssetCount());
			room.GameMode = Random.Range(0, 2);
			room.Name = RandomRiderName();
			room.RushPoint = 0;
			room.UserCount = 1;
			room.UserWin = 0;
			room.UserLose = 0;
			room.Friend.Clear();
		}
	}

	/// <summary>The name of a character picked at random, as an AI rider's.</summary>
	public static string RandomRiderName()
	{
		return TextManager.Instance.getValue(TextKind.CHARACTER, Random.Range(0, CharacterAssetDefinitionManager.Instance.GetAssetCount()), "Name");
	}

	public void setMyRanking(int key, int rank, int record)
	{
		RankingData data = GetRanking(key);
		data.myRanking = rank;
		data.myRecord = record;
	}

	public void setTopRanking(int key, int rank, string userName, int record)
	{
		if (rank < 1 || rank > MAX_TOP_RANK)
			return;
		RankingData data = GetRanking(key);
		data.UserName[rank - 1] = userName;
		data.UserRecord[rank - 1] = record;
	}

	private RankingData GetRanking(int key)
	{
		if (!mRankingDataDict.ContainsKey(key))
			mRankingDataDict[key] = new RankingData();
		return mRankingDataDict[key];
	}

	public int getFriendCount(int list)
	{
		return list == (int)enLIST.Friend ? KartOptions.Instance.FriendsInfo.Count : 0;
	}

	public bool isFriendRelation(int userId)
	{
		return KartOptions.Instance.FriendsInfo.Exists(f => f.UserID == userId);
	}

	/// <summary>
	/// Sets up the multiplayer race from the waiting room: track, mode and a kart for each user by
	/// slot (this player's slot becomes PLAYER_KART_IDX), then asks for their asset bundles.
	/// </summary>
	public void LoadResources()
	{
		GameParameter param = KartManager.Instance.parameter_;
		param.track_ = (byte)mWaitRoomData.TrackNumber;
		param.gameMode_ = (GameMode)mWaitRoomData.GameMode;
		// The room's track gives the laps, kept as the single race keeps them (GoCourse.MaxLap).
		param.maxLap_ = ((TrackAssetDefinition)TrackAssetDefinitionManager.Instance.GetAssetDefinition(param.track_)).MaxLap;
		param.random = Random.Range(0, 1000);
		param.newmaxLap_ = param.maxLap_ + param.random;
		for (int i = 0; i < param.kart_.Length; ++i)
			param.kart_[i] = null;

		List<string> bundles = new List<string>();
		TrackAssetDefinitionManager.Instance.GetAssets(param.track_, ref bundles);
		foreach (MultiUserData user in mUserDataDict.Values)
		{
			if (user.IsDisconnect || user.Slot < 0 || user.Slot >= param.kart_.Length)
				continue;
			bool me = user.UserID == KartOptions.Instance.DefaultUserSN;
			if (me)
				KartManager.PLAYER_KART_IDX = user.Slot;
			string shadow = KartAssetDefinitionManager.Instance.GetXmlDataById("Shadow", user.Kart);
			KartParameter kart = new KartParameter((byte)user.Kart, (byte)(shadow == null ? 0 : int.Parse(shadow)), (byte)user.Character, user.Name,
				me ? PlayerType.PLAYER : PlayerType.NET, string.Empty, (byte)user.ItemHand, (byte)user.ItemHead, (byte)user.ItemFace, (byte)user.ItemKart);
			kart.index_ = (byte)KartAssetDefinitionManager.Instance.GetAssetIndexById(kart.body_);
			param.kart_[user.Slot] = kart;
			KartAssetDefinitionManager.Instance.GetAssets(kart.index_, ref bundles);
			CharacterAssetDefinitionManager.Instance.GetAssetsById(kart.character_, ref bundles);
		}
		foreach (string id in bundles)
			ResourceLoader.Instance.RequestAssetBundle(id);
	}
}
