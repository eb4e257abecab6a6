/// <summary>
/// Time sync progress, from WAITING_FOR_SERVER (0) through SYNCED (3).
/// </summary>
public enum TimeSyncState
{
    WAITING_FOR_SERVER = 0,
    READY_TO_SYNC,
    SYNCING,
    SYNCED,
}
