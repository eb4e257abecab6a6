/// <summary>
/// Handler contract for raw-byte or parsed RushPacket data, plus a termination event.
/// </summary>
public interface RushPacketHandler
{
    bool ProcessPacket(byte[] pbyte, string senderID);
    bool ProcessPacket(RushPacket packet, string senderID);
    void TerminationEvent();
}
