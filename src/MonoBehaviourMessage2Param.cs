/// <summary>
/// A message carrying two values; client requests put the request code in rparam_.
/// </summary>
public class MonoBehaviourMessage2Param<L, R> : MonoBehaviourMessage
{
    public L lparam_;
    public R rparam_;

    public MonoBehaviourMessage2Param(MonoBehaviourMessageType type) : base(type)
    {
    }

    public MonoBehaviourMessage Initialize(L lparam, R rparam)
    {
        lparam_ = lparam;
        rparam_ = rparam;
        return this;
    }
}
