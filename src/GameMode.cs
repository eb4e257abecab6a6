/// <summary>
/// Three game modes; SIZE is 3, the count of modes before it.
/// </summary>
public enum GameMode
{
    ITEM_MODE = 0,
    SPEED_MODE,
    MISSION_MODE,
    SIZE
};
