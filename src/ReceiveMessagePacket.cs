/// <summary>
/// Messages the server pushes while the player is online, in the form GetMessagesPacket reads.
/// </summary>
public class ReceiveMessagePacket : GetMessagesPacket
{
}
