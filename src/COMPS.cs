/// <summary>
/// Main menu entries by the menu position they open (list_main_menu.touchCount).
/// </summary>
public enum COMPS
{
	SELECT_MENU_MULTIPLAY = 5,
	SELECT_MENU_CHARACTER = 8,
	SELECT_MENU_KART = 9,
	SELECT_MENU_ITEM = 10,
	SELECT_MENU_GIFTBOXSILVER = 11,
	SELECT_MENU_GIFTBOXGOLD = 12,
	SELECT_MENU_GIFTBOXDIA = 13,
	SELECT_MENU_CHALLENGE = 15,
	SELECT_MENU_SPEEDCHAMPIONSHIP = 16,
}
