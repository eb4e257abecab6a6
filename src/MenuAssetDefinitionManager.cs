/*
 * Holds the menu definitions read from the menu definition XML (see AssetDefinitionManager).
 */
public class MenuAssetDefinitionManager : AssetDefinitionManager
{
	public static MenuAssetDefinitionManager instance_ = null;
	public static MenuAssetDefinitionManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new MenuAssetDefinitionManager();
			}
			return instance_;
		}
	}

	private MenuAssetDefinitionManager() : base(AssetType.MENU)
	{
	}

	protected override AssetDefinition CreateDefinition()
	{
		return new MenuAssetDefinition();
	}
}
