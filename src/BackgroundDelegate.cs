/// <summary>
/// Parameterless void callback type, so any method or lambda with no arguments and no result can be
/// assigned.
/// </summary>
public delegate void BackgroundDelegate();
