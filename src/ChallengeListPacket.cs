/*
 * Sends the page number and page size after the base header, and reads back the total group count
 * and the groups listed on that page. The reply's list length here is a 32-bit count, while the
 * other challenge replies use a 16-bit one.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One page (currentPage, pagecount per page) of the challenges the player received. The reply
/// gives the number of groups in all and the listed groups.
/// </summary>
public class ChallengeListPacket : RushPacket
{
    public class ListInfo
    {
        public int grougId;
        public string grougName;
        /// <summary>
        /// Kept as the raw byte, so isSelfCreate treats any nonzero value as true. isover, by
        /// contrast, is turned into a bool as it is read.
        /// </summary>
        public byte selfCreate;
        public bool isover;
        public int mapID;
        public int model;
        public int remaindTime;

        public bool isSelfCreate()
        {
            return selfCreate != 0;
        }
    }

    public int currentPage;
    public int pagecount;
    /// <summary>
    /// groupcount counts the groups on all pages and listcount only those in this reply. Only
    /// listcount drives the read loop below.
    /// </summary>
    public int groupcount;
    public int listcount;
    public List<ListInfo> listInfos = new List<ListInfo>();

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(currentPage);
        writer.Write(pagecount);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        groupcount = reader.ReadInt32();
        listcount = reader.ReadInt32();
        listInfos.Clear();
        for (int i = 0; i < listcount; i++)
        {
            ListInfo info = new ListInfo();
            info.grougId = reader.ReadInt32();
            info.grougName = ReadString(reader);
            info.selfCreate = reader.ReadByte();
            info.isover = reader.ReadByte() != 0;
            info.mapID = reader.ReadInt32();
            info.model = reader.ReadInt32();
            info.remaindTime = reader.ReadInt32();
            listInfos.Add(info);
        }
    }
}
