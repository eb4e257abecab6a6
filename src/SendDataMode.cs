/// <summary>
/// Send modes: RELIABLE (0) and UNRELIABLE (1).
/// </summary>
public enum SendDataMode
{
    RELIABLE = 0,
    UNRELIABLE
}
