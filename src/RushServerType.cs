/// <summary>
/// Server kinds; TYPE_NONE is -1, and TYPE_MAX is 3, the count of real types.
/// </summary>
public enum RushServerType
{
    TYPE_NONE = -1,
    TYPE_LOGIN = 0,
    TYPE_GAME,
    TYPE_RELAY,
    TYPE_MAX
}
