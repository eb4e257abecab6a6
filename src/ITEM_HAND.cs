/// <summary>
/// Hand item slot; 0xFF is no item.
/// </summary>
public enum ITEM_HAND
{
	CHARACTER_DEFAULT = 0xFF,
}
