using System.IO;

/// <summary>
/// Saves the rider's nickname. The reply's IsSuccess is 1 saved, 2 unchanged, 0 rejected.
/// </summary>
public class RiderNameSavePacket : RushPacket
{
    public int Type;
    public string Name;
    public int IsSuccess;

    public RiderNameSavePacket()
    {
    }

    public RiderNameSavePacket(int type, string name)
    {
        Type = type;
        Name = name;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(Type);
        WriteString(writer, Name);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        IsSuccess = reader.ReadInt32();
    }
}
