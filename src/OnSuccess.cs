/// <summary>
/// Parameterless void callback type used to report success.
/// </summary>
public delegate void OnSuccess();
