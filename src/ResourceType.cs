/// <summary>
/// Resource sources WEB (0) and MOBILE (1); SIZE is 2.
/// </summary>
public enum ResourceType
{
    WEB = 0,
    MOBILE = 1,

    SIZE,
}
