/// <summary>
/// Mouse action states from PUSH (0) through RELEASE (3), including OUT_OF_RANGE.
/// </summary>
public enum MouseAction
{
    PUSH = 0,
    PRESSING_,
    OUT_OF_RANGE,
    RELEASE,
}
