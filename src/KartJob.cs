/// <summary>
/// A job posted to the race flow (GoCourse); type_ tells the kinds apart.
/// </summary>
public class KartJob
{
    public KartJobType type_;
}
