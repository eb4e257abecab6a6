using System.Collections.Generic;
using System.IO;

/// <summary>
/// Collects the free presents. On a zero Response the reply lists each present's gift type,
/// present type (a SHOP_ASSET_CODE) and product id or amount.
/// </summary>
public class PresentPacket : RushPacket
{
    public int Response;
    public short PresentCount;
    public List<int> GiftType = new List<int>();
    public List<int> PresentType = new List<int>();
    public List<int> ProductID = new List<int>();

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        Response = reader.ReadInt32();
        GiftType.Clear();
        PresentType.Clear();
        ProductID.Clear();
        if (Response == 0)
        {
            PresentCount = reader.ReadInt16();
            for (int i = 0; i < PresentCount; i++)
            {
                GiftType.Add(reader.ReadInt32());
                PresentType.Add(reader.ReadInt32());
                ProductID.Add(reader.ReadInt32());
            }
        }
    }
}
