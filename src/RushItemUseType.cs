/// <summary>
/// Item use kinds, from USE_PERMANENT (0) through USE_TREASURE (3).
/// </summary>
public enum RushItemUseType
{
    USE_PERMANENT = 0,
    USE_CONSUMABLE,
    USE_SUBSCRIPTION,
    USE_TREASURE,
};
