/// <summary>
/// Session roles: SERVER (0) and CLIENT (1).
/// </summary>
public enum SessionMode
{
    SERVER = 0,
    CLIENT,
}
