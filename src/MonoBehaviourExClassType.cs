/// <summary>
/// Sender id of the garage's receipt request.
/// </summary>
public enum MonoBehaviourExClassType
{
    RUSHCLIENTSCRIPT = 0,
}
