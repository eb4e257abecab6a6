/// <summary>
/// Tells the game server the kart and character changed; the request has no body.
/// </summary>
public class RushChangeKartCharacter : RushPacket
{
}
