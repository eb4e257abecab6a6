/// <summary>
/// Callback type that receives a Ranking.
/// </summary>
public delegate void RankingDelegate(Ranking ranking);
