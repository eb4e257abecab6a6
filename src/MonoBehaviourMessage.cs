/// <summary>
/// A message passed between behaviours through MonoBehaviourExCenter; type_ says which form it has.
/// </summary>
public class MonoBehaviourMessage
{
    public MonoBehaviourMessageType type_;

    public MonoBehaviourMessage(MonoBehaviourMessageType type)
    {
        type_ = type;
    }
}
