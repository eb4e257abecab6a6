/// <summary>
/// Two-step connection status, START (0) followed by FINISH (1).
/// </summary>
public enum FacebookConnectionStatus
{
    START = 0,
    FINISH,
}
