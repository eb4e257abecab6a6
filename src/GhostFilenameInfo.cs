/// <summary>
/// The best record of a track and mode (KartOptions.GetBestInfo): its finish time in seconds.
/// </summary>
public class GhostFilenameInfo
{
	public float finishTime_;

	public GhostFilenameInfo(float finishTime)
	{
		finishTime_ = finishTime;
	}
}
