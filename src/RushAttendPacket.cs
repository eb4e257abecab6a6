using System.Collections.Generic;
using System.IO;

/// <summary>
/// The attendance event. On a zero Response the reply gives the attended day count, the reward of
/// each day (type and value) and the player's Lucci and RP after the reward.
/// </summary>
public class RushAttendPacket : RushPacket
{
    public int Response;
    public int EventDay;
    public short ItemCount;
    public List<int> ItemType = new List<int>();
    public List<int> ItemValue = new List<int>();
    public int Lucci;
    public int RP;

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        Response = reader.ReadInt32();
        ItemType.Clear();
        ItemValue.Clear();
        if (Response == 0)
        {
            EventDay = reader.ReadInt32();
            ItemCount = reader.ReadInt16();
            for (int i = 0; i < ItemCount; i++)
            {
                ItemType.Add(reader.ReadInt32());
                ItemValue.Add(reader.ReadInt32());
            }
            Lucci = reader.ReadInt32();
            RP = reader.ReadInt32();
        }
    }
}
