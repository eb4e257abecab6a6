/*
 * Holds the character definitions read from the character definition XML (see AssetDefinitionManager).
 */
public class CharacterAssetDefinitionManager : AssetDefinitionManager
{
	public static CharacterAssetDefinitionManager instance_ = null;
	public static CharacterAssetDefinitionManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new CharacterAssetDefinitionManager();
			}
			return instance_;
		}
	}

	private CharacterAssetDefinitionManager() : base(AssetType.CHARACTER)
	{
	}

	protected override AssetDefinition CreateDefinition()
	{
		return new CharacterAssetDefinition();
	}
}
