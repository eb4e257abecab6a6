/// <summary>
/// Handler contract that takes packets as raw bytes or as a parsed Packet, plus termination and
/// connection-failure events.
/// </summary>
public interface PacketHandler
{
    bool ProcessPacket(byte[] packet, string senderID);
    bool ProcessPacket(Packet packet, string senderID);
    void TerminationEvent();
    void ConnectionFailed(string serverID);
}
