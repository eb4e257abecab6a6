/// <summary>
/// The ranking server's record poster; the game names only the type (RecordPosterDelegate).
/// </summary>
public class RecordPoster
{
}
