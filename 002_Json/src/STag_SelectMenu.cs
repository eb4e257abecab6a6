/// <summary>
/// KartOptions.SelectedMenu values whose connection closes in the background (challenge to speed champion).
/// </summary>
public enum STag_SelectMenu
{
	MENUCHANLLENGE = 3,
	MENUSPEEDCHAMPION = 4,
}
