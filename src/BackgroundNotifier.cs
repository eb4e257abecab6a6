/// <summary>
/// Passes the app's going to the background and coming back (NativeHelper's OnStop/OnStart) to
/// the callbacks the network controller sets.
/// </summary>
public static class BackgroundNotifier
{
    public static System.Action resign_;
    public static System.Action active_;

    public static void DidEnterBackground()
    {
        if (resign_ != null)
            resign_();
    }

    public static void DidBecomeActive()
    {
        if (active_ != null)
            active_();
    }
}
