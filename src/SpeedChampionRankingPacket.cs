/*
 * Decodes the weekly speed champion ranking reply in a fixed order: week, track, minutes left, the
 * player's rank, the time as a number and as text, then a count-prefixed list of role records. The
 * request sends only the base fields. The friend ranking packet reuses the role record reader
 * defined here.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The week's speed champion ranking: the week, its track, the minutes left, the player's rank
/// (NOT_JOIN when not raced, NOT_UP when outside the list) and time, and the ranked racers' role
/// data. needRefreshRank marks the ranking for a new request.
/// </summary>
public class SpeedChampionRankingPacket : RushPacket
{
    public const int NOT_JOIN = -1;
    public const int NOT_UP = -2;

    /// <summary>
    /// One ranked racer as the server sends it. Read takes the fields in the declared order, so
    /// this order and the server's byte order must stay in step.
    /// </summary>
    public struct SpeedChampionRoleInfo
    {
        public int id;
        public int rank;
        public string name;
        public string t_str;
        public byte[] head;
        public int character;
        public int kart;
        public int itemHead;
        public int itemFace;
        public int itemHand;
        public int itemKart;

        public static SpeedChampionRoleInfo Read(BinaryReader reader)
        {
            SpeedChampionRoleInfo info = new SpeedChampionRoleInfo();
            info.id = reader.ReadInt32();
            info.rank = reader.ReadInt32();
            info.name = ReadString(reader);
            info.t_str = ReadString(reader);
            // The head bytes follow a 16-bit length, so a length of 0 gives an empty array.
            info.head = reader.ReadBytes(reader.ReadInt16());
            info.character = reader.ReadInt32();
            info.kart = reader.ReadInt32();
            info.itemHead = reader.ReadInt32();
            info.itemFace = reader.ReadInt32();
            info.itemHand = reader.ReadInt32();
            info.itemKart = reader.ReadInt32();
            return info;
        }

        public static List<SpeedChampionRoleInfo> ReadList(BinaryReader reader)
        {
            List<SpeedChampionRoleInfo> list = new List<SpeedChampionRoleInfo>();
            // A 16-bit count comes first, and a zero or negative count yields an empty list.
            short count = reader.ReadInt16();
            for (int i = 0; i < count; i++)
            {
                list.Add(Read(reader));
            }
            return list;
        }
    }

    public bool needRefreshRank;
    public int weekId;
    public int trackId;
    public int remaintime;
    /// <summary>
    /// Stays NOT_JOIN until a reply is read, so an unread packet shows the player as not raced.
    /// </summary>
    public int myrank = NOT_JOIN;
    public int mytime;
    public string mytime_str;
    public int rankingRoleNum;
    public List<SpeedChampionRoleInfo> SpeedChampionRoleInfos = new List<SpeedChampionRoleInfo>();

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        weekId = reader.ReadInt32();
        trackId = reader.ReadInt32();
        remaintime = reader.ReadInt32();
        myrank = reader.ReadInt32();
        mytime = reader.ReadInt32();
        mytime_str = ReadString(reader);
        SpeedChampionRoleInfos = SpeedChampionRoleInfo.ReadList(reader);
        // Kept in step with the list just read.
        rankingRoleNum = SpeedChampionRoleInfos.Count;
    }
}
