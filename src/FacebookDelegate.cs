/// <summary>
/// Callback type that receives the Facebook object passed to it.
/// </summary>
public delegate void FacebookDelegate(Facebook fb);
