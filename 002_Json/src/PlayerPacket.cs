/// <summary>
/// A racer's latest packet, as a Peer holds it.
/// </summary>
public class PlayerPacket : RushPacket
{
}
