/// <summary>
/// Kart job kinds, from RACING_START (0) through TIME_OVER (3).
/// </summary>
public enum KartJobType
{
    RACING_START = 0,
    FINISH_NOTICES,
    RACE_OVER,
    TIME_OVER,
}
