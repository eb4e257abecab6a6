/// <summary>
/// Medal grades with explicit values, from BRONZE (0) up to COMPLETE (3).
/// </summary>
public enum MedalType
{
    BRONZE = 0,
    SILVER = 1,
    GOLD = 2,
    COMPLETE = 3
}
