using System.IO;

/// <summary>
/// A racer's latest packet, as a Peer holds it: the racer's user id, the metres it has driven in
/// the race and its speed in metres a second, as its own client sends them through the relay.
/// </summary>
public class PlayerPacket : RushPacket
{
    public string UserID;
    public float Distance;
    public float Speed;

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        WriteString(writer, UserID);
        writer.Write(Distance);
        writer.Write(Speed);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        UserID = ReadString(reader);
        Distance = reader.ReadSingle();
        Speed = reader.ReadSingle();
    }
}
