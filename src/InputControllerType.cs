/// <summary>
/// Three input controller kinds, A, B and C, numbered 0 to 2.
/// </summary>
public enum InputControllerType
{
    A = 0,
    B,
    C,
}
