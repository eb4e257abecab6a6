/*
 * Serializes and parses the end-of-race message. WriteTo sends the room number and then one record
 * per racer. ReadFrom reads a response code and, only when it is zero, a per-player result list,
 * the win and loss counts and a trailing byte stored into the shared KartOptions instance. The two
 * directions use different layouts, so the fields filled by one direction are not touched by the
 * other.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class GameEndPacket : RushPacket
{
    public int Response;
    public int Win;
    public int Lose;
    public long RoomNumber;
    public short UserCount;
    public List<string> UserID;
    public List<byte> Rank;
    public List<short> Character;
    public List<short> Kart;
    public List<int> Record;

    public short ItemCount;
    public List<short> UserItemType;
    public List<short> UserItemIndex;

    public short PlayerCount;
    public List<string> PlayerID;
    public List<int> RushPoint;
    public List<int> Lucci;
    public List<byte> Connected;

    public GameEndPacket()
    {

    }

    public override void WriteTo(BinaryWriter writer)
    {
        /***************** Header *************************/
        base.WriteTo(writer);

        /***************** Body ***************************/
        writer.Write(RoomNumber);
        writer.Write(UserCount);

        // Writes UserCount records, so every user list must hold at least UserCount entries or the
        // indexing throws.
        for (int i = 0; i < UserCount; ++i)
        {
            byte[] title = System.Text.Encoding.Default.GetBytes(UserID[i].Trim());
            writer.Write((short)title.Length);
            writer.Write(title, 0, title.Length);
            writer.Write(Rank[i]);
            writer.Write(Character[i]);
            writer.Write(Kart[i]);
            writer.Write(Record[i]);
        }
    }

    public override void ReadFrom(BinaryReader reader)
    {
        /***************** Header *************************/
        base.ReadFrom(reader);

        // A nonzero response ends parsing here and leaves the lists, the counts and current_power
        // as they were before the call.
        Response = reader.ReadInt32();

        /***************** Body ***************************/
        if (Response == 0)
        {
             // New lists are made on every call, so results from an earlier packet are never
             // appended to.
             PlayerID = new List<string>();
             RushPoint = new List<int>();
             Lucci = new List<int>();
             Rank = new List<byte>();
             Record = new List<int>();
             Connected = new List<byte>();

            // read player info
            PlayerCount = reader.ReadInt16();
            for (int i = 0; i < PlayerCount; ++i)
            {
                // Each player ID is a 16-bit byte count followed by that many bytes, decoded with
                // the platform default encoding.
                short Length = reader.ReadInt16();
                string id = System.Text.Encoding.Default.GetString(reader.ReadBytes(Length));

                PlayerID.Add(id);
                RushPoint.Add(reader.ReadInt32());
                Lucci.Add(reader.ReadInt32());
                Rank.Add(reader.ReadByte());
                Record.Add(reader.ReadInt32());
                Connected.Add(reader.ReadByte());
            }

            // win lose count
            Win = reader.ReadInt32();
            Lose = reader.ReadInt32();

            KartOptions.Instance.current_power = reader.ReadByte();
        }
    }

    public override string ToString()
    {
        return string.Format("<GameEndPacket>");
    }
}
