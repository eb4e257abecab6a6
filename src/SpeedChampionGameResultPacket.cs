using System.IO;

/// <summary>
/// Reports a speed champion race: its track, mode and the player's time, packed as a single race's
/// record (minutes, two-digit seconds, two-digit hundredths, then "00"; 0 when unfinished). The
/// reply gives the result (0 ok; set to -1 once shown), the rank before and after, and the coins
/// and RP won. SPEED_CHAMPION_MAXNUM ranked racers race along.
/// </summary>
public class SpeedChampionGameResultPacket : RushPacket
{
    public const int SPEED_CHAMPION_MAXNUM = 5;

    public int result = -1;
    public int oldrank;
    public int newrank;
    public int coin;
    public int rp;

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        GameParameter race = KartManager.Instance.parameter_;
        float time = KartManager.Instance.result_.GetRaceTime(KartManager.PLAYER_KART_IDX);
        writer.Write((short)race.track_);
        writer.Write((byte)race.gameMode_);
        writer.Write(time > 0 ? (int)time / 60 * 1000000 + (int)time % 60 * 10000 + (int)((time - (int)time) * 100) * 100 : 0);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        result = reader.ReadInt32();
        oldrank = reader.ReadInt32();
        newrank = reader.ReadInt32();
        coin = reader.ReadInt32();
        rp = reader.ReadInt32();
    }
}
