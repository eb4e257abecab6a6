/*
 * Builds the challenge-detail request from groupid alone and fills the other fields from the reply
 * after the base class has read its part. A reused instance is refilled, with its round list
 * cleared before each read. detailindex is neither written nor read here.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The detail of challenge group groupid (detailindex is its row in the challenge list): scores,
/// track (mapID), mode, time left and one line per round.
/// </summary>
public class ChallengeListDetailPacket : RushPacket
{
    public class ChallegelistDetail
    {
        public int round;
        public string acceptor;
        public int award;
        public int score;
        public int position;
    }

    public int detailindex;
    public int groupid;
    public int awordscore;
    public int rankscore;
    public int totalscore;
    public int mapID;
    public int model;
    public int remaindTime;
    public List<ChallegelistDetail> ChallegelistDetails = new List<ChallegelistDetail>();

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(groupid);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        awordscore = reader.ReadInt32();
        rankscore = reader.ReadInt32();
        totalscore = reader.ReadInt32();
        mapID = reader.ReadInt32();
        model = reader.ReadInt32();
        remaindTime = reader.ReadInt32();
        // The list is cleared first so that a second reply on the same instance replaces the
        // rounds instead of adding to them.
        ChallegelistDetails.Clear();
        // The round count is a 16-bit prefix, and each round then takes four 32-bit ints and one
        // string in the order read below. A count of zero, or a negative one, leaves the list
        // empty.
        short count = reader.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            ChallegelistDetail detail = new ChallegelistDetail();
            detail.round = reader.ReadInt32();
            detail.acceptor = ReadString(reader);
            detail.award = reader.ReadInt32();
            detail.score = reader.ReadInt32();
            detail.position = reader.ReadInt32();
            ChallegelistDetails.Add(detail);
        }
    }
}
