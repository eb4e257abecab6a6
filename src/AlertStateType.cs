public enum AlertStateType
{
    KART = 0,
    CHARACTER,
    TRACK,
    BUNDLE,
    BUNDLE_INFO,
    /// <summary>
    /// SIZE counts the entries before it.
    /// </summary>
    SIZE,
}
