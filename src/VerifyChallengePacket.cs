using System.IO;

/// <summary>
/// Checks the player has the power to start a game of gameType (0 single, 1 mission, 2 and 3
/// multi, 4 challenge, 5 speed champion). haspower is 0 when the game may start, otherwise the
/// reason (1062: no power left).
/// </summary>
public class VerifyChallengePacket : RushPacket
{
    public byte gameType;
    public int type;
    public int haspower;

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(gameType);
        writer.Write(type);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        haspower = reader.ReadInt32();
    }
}
