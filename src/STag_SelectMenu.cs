/// <summary>
/// KartOptions.SelectedMenu values (MENUScript's menu positions) whose connection closes in the background (challenge to speed champion).
/// </summary>
public enum STag_SelectMenu
{
	MENUCHANLLENGE = MENUScript.SUBMENU_CONTENTS_STR.CHALLENGE,
	MENUSPEEDCHAMPION = MENUScript.SUBMENU_CONTENTS_STR.SPEEDCHAMPION,
}
