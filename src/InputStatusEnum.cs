/// <summary>
/// Input statuses; NONE is -1, and ACCEL through ITEM2 run from 0 to 9.
/// </summary>
public enum InputStatusEnum
{
    NONE = -1,
    ACCEL = 0,
    BREAK,
    DRIFT,
    DRIFTL,
    DRIFTR,
    LEFT,
    RIGHT,
    BOOST,
    ITEM1,
    ITEM2,
}
