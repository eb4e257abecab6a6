/// <summary>
/// Searches users by name. ChallengRanking (RushPacket.cs) holds the search's fields and layout.
/// </summary>
public class FindFriendPacket : ChallengRanking
{
    public FindFriendPacket()
    {
    }

    public FindFriendPacket(string findName) : base(findName)
    {
    }
}
