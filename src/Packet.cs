using System.IO;

/// <summary>
/// The older name of the packet base: anything that writes itself to and reads itself from a stream.
/// RushPacket derives from it.
/// </summary>
public abstract class Packet : Serializable
{
    public abstract void WriteTo(BinaryWriter writer);
    public abstract void ReadFrom(BinaryReader reader);
}
