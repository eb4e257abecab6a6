using System.IO;

/// <summary>
/// Takes up the challenge of creator keyId (a friend or a stranger) in group keyGroupId, sent after
/// its race with the player's place in it (1 first, 0 none); the reply's result is 0 when the server
/// takes it up (RUSH_RESULT.RES_OK), else it refuses it.
/// </summary>
public class AcceptChallengeResultPacket : RushPacket
{
    public const int FRIEND = 0;
    public const int STRANGER = 1;

    public int keyId;
    public string keyGroupId;
    public int type;
    public string creatorName;
    public int result = -1;

    public void initializeData(int groupId, int userId, int _type, string name)
    {
        keyGroupId = groupId.ToString();
        keyId = userId;
        type = _type;
        creatorName = name;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(keyId);
        WriteString(writer, keyGroupId);
        writer.Write(type);
        RaceResult race = KartManager.Instance.result_;
        writer.Write(race == null ? 0 : System.Array.FindIndex(race.elems_, e => e != null && e.kartIndex_ == KartManager.PLAYER_KART_IDX) + 1);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        result = reader.ReadInt32();
    }
}
