/*
 * Encodes the heartbeat message. Outgoing, it writes the 32-bit heartbeat time and then the 64-bit
 * tick after the base header; incoming, it reads back only the tick, so nHeartTime keeps whatever
 * value it had.
 */
using System.IO;

public class RushRHeartBeatPacket : RushPacket
{
    public long TimeTick;
    public int nHeartTime;

    public RushRHeartBeatPacket() { }

    public override void WriteTo(BinaryWriter writer)
    {
        /***************** Header *************************/
        base.WriteTo(writer);
        /***************** Body ***************************/
        writer.Write(nHeartTime); // HEART BEAT time
        writer.Write(TimeTick); // TIME tick
    }

    public override void ReadFrom(BinaryReader reader)
    {
        /***************** Header *************************/
        base.ReadFrom(reader);

        /***************** Body ***************************/
        TimeTick = reader.ReadInt64();
    }

    public override string ToString()
    {
        return string.Format("<RushHeartBeatPacket>");
    }
}
