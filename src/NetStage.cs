/// <summary>
/// Stage contract for handling a received Packet with its sender ID, and for reacting to a failed
/// server connection.
/// </summary>
public interface NetStage
{
    bool ProcessPacket(Packet packet, string senderID);
    void ConnectionFailed(string serverID);
}
