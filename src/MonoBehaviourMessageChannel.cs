/// <summary>
/// Sender ids of messages sent from the result popups and menu components.
/// </summary>
public enum MonoBehaviourMessageChannel
{
    CHANNEL_0 = 0,
    CONTROL,
}
