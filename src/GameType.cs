/// <summary>
/// Game session kinds, from SINGLE (0) through SPEED_CHAMPION (5).
/// </summary>
public enum GameType
{
    SINGLE = 0,
    MISSION,
    MULTI_SINGLE,
    MULTI,
    CHALLENGE,
    SPEED_CHAMPION
};
