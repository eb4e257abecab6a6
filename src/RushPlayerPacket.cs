/// <summary>
/// A racer's packet as RushServer keeps it; the Rush form of PlayerPacket.
/// </summary>
public class RushPlayerPacket : PlayerPacket
{
}
