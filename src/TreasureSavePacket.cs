using System.IO;

/// <summary>
/// Opens a treasure box: the request carries the box's product id, the reply the product won.
/// </summary>
public class TreasureSavePacket : RushPacket
{
    public int TreasureId;
    public int ProductId;

    public TreasureSavePacket()
    {
    }

    public TreasureSavePacket(int treasureId)
    {
        TreasureId = treasureId;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(TreasureId);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        ProductId = reader.ReadInt32();
    }
}
