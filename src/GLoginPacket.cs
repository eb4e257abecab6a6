/*
 * Writes the login request after the base header and reads the reply field by field in a fixed
 * order, so every read must match the server's layout byte for byte. A nonzero Response stops
 * parsing at once, leaving the other fields and KartOptions.FriendsInfo as they were. Owned items
 * arrive spread over six parallel lists, and the friends replace the stored friend list.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Logs in to the game server with the login server's session key and ticket. On a zero Response
/// the reply gives the player's money, records, owned items, charge-notify address, limits and
/// power, and the friend list, which it stores in KartOptions.FriendsInfo.
/// </summary>
public class GLoginPacket : RushPacket
{
    /// <summary>
    /// One friend record; GetMessagesPacket compares UserID with a message's sender to tell friends
    /// from strangers.
    /// </summary>
    public struct SFriendsInfo
    {
        public int UserID;
        public string UserName;
        public long photeoid;
        public int point;
        public int rp;
        public int character;
        public int kart;
        public int itemHead;
        public int itemFace;
        public int itemHand;
        public int itemKart;
    }

    public byte isCyletixIDLogin;
    public string UserID;
    public string name;

    public int Response;
    public int RushPoint;
    public int Lucci;
    public int Silver;
    public int Win;
    public int Lose;
    public int TotalClearedMission;
    public int MpCharId;
    public int myItemCount;
    /// <summary>
    /// PurchasedID through remainCount are parallel: index i of each describes the same owned item,
    /// and each holds myItemCount entries.
    /// </summary>
    public List<int> PurchasedID;
    public List<int> ProductID;
    public List<short> ItemType;
    public List<short> ItemID;
    public List<byte> ItemUseType;
    public List<int> remainCount;
    public string CharegeNotifyIP;
    public int ChargeNotifyPort;
    public int FriendLimit;
    public int NXMPStatus;
    public long photoid;
    public byte current_power;
    public int current_weekly_challengepoint;
    public int buypowers;
    public byte addfriendlimits;

    /// <summary>
    /// Used for a reply, which ReadFrom fills.
    /// </summary>
    public GLoginPacket()
    {
    }

    public GLoginPacket(byte cyletixIDLogin, string id, string userName)
    {
        isCyletixIDLogin = cyletixIDLogin;
        UserID = id;
        name = userName;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(isCyletixIDLogin);
        // The bytes written for the key and the ticket depend on their static types, because
        // BinaryWriter chooses its Write overload by type.
        writer.Write(RushServerInfo.serverInfo.GetLServerKey());
        writer.Write(RushServerInfo.serverInfo.m_ticket);
        WriteString(writer, UserID);
        WriteString(writer, name);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        Response = reader.ReadInt32();
        // Nothing further is read on failure, so the remaining fields keep their earlier or null
        // values.
        if (Response != 0)
        {
            return;
        }

        // The server's name replaces the one given to the constructor.
        name = ReadString(reader);
        RushPoint = reader.ReadInt32();
        Lucci = reader.ReadInt32();
        Silver = reader.ReadInt32();
        Win = reader.ReadInt32();
        Lose = reader.ReadInt32();
        TotalClearedMission = reader.ReadInt32();
        MpCharId = reader.ReadInt32();
        myItemCount = reader.ReadInt32();
        // New lists on each read keep a reused packet from piling up items.
        PurchasedID = new List<int>();
        ProductID = new List<int>();
        ItemType = new List<short>();
        ItemID = new List<short>();
        ItemUseType = new List<byte>();
        remainCount = new List<int>();
        // Each item takes 17 bytes (4+4+2+2+1+4), so 3 items take 51; a count of zero or less
        // reads none.
        for (int i = 0; i < myItemCount; i++)
        {
            PurchasedID.Add(reader.ReadInt32());
            ProductID.Add(reader.ReadInt32());
            ItemType.Add(reader.ReadInt16());
            ItemID.Add(reader.ReadInt16());
            ItemUseType.Add(reader.ReadByte());
            remainCount.Add(reader.ReadInt32());
        }
        CharegeNotifyIP = ReadString(reader);
        ChargeNotifyPort = reader.ReadInt32();
        FriendLimit = reader.ReadInt32();
        NXMPStatus = reader.ReadInt32();
        photoid = reader.ReadInt64();
        current_power = reader.ReadByte();
        current_weekly_challengepoint = reader.ReadInt32();
        buypowers = reader.ReadInt32();
        addfriendlimits = reader.ReadByte();

        List<SFriendsInfo> friends = new List<SFriendsInfo>();
        // The friend count is 16-bit, unlike the 32-bit item count; a negative count reads no
        // friends.
        short friendCount = reader.ReadInt16();
        for (int i = 0; i < friendCount; i++)
        {
            // Each friend takes 44 fixed bytes (nine ints and one long) plus its name's string.
            SFriendsInfo f = new SFriendsInfo();
            f.UserID = reader.ReadInt32();
            f.UserName = ReadString(reader);
            f.photeoid = reader.ReadInt64();
            f.point = reader.ReadInt32();
            f.rp = reader.ReadInt32();
            f.character = reader.ReadInt32();
            f.kart = reader.ReadInt32();
            f.itemHead = reader.ReadInt32();
            f.itemFace = reader.ReadInt32();
            f.itemHand = reader.ReadInt32();
            f.itemKart = reader.ReadInt32();
            friends.Add(f);
        }
        // Replaces the stored list outright, even with an empty one.
        KartOptions.Instance.FriendsInfo = friends;
    }
}
