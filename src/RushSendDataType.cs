/// <summary>
/// Marks sent data as INGAME (0) or UNINGAME (1).
/// </summary>
public enum RushSendDataType
{
    INGAME = 0,
    UNINGAME = 1
}
