/// <summary>
/// Menu positions (MENUScript.currentMenuPos) of the multiplayer screens.
/// </summary>
public enum MainMenuState
{
	WAITING_ROOM_HOST = 6,
}
