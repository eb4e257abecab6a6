/// <summary>
/// Record periods: ALL_TIME (0) and MONTHLY (1).
/// </summary>
public enum RecordType
{
    ALL_TIME = 0,
    MONTHLY,
}
