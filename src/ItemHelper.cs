/// <summary>
/// Item constants: the parent an item is worn from (MENUScript.WearItem takes it as an int, as the
/// purchase path passes 3 for the shop).
/// </summary>
public static class ItemHelper
{
	public static class ItemParentType
	{
		public const int SHOP = 3;
	}
}
