/// <summary>
/// Message center targets of client requests: SELF is the network controller (registered as 1024).
/// </summary>
public enum REQUEST_CALL_TYPE
{
    REQUEST_CALL_TYPE_SELF = 1024,
}
