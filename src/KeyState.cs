/// <summary>
/// Key states NONE, PUSH, PRESS and RELEASE, numbered 0 to 3.
/// </summary>
public enum KeyState
{
    NONE = 0,
    PUSH,
    PRESS,
    RELEASE,
}
