/// <summary>
/// Camp of the team event (EventManager.CampTotalWin index).
/// </summary>
public enum TeamID
{
	RED = 0,
	BLUE = 1,
}
