/// <summary>
/// Delivery modes for sent data: RELIABLE (0) and UNRELIABLE (1).
/// </summary>
public enum RushSendDataMode
{
    RELIABLE = 0,
    UNRELIABLE
};
