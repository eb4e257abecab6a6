/// <summary>
/// Text sheets a menu title reads its names from (TextManager.getValue's first argument).
/// </summary>
public static class categoryType
{
	public const int _MENU_TITLE_TRACK__ = (int)AssetType.TRACK;
}
