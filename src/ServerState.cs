/// <summary>
/// Server states LOADING (0) and READY (1), with implicit values.
/// </summary>
public enum ServerState
{
    LOADING,
    READY,
}
