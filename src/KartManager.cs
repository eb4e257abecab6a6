using System.IO;

/// <summary>
/// The player's race and network state: the race objects (set up by singleManager and GoCourse),
/// the kart counts, the network-busy flag and the multiplayer warning count.
/// </summary>
public class KartManager
{
	public const int PLAYER_MAX_KART = 6;
	public static int MAX_KART = 6;
	public static int MAX_MULTIKART = 6;
	public static int PLAYER_KART_IDX = 0;
	public static bool first_login = true;

	// Highest rank point of each glove, yellow to black, 5 levels a colour; above the last is "m".
	private static readonly int[] GLOVE_RP = { 69, 149, 259, 409, 599, 899, 1409, 1929, 2499, 3199, 3899, 4599, 5999, 7799, 9899,
		11899, 13199, 14499, 15799, 20099, 25699, 29699, 34399, 39399, 44799, 50999, 57499, 63999, 69999 };

	public static KartManager instance_ = null;
	public static KartManager Instance
	{
		get
		{
			if (instance_ == null)
				instance_ = new KartManager();
			return instance_;
		}
	}

	public GameParameter parameter_ = new GameParameter();
	public RaceResult result_;
	public GoKart[] goKart_ = new GoKart[PLAYER_MAX_KART];
	public GoPlayKart goPlayKart_;
	public GoCourse goCourse_;

	public int WarningCount = 0;
	public bool bIsHackUser = false;
	public short selEmoticon = 0;
	private bool networkProc_ = false;

	/// <summary>
	/// The glove picture of a rank point, e.g. 30000 gives "image/glove/glove_d3".
	/// </summary>
	public static string GetMyGloveImagePath(int rushPoint)
	{
		int i = 0;
		while (i < GLOVE_RP.Length && rushPoint > GLOVE_RP[i])
			++i;
		return string.Format("image/glove/glove_{0}{1}", "ygbrdm"[i / 5], 5 - i % 5);
	}

	/// <summary>
	/// True while a network request is in progress (screens then ignore their buttons).
	/// </summary>
	public bool GetNetworkProc()
	{
		return networkProc_;
	}

	public void SetNetworkProc(bool proc)
	{
		networkProc_ = proc;
	}

	/// <summary>
	/// Seconds since the start signal of the current race, 0 when none runs.
	/// </summary>
	public float GetPlayTime()
	{
		return goCourse_ != null ? goCourse_.PlayTime : 0.0f;
	}

	public int GetGoKartCount()
	{
		int count = 0;
		foreach (GoKart kart in goKart_)
			if (kart != null)
				++count;
		return count;
	}

	/// <summary>
	/// Makes the folder that race records are kept in.
	/// </summary>
	public void CheckDirectory()
	{
		Directory.CreateDirectory(TelvimexUtil.recordPath);
	}
}
