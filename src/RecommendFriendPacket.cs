/// <summary>
/// Asks for the recommended-friend list; the request has no body.
/// </summary>
public class RecommendFriendPacket : RushPacket
{
}
