/// <summary>
/// The friends' ranking updater; the game names only the type (RankingUpdaterDelegate).
/// </summary>
public class FacebookRankingUpdater
{
}
