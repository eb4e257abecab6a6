/// <summary>
/// Kart states: NO_STATE (0) and GOAL_IN (1).
/// </summary>
public enum KartState
{
    NO_STATE = 0,
    GOAL_IN,
}
