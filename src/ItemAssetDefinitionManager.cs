/*
 * Holds the item definitions read from the item definition XML (see AssetDefinitionManager).
 */
public class ItemAssetDefinitionManager : AssetDefinitionManager
{
	public static ItemAssetDefinitionManager instance_ = null;
	public static ItemAssetDefinitionManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new ItemAssetDefinitionManager();
			}
			return instance_;
		}
	}

	private ItemAssetDefinitionManager() : base(AssetType.ITEM)
	{
	}

	protected override AssetDefinition CreateDefinition()
	{
		return new ItemAssetDefinition();
	}
}
