using System.Collections.Generic;
using System.IO;

/// <summary>
/// The challenge ranking among friends, weekly (type 1) or monthly (type 2): the reply echoes the
/// type and gives the player's rank and the ranked list.
/// </summary>
public class RushChallengeRanking : RushPacket
{
    public class RankingInfo
    {
        public int friend_idx;
        public string friend_name;
        public int score;
        public int chang;
    }

    public byte type;
    public int myranking;
    public List<RankingInfo> listRanking = new List<RankingInfo>();

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(type);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        type = reader.ReadByte();
        myranking = reader.ReadInt32();
        listRanking = new List<RankingInfo>();
        short count = reader.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            RankingInfo info = new RankingInfo();
            info.friend_idx = reader.ReadInt32();
            info.friend_name = ReadString(reader);
            info.score = reader.ReadInt32();
            info.chang = reader.ReadInt32();
            listRanking.Add(info);
        }
    }
}
