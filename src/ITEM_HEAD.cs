/// <summary>
/// Head item slot; 0xFF is no item.
/// </summary>
public enum ITEM_HEAD
{
	CHARACTER_DEFAULT = 0xFF,
}
