/// <summary>
/// Callback type that receives a FacebookRankingUpdater.
/// </summary>
public delegate void RankingUpdaterDelegate(FacebookRankingUpdater u);
