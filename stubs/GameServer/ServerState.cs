// Stand-in for the game's server data: the users, friends, messages, rooms, records and challenges
// that the requests read and change, kept in memory for as long as the server runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

class Item
{
    public int PurchasedId, ProductId, Remain;
    public short Type, AssetId;
    public byte UseType;
}

class Message
{
    public long Idx;
    public int From;
    public byte Type;
    public string Text, Par, Time;
    public byte Power;
}

class User
{
    public int Id;
    public string SN, Name;
    public long PhotoId, SessionKey, Ticket;
    public short Character, Kart;
    public List<short[]> Wear = new List<short[]>(); // equipped (type, id) pairs
    public int Lucci = 1000, Silver, RushPoint, Win, Lose, ClearedMission, LastSpeedRank = -1, LastSpeedWeek;
    public string MissionReward; // the reward set (Reward1 a first clear, Reward2 a later one) of the mission just cleared, paid with its compensation
    public int Power = ServerState.MAX_POWER, BuyPowers, FriendLimitRaises, AttendDays;
    public DateTime LastAttend;
    public Dictionary<int, int[]> Records = new Dictionary<int, int[]>(); // track*10+mode -> time, day
    public List<int> Friends = new List<int>();
    public Dictionary<int, DateTime> GiftedOn = new Dictionary<int, DateTime>();
    public List<Item> Items = new List<Item>();
    public List<Message> Messages = new List<Message>();
    public List<int[]> Presents = new List<int[]>(); // gift type, present type, product id
    public List<KeyValuePair<DateTime, int>> ChallengePoints = new List<KeyValuePair<DateTime, int>>();

    public int FriendLimit { get { return ServerState.FRIEND_LIMIT + 5 * FriendLimitRaises; } }

    // The rank of each user in the challenge ranking of each type as this user was last sent it.
    Dictionary<(byte, int), int> shownRanks = new Dictionary<(byte, int), int>();

    /// <summary>The places a user rose (positive) or fell since this user last saw that ranking; 0 the first time.</summary>
    public int RankChange(byte type, int id, int rank)
    {
        int old;
        int change = shownRanks.TryGetValue((type, id), out old) ? old - rank : 0;
        shownRanks[(type, id)] = rank;
        return change;
    }

    /// <summary>Equipped item of an item type's slot (type % 10: 0 hand, 1 head, 2 face, 3 kart), 255 none.</summary>
    public int WearOf(int slot)
    {
        foreach (short[] w in Wear) if (w[0] % 10 == slot) return w[1];
        return 255;
    }
}

class Member
{
    public User User;
    public Connection Conn;
    public byte Slot, Ready;
}

class Room
{
    public long Number, Ticket;
    public short Track;
    public byte Mode;
    public bool Started;
    public string HostSN;
    public int Warnings;
    public List<Member> Members = new List<Member>();
    public Dictionary<string, int[]> Results; // SN -> rank, time of the last game
    public Dictionary<string, Dictionary<string, int[]>> Reports = new Dictionary<string, Dictionary<string, int[]>>(); // reporter SN -> its race end report
}

class Challenge
{
    public int Group;
    public User Creator;
    public byte Mode;
    public short Track;
    public DateTime End;
    public List<int> Targets = new List<int>();
    public List<int> Acceptors = new List<int>();
    public Dictionary<int, int> Places = new Dictionary<int, int>(); // taker id -> place in the race (1 first, 0 none)
}

class Product
{
    public int ProductId, AssetId, AssetType, Cnt, Period, Price, Currency;
    public byte UseType;
    public string Asset;
}

class ServerState
{
    public const int MAX_POWER = 5, FRIEND_LIMIT = 20, MAX_ROOM_USERS = 6, CURRENCY_LUCCI = 1, PRESENT_ITEM = 0;
    public const int LIMIT_RAISE_SILVER = 10, POWER_SILVER = 10, MAX_LIMIT_RAISES = 5;
    public static readonly int[] RankLucci = { 20, 10, 5 }, RankRP = { 10, 5, 2 };
    public static readonly int[] AttendTypes = { 1, 2, 1, 2, 1, 2, 1 }, AttendValues = { 100, 10, 200, 20, 300, 30, 500 };
    // Speed champion award tiers: first rank, last rank, type as the client reads it (1 product id, 2 Lucci, 3 diamonds), the product or amount.
    public const int AWARD_PRODUCT = 1, AWARD_LUCCI = 2, AWARD_DIAMOND = 3;
    public static readonly int[][] SpeedAwards = { new[] { 1, 1, AWARD_LUCCI, 500 }, new[] { 2, 3, AWARD_PRODUCT, 1 }, new[] { 4, 10, AWARD_DIAMOND, 30 }, new[] { 11, 50, AWARD_LUCCI, 100 } };

    public List<User> Users = new List<User>();
    public List<Room> Rooms = new List<Room>();
    public List<Challenge> Challenges = new List<Challenge>();
    public Dictionary<long, byte[]> Photos = new Dictionary<long, byte[]>();
    public Dictionary<int, Product> Products = new Dictionary<int, Product>();
    public List<int> Tracks = new List<int>();
    public List<KeyValuePair<int, string>> Characters = new List<KeyValuePair<int, string>>(); // id, asset
    public Dictionary<int, XElement> Missions = new Dictionary<int, XElement>();
    public Random Random = new Random();
    // The notices sent after each game login: type 1 scrolls on the menu's top line in turn, type 2 after them.
    public List<KeyValuePair<byte, string>> Notices = new List<KeyValuePair<byte, string>>
    {
        new KeyValuePair<byte, string>(1, "Server notice: races and rooms are open."),
        new KeyValuePair<byte, string>(2, "Server notice: the speed champion ranking starts anew each week."),
    };
    long nextIdx_ = 1;

    public ServerState()
    {
        string xml = FindXml();
        if (xml == null) return;
        foreach (XElement p in Load(xml, "Productdefinition.xml"))
        {
            Product product = new Product
            {
                ProductId = Int(p, "Productid"), AssetId = Int(p, "Id"), AssetType = Int(p, "Type"), UseType = (byte)Int(p, "Itemtype"), Asset = (string)p.Element("Asset"),
                Cnt = Int(p, "Cnt"), Period = Int(p, "Period"), Price = Int(p, "Price"), Currency = Int(p, "Currency"),
            };
            Products[product.ProductId] = product;
        }
        Tracks = Load(xml, "Trackdefinition.xml").Select(t => Int(t, "Id")).ToList();
        Characters = Load(xml, "CharacterDefinition.xml").Select(c => new KeyValuePair<int, string>(Int(c, "Id"), (string)c.Element("Asset"))).ToList();
        Missions = Load(xml, "MissionDefinition.xml").ToDictionary(m => Int(m, "Id"));
    }

    static string FindXml()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string xml = Path.Combine(d.FullName, "Resources", "Xml");
                if (Directory.Exists(xml)) return xml;
            }
        }
        return null;
    }

    static IEnumerable<XElement> Load(string dir, string file)
    {
        string path = Path.Combine(dir, file);
        return File.Exists(path) ? XDocument.Load(path).Root.Elements() : Enumerable.Empty<XElement>();
    }

    static int Int(XElement e, string name)
    {
        int v;
        return int.TryParse((string)e.Element(name), out v) ? v : 0;
    }

    public long NextIdx() { return nextIdx_++; }

    public User BySN(string sn) { return Users.FirstOrDefault(u => u.SN == sn); }
    public User ById(int id) { return Users.FirstOrDefault(u => u.Id == id); }
    public User ByName(string name) { return Users.FirstOrDefault(u => u.Name == name); }
    public User BySession(long key) { return Users.FirstOrDefault(u => u.SessionKey == key && key != 0); }

    public User Login(string sn)
    {
        User u = BySN(sn);
        if (u == null)
        {
            // A new player has no rider name until the client's rider-name prompt saves one.
            u = new User { Id = Users.Count + 1, SN = sn, Name = string.Empty };
            // A new player's welcome present is the first product on sale.
            if (Products.Count > 0) u.Presents.Add(new[] { 1, PRESENT_ITEM, Products.Keys.Min() });
            Users.Add(u);
        }
        u.SessionKey = NextIdx();
        u.Ticket = Random.NextInt64(1, long.MaxValue);
        return u;
    }

    /// <summary>Keeps the best (lowest) time of a track and mode.</summary>
    public void SaveRecord(User u, int track, int mode, int time)
    {
        int[] old;
        if (time <= 0) return;
        if (!u.Records.TryGetValue(track * 10 + mode, out old) || time < old[0])
        {
            u.Records[track * 10 + mode] = new[] { time, (int)(DateTime.UtcNow - DateTime.UnixEpoch).TotalDays };
        }
    }

    /// <summary>Users with a record on the key, best first.</summary>
    public List<User> Ranked(IEnumerable<User> users, int key)
    {
        return users.Where(u => u.Records.ContainsKey(key)).OrderBy(u => u.Records[key][0]).ThenBy(u => u.Id).ToList();
    }

    /// <summary>A packed record (minutes, seconds, hundredths, "00") as m:ss.xx.</summary>
    public static string TimeText(int record)
    {
        return string.Format("{0}:{1:00}.{2:00}", record / 1000000, record / 10000 % 100, record / 100 % 100);
    }

    /// <summary>The Lucci and RP of a race's rank; a multiplayer race also counts a win or a loss.</summary>
    public void Reward(User u, int rank, bool multi)
    {
        if (rank >= 1 && rank <= RankLucci.Length)
        {
            u.Lucci += RankLucci[rank - 1];
            u.RushPoint += RankRP[rank - 1];
        }
        if (multi && rank == 1) u.Win++;
        else if (multi) u.Lose++;
    }

    /// <summary>The RP and Lucci (the first two entries) of a mission's reward set.</summary>
    public void PayMission(User u, int mission, string set)
    {
        string[] reward = ((string)Missions[mission].Element(set)).Split(',');
        u.RushPoint += int.Parse(reward[0]);
        u.Lucci += int.Parse(reward[1]);
    }

    public void UsePower(User u)
    {
        if (u.Power > 0) u.Power--;
    }

    public void AddPoints(User u, int points)
    {
        u.ChallengePoints.Add(new KeyValuePair<DateTime, int>(DateTime.UtcNow, points));
    }

    public int WeekPoints(User u) { return u.ChallengePoints.Where(p => p.Key >= WeekStart()).Sum(p => p.Value); }
    public int MonthPoints(User u) { DateTime n = DateTime.UtcNow; return u.ChallengePoints.Where(p => p.Key >= new DateTime(n.Year, n.Month, 1)).Sum(p => p.Value); }

    public int WeekId { get { return (int)((DateTime.UtcNow - DateTime.UnixEpoch).TotalDays / 7); } }
    public DateTime WeekStart() { return DateTime.UnixEpoch.AddDays(WeekId * 7); }
    public int WeekTrack { get { return Tracks.Count == 0 ? 0 : Tracks[WeekId % Tracks.Count]; } }

    /// <summary>Best time this week on the week's track, in any mode; 0 when none.</summary>
    public int SpeedTime(User u)
    {
        int day = (int)(WeekStart() - DateTime.UnixEpoch).TotalDays;
        return u.Records.Where(r => r.Key / 10 == WeekTrack && r.Value[1] >= day).Select(r => r.Value[0]).DefaultIfEmpty(0).Min();
    }

    public List<User> SpeedRanked(IEnumerable<User> users)
    {
        return users.Where(u => SpeedTime(u) > 0).OrderBy(SpeedTime).ThenBy(u => u.Id).ToList();
    }

    public Item AddItem(User u, Product p)
    {
        Item item = new Item
        {
            PurchasedId = (int)NextIdx(), ProductId = p.ProductId, Type = (short)p.AssetType, AssetId = (short)p.AssetId,
            UseType = p.UseType, Remain = p.Period > 0 ? p.Period * 86400 : p.Cnt,
        };
        u.Items.Add(item);
        return item;
    }

    public Room RoomOf(User u) { return Rooms.FirstOrDefault(r => r.Members.Any(m => m.User == u)); }
}
