/// <summary>
/// This job carries a drive end time just like JobTimeOver. Only the FINISH_NOTICES tag tells the
/// two apart.
/// </summary>
public class JobFinishNotices : KartJob
{
   private float driveEndTime_;

    /// <summary>
    /// 生成イニシャライザ
    /// </summary>
    /// <param name="driveEndTime">ドライブ終了時間</param>
    public JobFinishNotices(float driveEndTime)
    {
        type_ = KartJobType.FINISH_NOTICES;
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
