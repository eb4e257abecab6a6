/// <summary>
/// タイムオーバーを知らせるジョブ
/// </summary>
public class JobTimeOver : KartJob
{
    private float driveEndTime_;

	/// <summary>
	/// 生成イニシャライザ
	/// </summary>
	/// <param name="driveEndTime">ドライブ終了時間</param>
	public JobTimeOver(float driveEndTime)
    {
        // TIME_OVER is the only thing separating this from JobFinishNotices. Keep the tags
        // distinct, or both jobs are handled alike.
        type_ = KartJobType.TIME_OVER;
        driveEndTime_ = driveEndTime;
    }

    /// <summary>
    /// ドライブ終了時間を取得
    /// </summary>
    /// <returns>ドライブ終了時間</returns>
    public float GetDriveEndTime() {
        return driveEndTime_;
    }
}
