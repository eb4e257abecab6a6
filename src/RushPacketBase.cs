using System.IO;
using System.Text;

/// <summary>
/// Base of every game-server packet. The header, written and read first by each subclass through
/// base.WriteTo/base.ReadFrom, is a 32-bit length counting the whole packet (header included) and a
/// 32-bit message code (RushNetworkStateMID), both little-endian. RushServer.ProcessPacket splits the
/// stream on that length.
/// </summary>
public class RushPacket : Packet, RushSerializable
{
    public const int HEADER_SIZE = 8;

    public int Length;
    public int MessageID;

    public override void WriteTo(BinaryWriter writer)
    {
        writer.Write(Length);
        writer.Write(MessageID);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        Length = reader.ReadInt32();
        MessageID = reader.ReadInt32();
    }

    /// <summary>
    /// A string as a 16-bit byte count and its UTF-8 bytes, as the packets carry names.
    /// </summary>
    protected static void WriteString(BinaryWriter writer, string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        writer.Write((short)bytes.Length);
        writer.Write(bytes);
    }

    protected static string ReadString(BinaryReader reader)
    {
        short length = reader.ReadInt16();
        return Encoding.UTF8.GetString(reader.ReadBytes(length));
    }

    /// <summary>
    /// Writes the packet with its factory code and patches the length once the body is known.
    /// </summary>
    public byte[] ToBytes()
    {
        MessageID = RushPacketFactory.Inst.GetCode(this);
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        WriteTo(writer);
        writer.Flush();
        Length = (int)stream.Length;
        stream.Position = 0;
        writer.Write(Length);
        writer.Flush();
        return stream.ToArray();
    }
}
