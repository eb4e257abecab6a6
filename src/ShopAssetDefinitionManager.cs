/*
 * Holds the shop definitions read from the shop definition XML (see AssetDefinitionManager).
 */
public class ShopAssetDefinitionManager : AssetDefinitionManager
{
	public static ShopAssetDefinitionManager instance_ = null;
	public static ShopAssetDefinitionManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new ShopAssetDefinitionManager();
			}
			return instance_;
		}
	}

	private ShopAssetDefinitionManager() : base(AssetType.SHOP)
	{
	}

	protected override AssetDefinition CreateDefinition()
	{
		return new ShopAssetDefinition();
	}
}
