using System.IO;

/// <summary>
/// Pushed by the relay when a user leaves the room: who left and who is the room's host now.
/// </summary>
public class RoomOutResponse2Packet : RushPacket
{
    public string OutUserID;
    public string ModeratorsUserID;

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        WriteString(writer, OutUserID);
        WriteString(writer, ModeratorsUserID);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        OutUserID = ReadString(reader);
        ModeratorsUserID = ReadString(reader);
    }
}
