/// <summary>
/// Kart item slot; 0xFF is no item.
/// </summary>
public enum ITEM_KART
{
	KART_DEFAULT = 0xFF,
}
