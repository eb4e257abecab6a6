/// <summary>
/// Success callback type that receives a single string.
/// </summary>
public delegate void OnSuccessWith(string str);
