/// <summary>
/// Ranking periods: ALL_TIME (0) and THIS_MONTH (1).
/// </summary>
public enum RankingType
{
    ALL_TIME = 0,
    THIS_MONTH,
}
