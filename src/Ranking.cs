/// <summary>
/// A track's ranking among the player's friends; the game names only the type (RankingDelegate).
/// </summary>
public class Ranking
{
}
