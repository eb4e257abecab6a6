/// <summary>
/// Session states: AVAILABLE (0), CONNECTING (1) and CONNECTED (2).
/// </summary>
public enum SessionState
{
    AVAILABLE = 0,
    CONNECTING,
    CONNECTED,
}
