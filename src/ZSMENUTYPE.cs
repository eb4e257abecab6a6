/// <summary>
/// KartOptions.SelectedMenu values (an int: callers set it to 0 and compare it with ints).
/// </summary>
public static class ZSMENUTYPE
{
	public const int TYPE_MAIN_MENU = 0;
	public const int TYPE_TUTORIAL = 1;
	public const int CLAN_MENU = 2;
}
