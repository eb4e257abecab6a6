// Stand-in for the game's server logic: one handler per message code reads the request body and
// answers in the layout the client packet's ReadFrom reads, from and into the ServerState.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MID = RushNetworkStateMID;

/// <summary>One request: its link, code and body reader.</summary>
class Req
{
    public Connection Conn;
    public int Code, BodyLength;
    public BinaryReader R;
    public ServerState S;
    public User U { get { return Conn.User; } }

    public void Reply(Action<BinaryWriter> body) { Conn.Send(Code, body); }
    public void Result(int result) { Reply(w => w.Write(result)); }
}

static class Handlers
{
    // Codes the client's packet factory gives packets RushNetworkStateMID has no code for.
    const int GET_STRANGER_INFO = 101, ADD_FRIEND_INFO = 102, SERVER_NOTICE = 103, HEARTBEAT = 104, RELAY_HEARTBEAT = 105, CHARGE = 106,
        CHANGE_CURRENT_POWER = 107, RELAY_ROOM_CREATE = 108, GET_MESSAGES = 109, RECEIVE_MESSAGE = 110, USER_DISCONNECT = 111;
    // Results the client's handlers check.
    const int OK = 0, ETC = 1, NOTEXISTUSER = 2, NOTUSERITEM = 3, NOITEM = 4, NOT_EXIST = 5, CASH_PRODUCT = 7, SECUREFAIL = 9,
        NO_BALANCE = 38, NOT_USER = 1025, LIMIT_REACHED = 1054, ALREADY_FRIEND = 1055, ADD_SELF = 1056, DELETE_SELF = 1057,
        NOT_FRIEND = 1058, GIFT_NOT_FRIEND = 1059, GIFTED_TODAY = 1060, POWER_FULL = 1061, NO_POWER = 1062, LIMIT_MAX = 1065;
    // Equipment slots by item type % 10, as the item definitions' Wear values give them.
    const int HAND = 0, HEAD = 1, FACE = 2, KART = 3;
    // The product asset of a Lucci pack, whose count is the Lucci it adds.
    const string LUCCI_PACK = "lucci";
    // Message types the message list shows: chat, challenge (group id in Par), power gift, notice.
    const int CHAT = 0, CHALLENGE = 1, POWER = 2, NOTICE = 4;
    // The speed champion race's rivals, as many as the client's race and screen read.
    const int SPEED_RIVALS = 5;
    // The speed champion rank the client reads as no rank (RankNum).
    const int UNRANKED = 32767;

    static readonly HashSet<int> Open = new HashSet<int> { MID.LOGIN, MID.GAME_LOGIN, MID.RELAY_LOGIN, MID.GAME_RELOGIN, HEARTBEAT, RELAY_HEARTBEAT };

    static readonly Dictionary<int, Action<Req>> Table = new Dictionary<int, Action<Req>>
    {
        [MID.LOGIN] = Login, [MID.GAME_LOGIN] = GameLogin, [MID.GAME_RELOGIN] = ReLogin, [GET_MESSAGES] = GetMessages, [MID.RELAY_LOGIN] = RelayLogin,
        [HEARTBEAT] = HeartBeat, [RELAY_HEARTBEAT] = HeartBeat,
        [MID.ROOMLIST] = RoomList, [MID.ROOMCREATE] = RoomCreate, [RELAY_ROOM_CREATE] = RelayRoomCreate,
        [MID.ROOM_IN_READY] = CheckIn, [MID.ROOMIN] = RoomIn, [MID.ROOMOUT] = RoomOut,
        [MID.MULTI_CHANGE_TRACK] = TrackChange, [MID.MULTI_CHANGE_GAMEMODE] = ModeChange, [MID.MULTI_CHANGE_READY] = ReadyChange,
        [MID.GAMESTART] = GameStart, [MID.GAMEEND] = GameEnd, [MID.AIGAMEEND] = AIGameEnd, [MID.HOSTWARNING] = HostWarning,
        [MID.GETRECORD] = GetRecord, [MID.UPDATERECORD] = UpdateRecord, [MID.TRACKRANKING] = TrackRanking,
        [MID.PURCHASEITEM] = q => q.Result(SECUREFAIL), [CHARGE] = q => q.Result(SECUREFAIL), [MID.VSCCAMP] = q => q.Result(NOT_EXIST),
        [MID.SINGLECOMPENSATION] = SingleCompensation, [MID.MISSIONDATASAVE2] = MissionSave, [MID.SINGLE_START] = SingleStart,
        [MID.SINGLE_END] = q => q.Reply(null), [MID.USEITEM] = UseItem, [MID.LUCCIITEMBUY] = LucciItemBuy,
        [MID.BUYSTARTITEM] = BuyStartItem, [MID.ATTENDEVENT] = Attend, [MID.PRESENT] = Present, [MID.GARAGE_ITEM] = GarageItem,
        [MID.FRIEND_ADD] = PlatformFriendAdd, [MID.FRIEND_DELETE] = PlatformFriendDelete, [MID.FRIEND_LIST] = PlatformFriendList,
        [MID.RIDERNAME] = RiderName, [MID.TREASURE] = Treasure, [MID.PHOTO] = Photo,
        [MID.RECOMMENDFRIEND] = Recommend, [MID.RECOMFRIEND] = Recommend, [MID.FINDFRIEND] = FindFriend,
        [MID.ADDFRIEND] = AddFriend, [MID.DELETEFRIEND] = DeleteFriend, [MID.ADDFRIENDLIMIT] = AddFriendLimit,
        [MID.GETRANKINGINFO] = ChallengeRanking, [MID.CHANGEKARTCHARATER] = KartCharacterOrItemBuy, [MID.SENDCHATMESSAGE] = ChatOrVerify,
        [MID.CHALLENGERESULT] = ChallengeResult, [MID.CHALLENGERECOMMENDFRIEND] = ChallengeRecommend, [MID.CHALLENGELIST] = ChallengeList,
        [MID.CHALLENGELISTDETAIL] = ChallengeDetail, [MID.ACCEPTCHALLENGE] = AcceptChallenge, [MID.ACCEPTCHALLENGERESULT] = AcceptChallengeResult,
        [MID.GIFTFRIENDPOWER] = GiftPower, [MID.RECEIVEPOWER] = ReceivePower, [MID.BUYPOWER] = BuyPower,
        [MID.AWARDLIST] = AwardList, [MID.SPEEDCHAMPIONRANK] = SpeedRank, [MID.SPEEDCHAMPIONRESULT] = SpeedResult,
        [MID.SPEEDCHAMPIONFRIENDRANK] = SpeedFriendRank, [GET_STRANGER_INFO] = StrangerInfo, [ADD_FRIEND_INFO] = FriendPhoto,
    };

    public static void Handle(Connection c, int code, byte[] packet)
    {
        Req q = new Req { Conn = c, Code = code, BodyLength = packet.Length - 8, S = c.Host.State };
        q.R = new BinaryReader(new MemoryStream(packet, 8, packet.Length - 8));
        Action<Req> handler;
        if (!Table.TryGetValue(code, out handler))
        {
            // A racer's own packet on a relay link goes to the others in the room.
            if (c.Member != null) foreach (Member m in Others(q)) m.Conn.Send(packet);
            else q.Result(ETC);
            return;
        }
        if (q.U == null && !Open.Contains(code))
        {
            // The ranking reply has no result field: before login it is an empty ranking of the asked type.
            if (code == MID.GETRANKINGINFO) { byte type = q.R.ReadByte(); q.Reply(w => { w.Write(type); w.Write(0); w.Write((short)0); }); }
            else q.Result(NOTEXISTUSER);
            return;
        }
        try
        {
            handler(q);
        }
        catch (EndOfStreamException)
        {
            q.Result(ETC);
        }
    }

    public static void Disconnected(GameServerHost host, Connection c)
    {
        if (c.Member != null) Leave(host.State, c, true);
    }

    // ---- wire helpers

    static string Str(BinaryReader r) { return Encoding.UTF8.GetString(r.ReadBytes(r.ReadInt16())); }

    static void Str(BinaryWriter w, string s)
    {
        byte[] b = Encoding.UTF8.GetBytes(s ?? string.Empty);
        w.Write((short)b.Length);
        w.Write(b);
    }

    static void Img(BinaryWriter w, byte[] b)
    {
        b = b ?? new byte[0];
        w.Write((short)b.Length);
        w.Write(b);
    }

    static byte[] PhotoOf(Req q, User u)
    {
        byte[] b;
        return q.S.Photos.TryGetValue(u.PhotoId, out b) ? b : null;
    }

    /// <summary>Character, kart and the head, face, hand and kart items, as the role data lists them.</summary>
    static void Role(BinaryWriter w, User u)
    {
        foreach (int v in new[] { u.Character, u.Kart, u.WearOf(HEAD), u.WearOf(FACE), u.WearOf(HAND), u.WearOf(KART) }) w.Write(v);
    }

    static void Wear(BinaryWriter w, User u)
    {
        w.Write((short)u.Wear.Count);
        foreach (short[] p in u.Wear) { w.Write(p[0]); w.Write(p[1]); }
    }

    /// <summary>Reads the character and the kart into the user's equipment.</summary>
    static void ReadCharacterKart(Req q)
    {
        q.U.Character = q.R.ReadInt16();
        q.U.Kart = q.R.ReadInt16();
    }

    /// <summary>Reads a count of (item type, item id) pairs as the user's equipped items.</summary>
    static void ReadWear(Req q)
    {
        List<short[]> wear = new List<short[]>();
        short n = q.R.ReadInt16();
        for (int i = 0; i < n; i++) wear.Add(new[] { q.R.ReadInt16(), q.R.ReadInt16() });
        q.U.Wear = wear;
    }

    static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

    static bool Online(Req q, User u) { return q.Conn.Host.Of(u).Count > 0; }

    // ---- login

    static void Login(Req q)
    {
        q.R.ReadBytes(4); // Sign-in kind, first run, EULA, LTE
        string sn = Str(q.R);
        if (sn.Length == 0) { q.Result(NOTEXISTUSER); return; }
        User u = q.S.Login(sn);
        q.Conn.User = u;
        q.Reply(w => { w.Write(OK); w.Write(u.SessionKey); Str(w, "127.0.0.1"); w.Write(q.Conn.Host.Port); w.Write(u.Ticket); });
    }

    static void GameLogin(Req q)
    {
        byte kind = q.R.ReadByte();
        User u = q.S.BySession(q.R.ReadInt64());
        if (u == null || u.Ticket != q.R.ReadInt64()) { q.Result(NOTEXISTUSER); return; }
        q.Conn.User = u;
        q.Reply(w =>
        {
            w.Write(OK); Str(w, u.Name); w.Write(u.RushPoint); w.Write(u.Lucci); w.Write(u.Silver); w.Write(u.Win); w.Write(u.Lose);
            w.Write(u.ClearedMission); w.Write(u.Id); // MpCharId: the client compares it with ranking and chat user ids
            Items(w, u);
            Str(w, "127.0.0.1"); w.Write(q.Conn.Host.Port); w.Write(u.FriendLimit); w.Write((int)kind); w.Write(u.PhotoId);
            w.Write((byte)u.Power); w.Write(q.S.WeekPoints(u)); w.Write(u.BuyPowers); w.Write((byte)u.FriendLimitRaises);
            List<User> friends = u.Friends.Select(q.S.ById).ToList();
            w.Write((short)friends.Count);
            foreach (User f in friends)
            {
                w.Write(f.Id); Str(w, f.Name); w.Write(f.PhotoId); w.Write(q.S.WeekPoints(f)); w.Write(f.RushPoint); Role(w, f);
            }
        });
        // The logged-in link gets the server's notices and its first heartbeat, which the client answers.
        foreach (KeyValuePair<byte, string> n in q.S.Notices) q.Conn.Send(SERVER_NOTICE, w => { w.Write(n.Key); Str(w, n.Value); });
        Beat(q.Conn, HEARTBEAT);
    }

    static void ReLogin(Req q)
    {
        User u = q.S.BySession(q.R.ReadInt64());
        if (u == null || u.Ticket != q.R.ReadInt64()) { q.Result(NOTEXISTUSER); return; }
        q.Conn.User = u;
        q.Reply(w =>
        {
            w.Write(OK); w.Write(u.RushPoint); w.Write(u.Lucci); w.Write(u.Win); w.Write(u.Lose); w.Write(u.ClearedMission);
            Str(w, u.Name);
            Items(w, u);
            w.Write(u.Id); w.Write(u.Silver); Str(w, "127.0.0.1"); w.Write(q.Conn.Host.Port);
        });
    }

    static void Items(BinaryWriter w, User u)
    {
        w.Write(u.Items.Count);
        foreach (Item i in u.Items)
        {
            w.Write(i.PurchasedId); w.Write(i.ProductId); w.Write(i.Type); w.Write(i.AssetId); w.Write(i.UseType); w.Write(i.Remain);
        }
    }

    static void RelayLogin(Req q)
    {
        User u = q.S.BySession(q.R.ReadInt64());
        long number = q.R.ReadInt64(), ticket = q.R.ReadInt64();
        Room room = q.S.Rooms.FirstOrDefault(r => r.Number == number && r.Ticket == ticket);
        if (u == null) { q.Result(NOTEXISTUSER); return; }
        if (room == null) { q.Result(NOT_EXIST); return; }
        q.Conn.User = u;
        q.Conn.Relay = true;
        q.Result(OK);
        Beat(q.Conn, RELAY_HEARTBEAT);
    }

    static void HeartBeat(Req q)
    {
        int seconds = Math.Clamp(q.R.ReadInt32(), 0, 60);
        Connection c = q.Conn;
        int code = q.Code;
        // The client sends the next beat on the reply, so the reply waits out the beat's interval.
        Task.Delay(seconds * 1000).ContinueWith(t => Beat(c, code));
    }

    /// <summary>A game or relay heartbeat with the server's time.</summary>
    static void Beat(Connection c, int code) { c.Send(code, w => w.Write(DateTime.UtcNow.Ticks)); }

    // ---- rooms and relay

    static Room MyRoom(Req q) { return q.S.Rooms.FirstOrDefault(r => r.Members.Contains(q.Conn.Member)); }

    static IEnumerable<Member> Others(Req q)
    {
        Room room = MyRoom(q);
        return room == null ? Enumerable.Empty<Member>() : room.Members.Where(m => m != q.Conn.Member).ToList();
    }

    static void Broadcast(Room room, int code, Action<BinaryWriter> body)
    {
        foreach (Member m in room.Members.ToList()) m.Conn.Send(code, body);
    }

    static void RoomList(Req q)
    {
        bool friendsOnly = q.R.ReadByte() == 1;
        List<Room> rooms = q.S.Rooms.Where(r => !r.Started && r.Members.Count > 0 && r.Members.Count < ServerState.MAX_ROOM_USERS
            && (!friendsOnly || r.Members.Any(m => q.U.Friends.Contains(m.User.Id)))).Take(10).ToList();
        q.Reply(w =>
        {
            w.Write(OK);
            w.Write((short)rooms.Count);
            foreach (Room r in rooms)
            {
                User host = q.S.BySN(r.HostSN);
                List<User> friends = r.Members.Select(m => m.User).Where(u => q.U.Friends.Contains(u.Id)).ToList();
                w.Write(r.Number); Str(w, host.Name); w.Write(host.RushPoint); w.Write(r.Track); w.Write(r.Mode);
                w.Write((byte)r.Members.Count); w.Write((byte)ServerState.MAX_ROOM_USERS); w.Write(host.Win); w.Write(host.Lose);
                w.Write((short)friends.Count);
                foreach (User f in friends)
                {
                    w.Write(f.Id); Str(w, f.Name); w.Write(f.RushPoint); w.Write(f.Lucci); w.Write(f.Win); w.Write(f.Lose); w.Write((byte)1);
                }
            }
            w.Write(q.U.Win); w.Write(q.U.Lose);
        });
    }

    static void RoomCreate(Req q)
    {
        Room room = new Room { Number = q.S.NextIdx(), Ticket = q.S.Random.NextInt64(1, long.MaxValue), HostSN = q.U.SN };
        room.Track = q.R.ReadInt16();
        room.Mode = q.R.ReadByte();
        q.S.Rooms.Add(room);
        q.Reply(w => { w.Write(OK); w.Write(room.Number); Str(w, "127.0.0.1"); w.Write(q.Conn.Host.Port); w.Write(room.Ticket); });
    }

    /// <summary>Seats the relay link's user in a room; the room's ticket guarded the relay login, the room-in carries the room list's.</summary>
    static Room Join(Req q)
    {
        long number = q.R.ReadInt64();
        q.R.ReadInt64(); // ticket
        Room room = q.S.Rooms.FirstOrDefault(r => r.Number == number);
        if (room == null || room.Started || room.Members.Count >= ServerState.MAX_ROOM_USERS || q.Conn.Member != null) return null;
        ReadCharacterKart(q);
        ReadWear(q);
        byte slot = 0;
        while (room.Members.Any(m => m.Slot == slot)) slot++;
        q.Conn.Member = new Member { User = q.U, Conn = q.Conn, Slot = slot, Ready = (byte)(room.HostSN == q.U.SN ? 1 : 0) };
        room.Members.Add(q.Conn.Member);
        return room;
    }

    static void RelayRoomCreate(Req q)
    {
        Room room = Join(q);
        if (room == null) { q.Result(NOT_EXIST); return; }
        q.Reply(w => { w.Write(OK); w.Write(q.Conn.Member.Slot); });
    }

    static void CheckIn(Req q)
    {
        long number = q.R.ReadInt64();
        Room room = q.S.Rooms.FirstOrDefault(r => r.Number == number && !r.Started && r.Members.Count < ServerState.MAX_ROOM_USERS);
        if (room == null) { q.Result(NOT_EXIST); return; }
        q.Reply(w => { w.Write(OK); w.Write(room.Number); Str(w, "127.0.0.1"); w.Write(q.Conn.Host.Port); w.Write(room.Ticket); });
    }

    static void MemberInfo(BinaryWriter w, Member m)
    {
        Str(w, m.User.SN); Str(w, m.User.Name); w.Write(m.User.Character); w.Write(m.Ready); w.Write(m.User.RushPoint);
        w.Write(m.User.Kart); w.Write(m.Slot); Wear(w, m.User); w.Write(m.User.Lucci);
    }

    static void RoomIn(Req q)
    {
        Room room = Join(q);
        if (room == null) { q.Result(NOT_EXIST); return; }
        q.Reply(w =>
        {
            w.Write(OK); w.Write(room.Track); w.Write(room.Mode); Str(w, room.HostSN);
            w.Write((short)room.Members.Count);
            foreach (Member m in room.Members) MemberInfo(w, m);
        });
        foreach (Member m in Others(q)) m.Conn.Send(MID.ROOMIN2, w => MemberInfo(w, q.Conn.Member));
    }

    static void RoomOut(Req q)
    {
        if (q.Conn.Member == null) { q.Result(NOT_EXIST); return; }
        q.Result(OK);
        Leave(q.S, q.Conn, false);
    }

    /// <summary>Takes a racer out of its room; the others learn who left and who hosts now.</summary>
    static void Leave(ServerState s, Connection c, bool dropped)
    {
        Member me = c.Member;
        Room room = s.Rooms.FirstOrDefault(r => r.Members.Contains(me));
        c.Member = null;
        if (room == null) return;
        room.Members.Remove(me);
        if (room.Members.Count == 0) { s.Rooms.Remove(room); return; }
        if (room.HostSN == me.User.SN)
        {
            room.HostSN = room.Members[0].User.SN;
            room.Members[0].Ready = 1;
        }
        if (dropped && room.Started) Broadcast(room, USER_DISCONNECT, w => Str(w, me.User.SN));
        Broadcast(room, MID.ROOMOUT2, w => { Str(w, me.User.SN); Str(w, room.HostSN); });
        Settle(s, room);
    }

    static void InRoom(Req q, Action<Room> change, Action<BinaryWriter> body)
    {
        Room room = MyRoom(q);
        if (room == null) { q.Result(NOT_EXIST); return; }
        change(room);
        Broadcast(room, q.Code, w => { w.Write(OK); body(w); });
    }

    static void TrackChange(Req q)
    {
        short track = q.R.ReadInt16();
        InRoom(q, r => r.Track = track, w => w.Write(track));
    }

    static void ModeChange(Req q)
    {
        byte mode = q.R.ReadByte();
        InRoom(q, r => r.Mode = mode, w => w.Write(mode));
    }

    static void ReadyChange(Req q)
    {
        byte ready = q.R.ReadByte();
        InRoom(q, r => q.Conn.Member.Ready = ready, w => { w.Write(ready); Str(w, q.U.SN); });
    }

    static void HostWarning(Req q)
    {
        q.R.ReadInt64();
        short emo = q.R.ReadInt16();
        Room room = MyRoom(q);
        InRoom(q, r => r.Warnings++, w => { Str(w, q.U.SN); w.Write(emo); w.Write((byte)room.Warnings); });
    }

    static void GameStart(Req q)
    {
        Room room = MyRoom(q);
        if (room == null || room.Started || room.HostSN != q.U.SN || room.Members.Any(m => m.Ready == 0)) { q.Result(ETC); return; }
        room.Started = true;
        room.Results = null;
        room.Reports.Clear();
        room.Warnings = 0;
        foreach (Member m in room.Members)
        {
            q.S.UsePower(m.User);
            PushPower(q, m.User);
        }
        Broadcast(room, q.Code, w => { w.Write(OK); w.Write(room.Number); w.Write(room.Track); w.Write(room.Mode); });
    }

    static void PushPower(Req q, User u)
    {
        foreach (Connection c in q.Conn.Host.Of(u)) c.Send(CHANGE_CURRENT_POWER, w => { w.Write((byte)u.Power); w.Write(q.S.WeekPoints(u)); });
    }

    /// <summary>
    /// A racer's report of the race end (each racer's rank and time, in hundredths of a second, as its client saw them);
    /// the race is settled once every racer in the room has reported, and every racer is answered then.
    /// </summary>
    static void GameEnd(Req q)
    {
        q.R.ReadInt64();
        short n = q.R.ReadInt16();
        Dictionary<string, int[]> report = new Dictionary<string, int[]>();
        for (int i = 0; i < n; i++)
        {
            string sn = Str(q.R);
            byte rank = q.R.ReadByte();
            q.R.ReadBytes(4); // character, kart
            report[sn] = new int[] { rank, q.R.ReadInt32() };
        }
        Room room = MyRoom(q);
        if (room == null) { q.Result(NOT_EXIST); return; }
        if (!room.Started) { SendResults(q.S, room, q.Conn); return; }
        room.Reports[q.U.SN] = report;
        Settle(q.S, room);
    }

    /// <summary>
    /// Once every racer in the room has reported: each racer's own report gives its time (one that left
    /// unreported, another's report), and the race ranks the finished by time, then the others by their rank;
    /// each user gets the reward of its rank.
    /// </summary>
    static void Settle(ServerState s, Room room)
    {
        if (!room.Started || room.Members.Any(m => !room.Reports.ContainsKey(m.User.SN))) return;
        Dictionary<string, int[]> entries = new Dictionary<string, int[]>(), own;
        foreach (string sn in room.Reports.Values.SelectMany(r => r.Keys).Distinct().Where(sn => s.BySN(sn) != null))
            entries[sn] = (room.Reports.TryGetValue(sn, out own) && own.ContainsKey(sn) ? own : room.Reports.Values.First(r => r.ContainsKey(sn)))[sn];
        List<string> order = entries.Keys.OrderBy(sn => entries[sn][1] > 0 ? 0 : 1).ThenBy(sn => entries[sn][1] > 0 ? entries[sn][1] : entries[sn][0]).ToList();
        room.Results = order.ToDictionary(sn => sn, sn => new[] { order.IndexOf(sn) + 1, entries[sn][1] });
        room.Started = false;
        foreach (KeyValuePair<string, int[]> p in room.Results) s.Reward(s.BySN(p.Key), p.Value[0], true);
        foreach (Member m in room.Members)
        {
            m.Ready = (byte)(m.User.SN == room.HostSN ? 1 : 0);
            SendResults(s, room, m.Conn);
        }
    }

    static void SendResults(ServerState s, Room room, Connection c)
    {
        Dictionary<string, int[]> results = room.Results ?? new Dictionary<string, int[]>();
        c.Send(MID.GAMEEND, w =>
        {
            w.Write(OK);
            w.Write((short)results.Count);
            foreach (KeyValuePair<string, int[]> p in results)
            {
                User u = s.BySN(p.Key);
                Str(w, p.Key); w.Write(u.RushPoint); w.Write(u.Lucci); w.Write((byte)p.Value[0]); w.Write(p.Value[1]);
                w.Write((byte)(room.Members.Any(m => m.User == u) ? 1 : 0));
            }
            w.Write(c.User.Win); w.Write(c.User.Lose); w.Write((byte)c.User.Power);
        });
    }

    static void AIGameEnd(Req q)
    {
        q.R.ReadInt64();
        q.R.ReadInt16();
        Str(q.R);
        byte rank = q.R.ReadByte();
        ReadCharacterKart(q);
        q.R.ReadInt32();
        ReadWear(q);
        q.S.Reward(q.U, rank, true);
        q.Reply(w => { w.Write(OK); w.Write((short)1); w.Write(q.U.RushPoint); w.Write(q.U.Lucci); w.Write((byte)q.U.Power); });
    }

    // ---- records, single play and missions

    static void GetRecord(Req q)
    {
        q.Reply(w =>
        {
            w.Write(OK);
            w.Write((short)q.U.Records.Count);
            foreach (KeyValuePair<int, int[]> r in q.U.Records) { w.Write((short)(r.Key / 10)); w.Write((byte)(r.Key % 10)); w.Write(r.Value[0]); }
        });
    }

    static void UpdateRecord(Req q)
    {
        Str(q.R);
        short track = q.R.ReadInt16();
        byte mode = q.R.ReadByte();
        q.S.SaveRecord(q.U, track, mode, q.R.ReadInt32());
        q.Result(OK);
    }

    static void TrackRanking(Req q)
    {
        short track = q.R.ReadInt16();
        byte mode = q.R.ReadByte();
        int key = track * 10 + mode;
        List<User> ranked = q.S.Ranked(q.S.Users, key);
        int mine = ranked.IndexOf(q.U) + 1;
        q.Reply(w =>
        {
            w.Write(OK); w.Write(mine); w.Write(track); w.Write(mode); w.Write(mine > 0 ? q.U.Records[key][0] : 0);
            List<User> top = ranked.Take(10).ToList();
            w.Write((short)top.Count);
            for (int i = 0; i < top.Count; i++) { w.Write(i + 1); w.Write(track); w.Write(mode); Str(w, top[i].Name); w.Write(top[i].Records[key][0]); }
        });
    }

    /// <summary>
    /// A mission just cleared (MissionSave) is paid its own reward set; an AI room's race, whose
    /// compensation follows its end, was paid by AIGameEnd.
    /// </summary>
    static void SingleCompensation(Req q)
    {
        short track = q.R.ReadInt16();
        byte mode = q.R.ReadByte();
        q.R.ReadByte(); // level
        q.R.ReadByte(); // rank
        ReadCharacterKart(q);
        q.S.SaveRecord(q.U, track, mode, q.R.ReadInt32());
        ReadWear(q);
        if (q.U.MissionReward != null) q.S.PayMission(q.U, track, q.U.MissionReward);
        q.U.MissionReward = null;
        q.Reply(w => { w.Write(OK); w.Write(q.U.RushPoint); w.Write(q.U.Lucci); w.Write((byte)q.U.Power); });
    }

    static void MissionSave(Req q)
    {
        short track = q.R.ReadInt16();
        q.R.ReadByte(); // mode
        bool cleared = q.R.ReadByte() == 0;
        q.R.ReadByte(); // rank
        ReadCharacterKart(q);
        q.R.ReadInt32();
        ReadWear(q);
        // The track sent is the number of missions cleared with this one.
        q.U.MissionReward = !cleared ? null : track > q.U.ClearedMission ? "Reward1" : "Reward2";
        if (cleared) q.U.ClearedMission = Math.Max(q.U.ClearedMission, track);
        q.Result(OK);
    }

    static void SingleStart(Req q)
    {
        // The client reads no reply of its own for this code; the power change is pushed instead.
        q.S.UsePower(q.U);
        PushPower(q, q.U);
    }

    // ---- items and purchases

    static void GarageItem(Req q)
    {
        q.Reply(w => { w.Write(OK); Items(w, q.U); });
    }

    static void UseItem(Req q)
    {
        q.R.ReadByte();
        Str(q.R);
        int id = q.R.ReadInt32();
        Item item = q.U.Items.FirstOrDefault(i => i.PurchasedId == id && i.Remain > 0);
        if (item == null) { q.Result(NOTUSERITEM); return; }
        if (--item.Remain == 0) q.U.Items.Remove(item);
        q.Reply(w => { w.Write(OK); w.Write(id); w.Write(item.Remain); });
    }

    /// <summary>The result of paying for products: in Lucci for Lucci products, in Silver for the others; a Lucci pack adds its Lucci.</summary>
    static int Pay(Req q, List<int> productIds, List<Item> bought)
    {
        List<Product> products = new List<Product>();
        foreach (int id in productIds)
        {
            Product p;
            if (!q.S.Products.TryGetValue(id, out p)) return NOITEM;
            products.Add(p);
        }
        int lucci = products.Where(p => p.Currency == ServerState.CURRENCY_LUCCI).Sum(p => p.Price);
        int silver = products.Where(p => p.Currency != ServerState.CURRENCY_LUCCI).Sum(p => p.Price);
        if (lucci > q.U.Lucci || silver > q.U.Silver) return NO_BALANCE;
        q.U.Lucci -= lucci;
        q.U.Silver -= silver;
        foreach (Product p in products)
        {
            if (p.Asset == LUCCI_PACK) q.U.Lucci += p.Cnt;
            else bought.Add(q.S.AddItem(q.U, p));
        }
        return OK;
    }

    static void LucciItemBuy(Req q)
    {
        int id = q.R.ReadInt32();
        Product p;
        if (q.S.Products.TryGetValue(id, out p) && p.Currency != ServerState.CURRENCY_LUCCI) { q.Result(CASH_PRODUCT); return; }
        List<Item> bought = new List<Item>();
        int result = Pay(q, new List<int> { id }, bought);
        if (result != OK) { q.Result(result); return; }
        q.Reply(w => { w.Write(OK); w.Write(q.U.Lucci); w.Write(bought[0].PurchasedId); });
    }

    static void BuyStartItem(Req q)
    {
        List<int> ids = new List<int>();
        short n = q.R.ReadInt16();
        for (int i = 0; i < n; i++) ids.Add(q.R.ReadInt32());
        int result = Pay(q, ids, new List<Item>());
        q.Reply(w => { w.Write(result); w.Write(q.U.Lucci); w.Write(q.U.Silver); });
    }

    /// <summary>Code 70 is both the kart/character change (character and kart, two shorts) and the item purchase with a token.</summary>
    static void KartCharacterOrItemBuy(Req q)
    {
        if (q.BodyLength == 4) { ReadCharacterKart(q); q.Reply(null); return; }
        int id = q.R.ReadInt32();
        List<Item> bought = new List<Item>();
        int result = Pay(q, new List<int> { id }, bought);
        if (result != OK) { q.Result(result); return; }
        q.Reply(w => { w.Write(OK); w.Write(q.U.Silver); w.Write(bought.Count > 0 ? bought[0].PurchasedId : 0); w.Write(q.U.Lucci); });
    }

    static void Treasure(Req q)
    {
        int box = q.R.ReadInt32();
        Item item = q.U.Items.FirstOrDefault(i => i.ProductId == box && i.Remain > 0);
        List<Product> prizes = q.S.Products.Values.Where(p => p.ProductId != box).ToList();
        if (item == null || prizes.Count == 0) { q.Result(0); return; }
        if (--item.Remain == 0) q.U.Items.Remove(item);
        Product prize = prizes[q.S.Random.Next(prizes.Count)];
        q.S.AddItem(q.U, prize);
        q.Result(prize.ProductId);
    }

    static void Attend(Req q)
    {
        if (q.U.LastAttend.Date == DateTime.Now.Date) { q.Result(ETC); return; }
        q.U.LastAttend = DateTime.Now;
        q.U.AttendDays = q.U.AttendDays % ServerState.AttendTypes.Length + 1;
        int day = q.U.AttendDays - 1;
        if (ServerState.AttendTypes[day] == 1) q.U.Lucci += ServerState.AttendValues[day];
        else q.U.RushPoint += ServerState.AttendValues[day];
        q.Reply(w =>
        {
            w.Write(OK); w.Write(q.U.AttendDays); w.Write((short)ServerState.AttendTypes.Length);
            for (int i = 0; i < ServerState.AttendTypes.Length; i++) { w.Write(ServerState.AttendTypes[i]); w.Write(ServerState.AttendValues[i]); }
            w.Write(q.U.Lucci); w.Write(q.U.RushPoint);
        });
    }

    static void Present(Req q)
    {
        List<int[]> presents = q.U.Presents.ToList();
        q.U.Presents.Clear();
        foreach (int[] p in presents) q.S.AddItem(q.U, q.S.Products[p[2]]);
        q.Reply(w =>
        {
            w.Write(OK); w.Write((short)presents.Count);
            foreach (int[] p in presents) { w.Write(p[0]); w.Write(p[1]); w.Write(p[2]); }
        });
    }

    // ---- profile and friends

    static void RiderName(Req q)
    {
        q.R.ReadInt32();
        string name = Str(q.R).Trim();
        User other = q.S.ByName(name);
        int result = name.Length == 0 || (other != null && other != q.U) ? 0 : name == q.U.Name ? 2 : 1;
        if (result == 1) q.U.Name = name;
        q.Result(result);
    }

    static void Photo(Req q)
    {
        q.R.ReadInt32();
        byte[] photo = q.R.ReadBytes(q.R.ReadInt32());
        bool fits = photo.Length <= short.MaxValue;
        if (fits)
        {
            q.U.PhotoId = q.S.NextIdx();
            q.S.Photos[q.U.PhotoId] = photo;
        }
        q.Reply(w => { w.Write(fits ? OK : ETC); w.Write(q.U.PhotoId); });
    }

    static void FriendPhoto(Req q)
    {
        long id = q.R.ReadInt64();
        byte[] photo;
        q.S.Photos.TryGetValue(id, out photo);
        q.Reply(w => { w.Write(id); Img(w, photo); });
    }

    static void StrangerInfo(Req q)
    {
        User u = q.S.ById(q.R.ReadInt32());
        if (u == null) { q.Result(NOTEXISTUSER); return; }
        q.Reply(w =>
        {
            w.Write(OK); w.Write(u.Id); Role(w, u); w.Write(q.S.WeekPoints(u)); Img(w, PhotoOf(q, u)); w.Write(u.RushPoint);
        });
    }

    static void UserList(Req q, BinaryWriter w, List<User> users)
    {
        w.Write((short)users.Count);
        foreach (User u in users) { w.Write(u.Id); Str(w, u.Name); Img(w, PhotoOf(q, u)); }
    }

    static List<User> Strangers(Req q)
    {
        return q.S.Users.Where(u => u != q.U && !q.U.Friends.Contains(u.Id) && u.Name.Length > 0).OrderByDescending(u => u.Id).ToList();
    }

    static void Recommend(Req q) { q.Reply(w => UserList(q, w, Strangers(q).Take(10).ToList())); }

    static void FindFriend(Req q)
    {
        string name = Str(q.R);
        q.Reply(w => UserList(q, w, q.S.Users.Where(u => u != q.U && u.Name.Length > 0
            && u.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).Take(20).ToList()));
    }

    static void AddFriend(Req q)
    {
        User f = q.S.ById(q.R.ReadInt32());
        int result = f == null ? NOT_USER : f == q.U ? ADD_SELF : q.U.Friends.Contains(f.Id) ? ALREADY_FRIEND
            : q.U.Friends.Count >= q.U.FriendLimit ? LIMIT_REACHED : OK;
        if (result == OK)
        {
            q.U.Friends.Add(f.Id);
            Post(q, f, NOTICE, q.U.Name, string.Empty, 0);
        }
        User u = f ?? new User { Name = string.Empty };
        q.Reply(w =>
        {
            w.Write(result); w.Write(u.Id); Str(w, u.Name); w.Write(u.PhotoId); Img(w, PhotoOf(q, u));
            Role(w, u); w.Write(q.S.WeekPoints(u)); w.Write(u.RushPoint);
        });
    }

    static void DeleteFriend(Req q)
    {
        int id = q.R.ReadInt32();
        int result = id == q.U.Id ? DELETE_SELF : q.U.Friends.Remove(id) ? OK : NOT_FRIEND;
        q.Reply(w => { w.Write(result); w.Write(id); });
    }

    static void AddFriendLimit(Req q)
    {
        int result = q.U.FriendLimitRaises >= ServerState.MAX_LIMIT_RAISES ? LIMIT_MAX : q.U.Silver < ServerState.LIMIT_RAISE_SILVER ? NO_BALANCE : OK;
        if (result == OK)
        {
            q.U.Silver -= ServerState.LIMIT_RAISE_SILVER;
            q.U.FriendLimitRaises++;
        }
        q.Reply(w => { w.Write(result); w.Write(q.U.Silver); w.Write((short)q.U.FriendLimit); w.Write((byte)q.U.FriendLimitRaises); });
    }

    /// <summary>The platform friend entry: the player's id, then the friend's id, block flag, name, online flag, level and RP.</summary>
    static void PlatformFriend(Req q, BinaryWriter w, User f)
    {
        w.Write(q.U.Id); w.Write(f.Id); w.Write((byte)0); Str(w, f.Name); w.Write((byte)(Online(q, f) ? 1 : 0));
        w.Write(f.ClearedMission); w.Write(f.RushPoint);
    }

    static void PlatformFriendAdd(Req q)
    {
        Str(q.R); // access token
        User f = q.S.ByName(Str(q.R));
        if (f == null || f == q.U) { q.Result(NOTEXISTUSER); return; }
        if (!q.U.Friends.Contains(f.Id)) q.U.Friends.Add(f.Id);
        q.Reply(w => { w.Write(OK); PlatformFriend(q, w, f); });
    }

    static void PlatformFriendDelete(Req q)
    {
        int id = q.R.ReadInt32();
        if (!q.U.Friends.Remove(id)) { q.Result(NOT_EXIST); return; }
        q.Reply(w => { w.Write(OK); w.Write(id); });
    }

    static void PlatformFriendList(Req q)
    {
        List<User> friends = q.U.Friends.Select(q.S.ById).ToList();
        q.Reply(w => { w.Write(OK); w.Write((short)friends.Count); foreach (User f in friends) PlatformFriend(q, w, f); });
    }

    // ---- chat and power

    /// <summary>Code 71 is both the chat message and the power check (a byte and an int).</summary>
    static void ChatOrVerify(Req q)
    {
        if (q.BodyLength == 5)
        {
            q.Result(q.U.Power > 0 ? OK : NO_POWER);
            return;
        }
        int to = q.R.ReadInt32();
        string text = Str(q.R), time = Now();
        User u = q.S.ById(to);
        if (u != null) Post(q, u, CHAT, text, string.Empty, 0);
        q.Reply(w => { w.Write(to); Str(w, text); Str(w, time); });
    }

    /// <summary>Files a message for a user and pushes it to the user's open links; chat and notices go once delivered.</summary>
    static void Post(Req q, User to, int type, string text, string par, byte power)
    {
        Message m = new Message { Idx = q.S.NextIdx(), From = q.U.Id, Type = (byte)type, Text = text, Par = par, Power = power, Time = Now() };
        to.Messages.Add(m);
        foreach (Connection c in q.Conn.Host.Of(to)) c.Send(RECEIVE_MESSAGE, w => Messages(q, w, to, new List<Message> { m }));
    }

    static void Messages(Req q, BinaryWriter w, User to, List<Message> messages)
    {
        w.Write((short)messages.Count);
        foreach (Message m in messages)
        {
            w.Write(m.Idx); w.Write(m.From); Str(w, q.S.ById(m.From).Name); w.Write((int)m.Type); Str(w, m.Text); Str(w, m.Par); Str(w, m.Time);
        }
        to.Messages.RemoveAll(m => messages.Contains(m) && (m.Type == CHAT || m.Type == NOTICE));
    }

    static void GetMessages(Req q)
    {
        q.Reply(w => Messages(q, w, q.U, q.U.Messages.ToList()));
    }

    static void GiftPower(Req q)
    {
        q.R.ReadByte();
        int to = q.R.ReadInt32();
        byte power = q.R.ReadByte();
        DateTime last;
        User u = q.S.ById(to);
        int result = u == null || !q.U.Friends.Contains(to) ? GIFT_NOT_FRIEND
            : q.U.GiftedOn.TryGetValue(to, out last) && last == DateTime.Now.Date ? GIFTED_TODAY : OK;
        if (result == OK)
        {
            q.U.GiftedOn[to] = DateTime.Now.Date;
            Post(q, u, POWER, string.Empty, string.Empty, power);
        }
        q.Result(result);
    }

    static void ReceivePower(Req q)
    {
        long idx = q.R.ReadInt64();
        Message m = q.U.Messages.FirstOrDefault(x => x.Idx == idx && x.Type == POWER);
        int result = m == null ? NOT_EXIST : q.U.Power >= ServerState.MAX_POWER ? POWER_FULL : OK;
        if (result == OK)
        {
            q.U.Power = Math.Min(ServerState.MAX_POWER, q.U.Power + m.Power);
            q.U.Messages.Remove(m);
        }
        q.Reply(w => { w.Write(result); w.Write(idx); w.Write(m == null ? 0 : m.From); w.Write((byte)q.U.Power); });
    }

    static void BuyPower(Req q)
    {
        int result = q.U.Power >= ServerState.MAX_POWER ? ETC : q.U.Silver < ServerState.POWER_SILVER ? NO_BALANCE : OK;
        if (result == OK)
        {
            q.U.Silver -= ServerState.POWER_SILVER;
            q.U.Power = ServerState.MAX_POWER;
            q.U.BuyPowers++;
        }
        q.Reply(w => { w.Write(result); w.Write((byte)q.U.Power); w.Write(q.U.BuyPowers); w.Write(q.U.Silver); });
    }

    // ---- challenges

    static void ChallengeRanking(Req q)
    {
        byte type = q.R.ReadByte();
        Func<User, int> points = u => type == 1 ? q.S.WeekPoints(u) : q.S.MonthPoints(u);
        List<User> ranked = q.U.Friends.Select(q.S.ById).Append(q.U).OrderByDescending(points).ThenBy(u => u.Id).ToList();
        q.Reply(w =>
        {
            w.Write(type); w.Write(ranked.IndexOf(q.U) + 1); w.Write((short)ranked.Count);
            foreach (User u in ranked) { w.Write(u.Id); Str(w, u.Name); w.Write(points(u)); w.Write(q.U.RankChange(type, u.Id, ranked.IndexOf(u) + 1)); }
        });
    }

    static void ChallengeResult(Req q)
    {
        Challenge c = new Challenge { Group = (int)q.S.NextIdx(), Creator = q.U, End = DateTime.UtcNow.AddDays(3) };
        c.Mode = q.R.ReadByte();
        c.Track = q.R.ReadInt16();
        short n = q.R.ReadInt16();
        for (int i = 0; i < n; i++)
        {
            int id = q.R.ReadInt32();
            if (q.S.ById(id) != null && id != q.U.Id) c.Targets.Add(id);
        }
        q.S.Challenges.Add(c);
        foreach (int id in c.Targets) Post(q, q.S.ById(id), CHALLENGE, string.Empty, c.Group.ToString(), 0);
        q.U.Lucci += 10 * c.Targets.Count;
        q.U.RushPoint += c.Targets.Count;
        q.S.AddPoints(q.U, c.Targets.Count);
        q.Reply(w => { w.Write(10 * c.Targets.Count); w.Write(c.Targets.Count); w.Write(q.S.WeekPoints(q.U)); });
    }

    static void RoleInfo(Req q, BinaryWriter w, User u)
    {
        w.Write(u.Id); Str(w, u.Name); Img(w, PhotoOf(q, u)); w.Write(q.S.WeekPoints(u)); Role(w, u);
    }

    static void ChallengeRecommend(Req q)
    {
        List<User> users = Strangers(q).Take(5).ToList();
        q.Reply(w => { w.Write((short)users.Count); foreach (User u in users) RoleInfo(q, w, u); });
    }

    /// <summary>Seconds left, as the client's list and detail read them.</summary>
    static int Remaining(Challenge c) { return Math.Max(0, (int)(c.End - DateTime.UtcNow).TotalSeconds); }

    static void ChallengeList(Req q)
    {
        int page = Math.Max(1, q.R.ReadInt32()), count = q.R.ReadInt32();
        List<Challenge> all = q.S.Challenges.Where(c => c.Creator == q.U || c.Targets.Contains(q.U.Id)).OrderByDescending(c => c.Group).ToList();
        List<Challenge> shown = all.Skip((page - 1) * count).Take(count).ToList();
        q.Reply(w =>
        {
            w.Write(all.Count); w.Write(shown.Count);
            foreach (Challenge c in shown)
            {
                w.Write(c.Group); Str(w, c.Creator.Name); w.Write((byte)(c.Creator == q.U ? 1 : 0)); w.Write((byte)(Remaining(c) == 0 ? 1 : 0));
                w.Write((int)c.Track); w.Write((int)c.Mode); w.Write(Remaining(c));
            }
        });
    }

    static void ChallengeDetail(Req q)
    {
        int group = q.R.ReadInt32();
        Challenge c = q.S.Challenges.FirstOrDefault(x => x.Group == group) ?? new Challenge();
        // Each taker's row: the award, the score (the racers the taker finished ahead of) and the place in the race.
        int n = c.Acceptors.Count, award = 10 * n;
        // The taker's race holds the creator, the targets and the taker (who may be none of the targets).
        List<int> places = c.Acceptors.Select(id => c.Places.TryGetValue(id, out int p) ? p : 0).ToList();
        List<int> scores = c.Acceptors.Select((id, i) => places[i] > 0 ? c.Targets.Count + (c.Targets.Contains(id) ? 1 : 2) - places[i] : 0).ToList();
        q.Reply(w =>
        {
            w.Write(award); w.Write(scores.Sum()); w.Write(award + scores.Sum()); w.Write((int)c.Track); w.Write((int)c.Mode); w.Write(c.Creator == null ? 0 : Remaining(c));
            w.Write((short)n);
            for (int i = 0; i < n; i++) { w.Write(i + 1); Str(w, q.S.ById(c.Acceptors[i]).Name); w.Write(10); w.Write(scores[i]); w.Write(places[i]); }
        });
    }

    static void AcceptChallenge(Req q)
    {
        int group = q.R.ReadInt32();
        Challenge c = q.S.Challenges.FirstOrDefault(x => x.Group == group);
        bool open = c != null && Remaining(c) > 0;
        List<User> racers = open ? c.Targets.Select(q.S.ById).Prepend(c.Creator).Where(u => u != q.U).ToList() : new List<User>();
        q.Reply(w =>
        {
            w.Write(open ? 0 : 1); w.Write((byte)(open && c.Acceptors.Contains(q.U.Id) ? 1 : 0));
            w.Write(open ? (int)c.Mode : 0); w.Write(open ? (int)c.Track : 0); w.Write(racers.Count);
            w.Write((short)racers.Count);
            foreach (User u in racers)
            {
                w.Write(u.Id); Str(w, u.Name); Img(w, PhotoOf(q, u)); w.Write(q.S.WeekPoints(u)); Role(w, u);
            }
        });
    }

    /// <summary>Result 0 takes up the challenge with the taker's place in its race; 1 refuses it (ended, not the creator's, not a target, or taken up already).</summary>
    static void AcceptChallengeResult(Req q)
    {
        int creator = q.R.ReadInt32(), group;
        int.TryParse(Str(q.R), out group);
        int type = q.R.ReadInt32(), place = q.R.ReadInt32();
        Challenge c = q.S.Challenges.FirstOrDefault(x => x.Group == group);
        bool ok = c != null && Remaining(c) > 0 && c.Creator.Id == creator && c.Creator != q.U && !c.Acceptors.Contains(q.U.Id)
            && (type != 0 || c.Targets.Contains(q.U.Id));
        if (ok)
        {
            q.U.Messages.RemoveAll(m => m.Type == CHALLENGE && m.Par == c.Group.ToString());
            c.Acceptors.Add(q.U.Id);
            c.Places[q.U.Id] = place;
            q.S.AddPoints(q.U, 1);
        }
        q.Result(ok ? 0 : 1);
    }

    // ---- speed champion

    static void SpeedRoles(Req q, BinaryWriter w, List<User> users, List<User> ranked, int least = 0)
    {
        users = users.Where(u => u != q.U).ToList(); // The client adds the player's own row itself.
        w.Write((short)Math.Max(users.Count, least));
        foreach (User u in users)
        {
            int time = q.S.SpeedTime(u);
            int rank = ranked.IndexOf(u);
            w.Write(u.Id); w.Write(rank >= 0 ? rank + 1 : ranked.Count + 1);
            Str(w, u.Name); Str(w, time > 0 ? ServerState.TimeText(time) : string.Empty); Img(w, PhotoOf(q, u)); Role(w, u);
        }
        // The rows the race needs past the racers: rivals with no user (id -1) and no time, ranked after the times, each a character of the game.
        for (int i = users.Count; i < least && q.S.Characters.Count > 0; i++)
        {
            KeyValuePair<int, string> c = q.S.Characters[i % q.S.Characters.Count];
            w.Write(-1); w.Write(ranked.Count + 1); Str(w, c.Value); Str(w, string.Empty); Img(w, null);
            foreach (int v in new[] { c.Key, 0, 255, 255, 255, 255 }) w.Write(v);
        }
    }

    static void AwardList(Req q)
    {
        q.R.ReadInt32();
        q.Reply(w =>
        {
            w.Write((short)ServerState.SpeedAwards.Length);
            foreach (int[] a in ServerState.SpeedAwards) { w.Write(a[0]); w.Write(a[1]); w.Write((byte)a[2]); w.Write(a[3]); }
        });
    }

    static void SpeedRank(Req q)
    {
        List<User> ranked = q.S.SpeedRanked(q.S.Users);
        int mine = ranked.IndexOf(q.U) + 1, time = q.S.SpeedTime(q.U);
        int remain = (int)(q.S.WeekStart().AddDays(7) - DateTime.UtcNow).TotalMinutes;
        q.Reply(w =>
        {
            w.Write(q.S.WeekId); w.Write(q.S.WeekTrack); w.Write(remain);
            w.Write(mine == 0 ? -1 : mine > 50 ? -2 : mine); w.Write(time); Str(w, time > 0 ? ServerState.TimeText(time) : string.Empty);
            SpeedRoles(q, w, ranked.Take(50).ToList(), ranked, SPEED_RIVALS);
        });
    }

    /// <summary>
    /// The posted race (track, mode and packed time) is kept as a record; the player's rank this week against the last one
    /// reported (unranked: the client's "no rank"); a better rank earns its award tier.
    /// </summary>
    static void SpeedResult(Req q)
    {
        short track = q.R.ReadInt16();
        byte mode = q.R.ReadByte();
        q.S.SaveRecord(q.U, track, mode, q.R.ReadInt32());
        int rank = q.S.SpeedRanked(q.S.Users).IndexOf(q.U) + 1;
        if (rank == 0) { q.Reply(w => { w.Write(ETC); w.Write(-1); w.Write(-1); w.Write(0); w.Write(0); }); return; }
        int old = q.U.LastSpeedWeek == q.S.WeekId ? q.U.LastSpeedRank : UNRANKED, coin = 0;
        int[] award = ServerState.SpeedAwards.FirstOrDefault(a => rank >= a[0] && rank <= a[1]);
        Product product;
        if (award != null && rank < old)
        {
            if (award[2] == ServerState.AWARD_LUCCI) coin = award[3];
            else if (award[2] == ServerState.AWARD_DIAMOND) q.U.Silver += award[3];
            else if (q.S.Products.TryGetValue(award[3], out product)) q.S.AddItem(q.U, product);
            q.U.Lucci += coin;
        }
        q.U.LastSpeedRank = rank;
        q.U.LastSpeedWeek = q.S.WeekId;
        // No award tier pays RP.
        q.Reply(w => { w.Write(OK); w.Write(old); w.Write(rank); w.Write(coin); w.Write(0); });
    }

    static void SpeedFriendRank(Req q)
    {
        List<User> group = q.U.Friends.Select(q.S.ById).Append(q.U).ToList();
        List<User> ranked = q.S.SpeedRanked(group);
        int mine = ranked.IndexOf(q.U) + 1, time = q.S.SpeedTime(q.U);
        q.Reply(w =>
        {
            w.Write(mine == 0 ? -1 : mine); w.Write(time); Str(w, time > 0 ? ServerState.TimeText(time) : string.Empty);
            SpeedRoles(q, w, ranked, ranked);
            SpeedRoles(q, w, group.Except(ranked).ToList(), ranked);
        });
    }
}
