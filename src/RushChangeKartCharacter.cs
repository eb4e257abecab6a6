using System.IO;

/// <summary>
/// Tells the game server the kart and character changed: the chosen character and kart, as the
/// race packets write them; the reply has no body.
/// </summary>
public class RushChangeKartCharacter : RushPacket
{
    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write((short)KartOptions.Instance.Character);
        writer.Write((short)KartOptions.Instance.Kart);
    }
}
