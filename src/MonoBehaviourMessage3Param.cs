/// <summary>
/// A message carrying three values (chat: friend id, text, request code).
/// </summary>
public class MonoBehaviourMessage3Param<L, M, R> : MonoBehaviourMessage
{
    public L lparam_;
    public M mparam_;
    public R rparam_;

    public MonoBehaviourMessage3Param(MonoBehaviourMessageType type) : base(type)
    {
    }

    public MonoBehaviourMessage Initialize(L lparam, M mparam, R rparam)
    {
        lparam_ = lparam;
        mparam_ = mparam;
        rparam_ = rparam;
        return this;
    }
}
