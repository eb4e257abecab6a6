/*
 * Collects the chosen target ids, builds from them the racer list for the challenge race, then
 * sends mode, track and ids and reads back the rewards. initGameData must run after the ids are
 * final and after the friend and recommended lists are loaded, because it looks each id up there.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Launches a challenge: the player picks up to MAX_TARGET friends or recommended users (ids), and
/// gameData holds the racers of the challenge race (the player first, then each picked user's role
/// data). The request sends the mode, the track and the picked ids; the reply gives the rewards.
/// </summary>
public class ChallengeResultPacket : RushPacket
{
    public const int MAX_TARGET = 5;

    public class GameData
    {
        public string name;
        public int character;
        public int kart;
        public int itemHead;
        public int itemFace;
        public int itemHand;
        public int itemKart;
    }

    public byte mode;
    public short trackId;
    public List<int> ids = new List<int>();
    public List<GameData> gameData = new List<GameData>();
    public int awardlucci;
    public int awardrp;
    public int challengepoint;

    /// <summary>
    /// An id that is already present is ignored, so a target chosen twice counts once. Nothing here
    /// stops at MAX_TARGET; isEnough only reports it.
    /// </summary>
    public void addId(int id)
    {
        if (!ids.Contains(id))
        {
            ids.Add(id);
        }
    }

    public void deletId(int id)
    {
        ids.Remove(id);
    }

    /// <summary>
    /// True once 5 ids are chosen; with 5 ids the racer list from initGameData holds up to 6
    /// entries, the player included.
    /// </summary>
    public bool isEnough()
    {
        return ids.Count >= MAX_TARGET;
    }

    public bool isNull()
    {
        return ids.Count == 0;
    }

    /// <summary>
    /// Counts the racers built by initGameData, not the ids. For example, 3 ids of which one
    /// matches neither list give 1 player plus 2 found users, so 3.
    /// </summary>
    public int getChallengeGroupNum()
    {
        return gameData.Count;
    }

    public void initGameData()
    {
        gameData.Clear();
        // The player's entry takes only the name, so its character, kart and item fields stay 0.
        GameData me = new GameData();
        me.name = KartOptions.Instance.DefaultUserName;
        gameData.Add(me);
        foreach (int id in ids)
        {
            GameData data = new GameData();
            // Friends are searched first, and the recommended list only when the id is not a
            // friend. An id found in neither is left out of gameData but is still sent in ids.
            bool found = false;
            foreach (GLoginPacket.SFriendsInfo f in KartOptions.Instance.FriendsInfo)
            {
                if (f.UserID == id)
                {
                    data.name = f.UserName; data.character = f.character; data.kart = f.kart;
                    data.itemHead = f.itemHead; data.itemFace = f.itemFace; data.itemHand = f.itemHand; data.itemKart = f.itemKart;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                foreach (ChallengeRecommendFriendPacket.ChallengeRecommendRoleData r in RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs)
                {
                    if (r.id == id)
                    {
                        data.name = r.name; data.character = r.character; data.kart = r.kart;
                        data.itemHead = r.itemHead; data.itemFace = r.itemFace; data.itemHand = r.itemHand; data.itemKart = r.itemKart;
                        found = true;
                        break;
                    }
                }
            }
            if (found)
            {
                gameData.Add(data);
            }
        }
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(mode);
        writer.Write(trackId);
        // The id count goes out as a 16-bit prefix followed by each id as a 32-bit int. Before it,
        // mode is written as one byte and trackId as two, matching their field types.
        writer.Write((short)ids.Count);
        foreach (int id in ids)
        {
            writer.Write(id);
        }
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        awardlucci = reader.ReadInt32();
        awardrp = reader.ReadInt32();
        challengepoint = reader.ReadInt32();
    }
}
