/// <summary>
/// TextManager type of the menu titles (TextManager.textType.menu).
/// </summary>
public enum eTEXTSHEET
{
	TS_MENUNAMETEXT = 99,
}
