/// <summary>
/// Callback type that receives an FBProfileImageUpdater instance.
/// </summary>
public delegate void FBProfileImageUpdaterDelegate(FBProfileImageUpdater u);
