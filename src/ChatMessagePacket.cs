using System.IO;

/// <summary>
/// Sends a chat message to a user; the reply echoes the receiver, the message and its time.
/// </summary>
public class ChatMessagePacket : RushPacket
{
    public int _userId;
    public string _message;
    public string _datatime;

    public ChatMessagePacket()
    {
    }

    public ChatMessagePacket(int userId, string message)
    {
        _userId = userId;
        _message = message;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(_userId);
        WriteString(writer, _message);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        _userId = reader.ReadInt32();
        _message = ReadString(reader);
        _datatime = ReadString(reader);
    }
}
