/// <summary>
/// Driving options; SIZE is 4, the number of options listed before it.
/// </summary>
public enum DriveOption
{
    DEFAULT = 0,
    RECORD_AI,
    DEVICE,
    TRACK_TEST,
    SIZE,
}
