/// <summary>
/// Stage kinds, from NONE (0) through LOADING_DEFAULT (5).
/// </summary>
public enum StageType
{
    NONE = 0,
    MAIN,
    GAME,
    GAME_WIFI,
    LOADING_GAME,
    LOADING_DEFAULT,
}
