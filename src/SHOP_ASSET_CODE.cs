/// <summary>
/// What a present holds (PresentPacket.PresentType).
/// </summary>
public enum SHOP_ASSET_CODE
{
	SHOP_ASSET_LUCCI = 0,
	SHOP_ASSET_DIA = 1,
	SHOP_ASSET_ITEM = 2,
}
