/// <summary>
/// MultiUserData.Moderators of the room host.
/// </summary>
public enum MODERATOR
{
	MODERATOR_TRUE = 1,
}
