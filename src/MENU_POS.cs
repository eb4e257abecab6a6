/// <summary>
/// Menu positions (MENUScript.currentMenuPos) the network code checks.
/// </summary>
public enum MENU_POS
{
	// The item race screen: its track ranking is the item mode's (GAME_MODE.NORMAL).
	MISSION_TIMEATTACK = (int)MENUScript.SUBMENU_CONTENTS_STR.SINGLE_ITEM,
}
