/// <summary>
/// Race item kinds; NONE is -1, the items run from 0 to 11, and COUNT is 12.
/// </summary>
public enum GameItem
{
    NONE = -1,

    BOOSTER = 0,
    BANANA,
    UFO,
    WATER_FLY,
    WATER_BOMB,
    DEVIL,

    WATER_MISSILE,
    GUARD,
    SHIELD,
    ROCKET,
    SIREN,
    EMP,

    COUNT,
}
