using System.IO;

/// <summary>
/// Pushed by the relay when a racer's connection drops: the racer's user id.
/// </summary>
public class UserDisconnectPacket : RushPacket
{
    public string UserID;

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        WriteString(writer, UserID);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        UserID = ReadString(reader);
    }
}
