/// <summary>
/// Lists counted by userData.getFriendCount.
/// </summary>
public enum enLIST
{
	Friend = 0,
}
