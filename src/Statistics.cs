/// <summary>
/// Progress read from the options: missions cleared and tracks opened (track n opens once n
/// missions are cleared), the last mission race time against its time limit, and win counts.
/// </summary>
public class Statistics
{
	private static Statistics instance_ = null;
	public static Statistics Instance
	{
		get
		{
			if (instance_ == null)
				instance_ = new Statistics();
			return instance_;
		}
	}

	/// <summary>
	/// The player's time of the last mission race, 0 when not finished.
	/// </summary>
	public float mRaceTime = 0.0f;

	public void Initialize()
	{
		mRaceTime = 0.0f;
	}

	/// <summary>
	/// Cleared as of the last mission result seen: a clear that the save request has just counted
	/// shows as a first clear until its result popup has granted the rewards.
	/// </summary>
	public bool IsMissionCleared(int missionId)
	{
		return missionId < KartOptions.Instance.LastClearedMission;
	}

	/// <summary>
	/// The last mission race finished within its mission's time limit.
	/// </summary>
	public bool IsMissionSuccessful()
	{
		string limit = MissionAssetDefinitionManager.Instance.GetXmlData("Timelimit", KartManager.Instance.parameter_.track_);
		return mRaceTime > 0.0f && limit != null && mRaceTime <= System.Math.Abs(float.Parse(limit, System.Globalization.CultureInfo.InvariantCulture));
	}

	public bool IsTrackOpened(int trackIdx)
	{
		return trackIdx <= KartOptions.Instance.TotalClearedMission;
	}

	/// <summary>
	/// One more win on the current track and mode (saved with the options).
	/// </summary>
	public void IncreaseWinCount()
	{
		GameParameter param = KartManager.Instance.parameter_;
		byte count = KartOptions.Instance.GetWinCounter(param.track_)[(int)param.gameMode_];
		KartOptions.Instance.SetWinCounter(param.track_, (int)param.gameMode_, (byte)(count + 1));
	}
}
