/// <summary>
/// Face item slot; 0xFF is no item.
/// </summary>
public enum ITEM_FACE
{
	CHARACTER_DEFAULT = 0xFF,
}
