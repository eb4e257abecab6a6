using System.IO;

/// <summary>
/// Reports a speed champion race. The reply gives the result (0 ok; set to -1 once shown), the
/// rank before and after, and the coins and RP won. SPEED_CHAMPION_MAXNUM ranked racers race along.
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
