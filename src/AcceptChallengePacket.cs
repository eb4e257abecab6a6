using System.Collections.Generic;
using System.IO;

/// <summary>
/// Accepts the challenge of group groupId. The reply's isIn is 0 when it can be played
/// (CHALLENGE_OVER when it has ended); it gives whether the player already accepted it, the game
/// mode and track, the group's size and the role data of the racers to beat.
/// </summary>
public class AcceptChallengePacket : RushPacket
{
    public const int CHALLENGE_OVER = 1;

    public class AcceptInfo
    {
        public int UserID;
        public string UserName;
        public byte[] FaceImg;
        public int point;
        public int character;
        public int kart;
        public int itemHead;
        public int itemFace;
        public int itemHand;
        public int itemKart;
    }

    public int groupId;
    public int gamemodel;
    public int gametrackid;
    public int isIn;
    public bool hasAccept;
    public int groupCount;
    public List<AcceptInfo> acceptInfos = new List<AcceptInfo>();

    public void inittializeData(int model, int trackid, int groupid)
    {
        gamemodel = model;
        gametrackid = trackid;
        groupId = groupid;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(groupId);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        isIn = reader.ReadInt32();
        hasAccept = reader.ReadByte() != 0;
        gamemodel = reader.ReadInt32();
        gametrackid = reader.ReadInt32();
        groupCount = reader.ReadInt32();
        acceptInfos.Clear();
        short count = reader.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            AcceptInfo info = new AcceptInfo();
            info.UserID = reader.ReadInt32();
            info.UserName = ReadString(reader);
            info.FaceImg = reader.ReadBytes(reader.ReadInt16());
            info.point = reader.ReadInt32();
            info.character = reader.ReadInt32();
            info.kart = reader.ReadInt32();
            info.itemHead = reader.ReadInt32();
            info.itemFace = reader.ReadInt32();
            info.itemHand = reader.ReadInt32();
            info.itemKart = reader.ReadInt32();
            acceptInfos.Add(info);
        }
    }
}
