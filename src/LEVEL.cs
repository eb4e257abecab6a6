/// <summary>
/// Race level sent to the server.
/// </summary>
public enum LEVEL
{
	LEVEL_HARD = 1,
}
