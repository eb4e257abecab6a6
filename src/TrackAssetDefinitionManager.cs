/*
 * Holds the track definitions read from the track definition XML (see AssetDefinitionManager).
 */
public class TrackAssetDefinitionManager : AssetDefinitionManager
{
	public static TrackAssetDefinitionManager instance_ = null;
	public static TrackAssetDefinitionManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new TrackAssetDefinitionManager();
			}
			return instance_;
		}
	}

	private TrackAssetDefinitionManager() : base(AssetType.TRACK)
	{
	}

	protected override AssetDefinition CreateDefinition()
	{
		return new TrackAssetDefinition();
	}
}
