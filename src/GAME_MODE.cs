/// <summary>
/// Mode byte of the race packets; NORMAL is the item mode (GameMode.ITEM_MODE).
/// </summary>
public enum GAME_MODE
{
	NORMAL = 0,
	HARD = 1,
}
