/*
 * Decodes the friends' speed champion ranking reply: the base header, the player's rank and time,
 * then two role lists read with SpeedChampionRankingPacket's list reader. The request carries only
 * the base fields.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The speed champion ranking among friends: the player's rank and time, the friends who raced
/// (in rank order) and those who did not.
/// </summary>
public class SpeedChampionFriendRnakingPacket : RushPacket
{
    public int myrank = SpeedChampionRankingPacket.NOT_JOIN;
    public int mytime;
    public string mytime_str;
    public int speedChampionFriendNum;
    public List<SpeedChampionRankingPacket.SpeedChampionRoleInfo> speedChampionFriendInfos = new List<SpeedChampionRankingPacket.SpeedChampionRoleInfo>();
    public List<SpeedChampionRankingPacket.SpeedChampionRoleInfo> SpeedChampionRoleInfos = new List<SpeedChampionRankingPacket.SpeedChampionRoleInfo>();
    public List<SpeedChampionRankingPacket.SpeedChampionRoleInfo> hasnoGameRoleInfos = new List<SpeedChampionRankingPacket.SpeedChampionRoleInfo>();

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        myrank = reader.ReadInt32();
        mytime = reader.ReadInt32();
        mytime_str = ReadString(reader);
        speedChampionFriendInfos = SpeedChampionRankingPacket.SpeedChampionRoleInfo.ReadList(reader);
        // Both fields now hold the same list object, so code reading either sees the same entries,
        // and changing one changes the other.
        SpeedChampionRoleInfos = speedChampionFriendInfos;
        hasnoGameRoleInfos = SpeedChampionRankingPacket.SpeedChampionRoleInfo.ReadList(reader);
        // Counts both lists, so 3 friends who raced and 2 who did not give 5.
        speedChampionFriendNum = speedChampionFriendInfos.Count + hasnoGameRoleInfos.Count;
    }
}
