/// <summary>
/// レース終了を知らせるジョブ
/// </summary>
public class JobRacingOver : KartJob
{
    private float raceOverTime_;

    /// <summary>
    /// 生成イニシャライザ
    /// </summary>
    /// <param name="raceOverTime">レース終了時間</param>
    public JobRacingOver(float raceOverTime)
    {
        // RACE_OVER is the tag the race flow sees. The time is stored as given, with no range
        // check.
        type_ = KartJobType.RACE_OVER;
        raceOverTime_ = raceOverTime;
    }

    /// <summary>
    /// レース終了時間を取得
    /// </summary>
    /// <returns>レース終了時間</returns>
    public float GetRaceOverTime() 
    {
        return raceOverTime_;
    }
}
