/// <summary>
/// Player kinds; NONE is 0, and SIZE is 5.
/// </summary>
public enum PlayerType
{
    NONE = 0,
    PLAYER,
    GHOST,
    AI,
    NET,
    SIZE,
};
