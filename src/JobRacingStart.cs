/*
 * Carries a RACING_START kart job holding a start time, which is 10 when built without an argument
 * and which GetStartTime logs and returns.
 */
using UnityEngine;

public class JobRacingStart : KartJob
{
    public const float DEFAULT_START_TIME = 10.0f;
    //スタート時間
    private float startTime_;

    /// <summary>
    /// レース開始までの時間を設定
    /// </summary>
    public JobRacingStart()
    :this(10.0f)
    {
    }
    public JobRacingStart(float racingStartTime)
    {
        type_ = KartJobType.RACING_START;
        startTime_ = racingStartTime;
    }

    /// <summary>
    /// スタート時間を取得
    /// </summary>
    /// <returns>時間</returns>
    public float GetStartTime() 
    {
        // Each read writes the value to the Unity log, so every call adds a console line.
        UnityEngine.Debug.Log("GetStartTime : " + startTime_);
        return startTime_;
    }
}
