/// <summary>
/// Where a multiplayer user stands in the room; HOST matches MODERATOR_TRUE.
/// </summary>
public enum LOCATION
{
	NOT_IN_ROOM = 0,
	HOST = 1,
}
