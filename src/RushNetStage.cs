/// <summary>
/// Stage contract for processing a RushPacket, either with or without a sender ID.
/// </summary>
public interface RushNetStage
{
    bool ProcessPacket(RushPacket packet);
    bool ProcessPacket(RushPacket packet, string senderID);
}
