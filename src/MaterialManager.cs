/*
 * The shared materials of the game, set up once at the start.
 */
public class MaterialManager
{
	public static MaterialManager instance_ = null;
	public static MaterialManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new MaterialManager();
			}
			return instance_;
		}
	}

	public void Initialize()
	{
	}
}
