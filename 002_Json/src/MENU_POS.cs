/// <summary>
/// Menu positions (MENUScript.currentMenuPos) the network code checks.
/// </summary>
public enum MENU_POS
{
	MISSION_TIMEATTACK = 2,
}
