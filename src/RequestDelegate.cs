/// <summary>
/// Callback type that receives a Request.
/// </summary>
public delegate void RequestDelegate(Request req);
