/// <summary>
/// GUI layout kinds; IPHONE is the only entry, so SIZE is 1.
/// </summary>
public enum GUIType
{
    IPHONE = 0,
    SIZE
}
