/*
 * Takes requests for the asset bundles a kart, character, item or track needs. The game's assets
 * come with its Resources here, so there is no bundle to download and every request is done at once.
 */
public class ResourceLoader
{
	public static ResourceLoader instance_ = null;
	public static ResourceLoader Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new ResourceLoader();
			}
			return instance_;
		}
	}

	public void Initialize()
	{
	}

	public void RequestAssetBundle(string name)
	{
	}

	public void RequestAssetBundleByEditor(string name, bool mobile = false)
	{
		RequestAssetBundle(name);
	}

	public bool IsDone()
	{
		return true;
	}
}
