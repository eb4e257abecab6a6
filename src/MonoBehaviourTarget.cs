/// <summary>
/// Sender id of the in-race and room screens' requests to the network controller.
/// </summary>
public enum MonoBehaviourTarget
{
    RushClient = 1024,
}
