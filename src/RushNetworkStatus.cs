/// <summary>
/// Reachability states with the same names and values (0, 1, 2) as NetworkStatus.
/// </summary>
public enum RushNetworkStatus
{
    NOT_REACHABLE = 0,
    REACHABLE_VIA_WIFI = 1,
    REACHABLE_VIA_WWAN = 2
}
