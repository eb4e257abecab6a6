/*
 * The request carries only the base header. The reply is a 16-bit count of users, each read as id,
 * name, a face image prefixed by its own 16-bit byte length, points and the six loadout values.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Asks for users recommended as challenge targets; the reply lists their role data.
/// </summary>
public class ChallengeRecommendFriendPacket : RushPacket
{
    public class ChallengeRecommendRoleData
    {
        public int id;
        public string name;
        public byte[] head;
        public int point;
        public int character;
        public int kart;
        public int itemHead;
        public int itemFace;
        public int itemHand;
        public int itemKart;
    }

    /// <summary>
    /// ChallengeResultPacket.initGameData searches the factory's instance of this list for any
    /// chosen id that is not a friend, so that instance must hold a reply before a challenge is
    /// built.
    /// </summary>
    public List<ChallengeRecommendRoleData> crfs = new List<ChallengeRecommendRoleData>();

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        crfs.Clear();
        short count = reader.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            ChallengeRecommendRoleData data = new ChallengeRecommendRoleData();
            data.id = reader.ReadInt32();
            data.name = ReadString(reader);
            // BinaryReader.ReadBytes returns fewer bytes than the prefixed length if the stream
            // ends first.
            data.head = reader.ReadBytes(reader.ReadInt16());
            data.point = reader.ReadInt32();
            data.character = reader.ReadInt32();
            data.kart = reader.ReadInt32();
            data.itemHead = reader.ReadInt32();
            data.itemFace = reader.ReadInt32();
            data.itemHand = reader.ReadInt32();
            data.itemKart = reader.ReadInt32();
            crfs.Add(data);
        }
    }
}
