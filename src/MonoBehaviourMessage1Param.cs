/// <summary>
/// A message carrying one value.
/// </summary>
public class MonoBehaviourMessage1Param<T> : MonoBehaviourMessage
{
    public T param_;

    public MonoBehaviourMessage1Param(MonoBehaviourMessageType type) : base(type)
    {
    }

    public MonoBehaviourMessage Initialize(T param)
    {
        param_ = param;
        return this;
    }
}
