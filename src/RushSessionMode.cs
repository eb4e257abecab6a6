/// <summary>
/// Session roles: NONE (0), HOST (1) or CLIENT (2).
/// </summary>
public enum RushSessionMode
{
    NONE = 0,
    HOST,
    CLIENT
}
