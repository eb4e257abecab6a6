using System.IO;

/// <summary>
/// Uploads the player's photo; the reply gives a result code and the photo's new id.
/// </summary>
public class PhotoSavePacket : RushPacket
{
    public int Type;
    public byte[] Photo;
    public int IsSuccess;
    public long photoid;

    public PhotoSavePacket()
    {
    }

    public PhotoSavePacket(int type, byte[] photo)
    {
        Type = type;
        Photo = photo;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(Type);
        byte[] photo = Photo ?? new byte[0];
        writer.Write(photo.Length);
        writer.Write(photo);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        IsSuccess = reader.ReadInt32();
        photoid = reader.ReadInt64();
    }
}
