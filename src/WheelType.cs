/// <summary>
/// Wheel positions 0 to 3; WHEEL_TYPE_SIZE is 4, the wheel count.
/// </summary>
public enum WheelType
{
    FRONT_LEFT = 0,
    FRONT_RIGHT,
    BACK_LEFT,
    BACK_RIGHT,

    WHEEL_TYPE_SIZE,
}
