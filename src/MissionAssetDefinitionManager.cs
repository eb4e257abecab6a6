/*
 * Holds the mission definitions read from the mission definition XML (see AssetDefinitionManager).
 */
public class MissionAssetDefinitionManager : AssetDefinitionManager
{
	public static MissionAssetDefinitionManager instance_ = null;
	public static MissionAssetDefinitionManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new MissionAssetDefinitionManager();
			}
			return instance_;
		}
	}

	private MissionAssetDefinitionManager() : base(AssetType.MISSION)
	{
	}

	protected override AssetDefinition CreateDefinition()
	{
		return new MissionAssetDefinition();
	}
}
