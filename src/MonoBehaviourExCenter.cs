using System.Collections.Generic;

/// <summary>
/// Delivers messages by id: a message sent to a target id reaches the ReceiveMessage of the
/// behaviour last registered under that id (1024 the network controller, 512 the current stage).
/// An id with no live behaviour drops the message, and SendMessage answers false.
/// </summary>
public class MonoBehaviourExCenter
{
    private static MonoBehaviourExCenter instance_ = null;

    public static MonoBehaviourExCenter Instance
    {
        get
        {
            if (instance_ == null)
                instance_ = new MonoBehaviourExCenter();
            return instance_;
        }
    }

    private Dictionary<int, MonoBehaviourEx> behaviours_ = new Dictionary<int, MonoBehaviourEx>();

    public void RegistMonoBehaviour(int id, MonoBehaviourEx behaviour)
    {
        behaviours_[id] = behaviour;
    }

    public bool SendMessage(int senderId, int targetId, MonoBehaviourMessage msg)
    {
        MonoBehaviourEx target;
        if (!behaviours_.TryGetValue(targetId, out target) || target == null)
            return false;
        target.ReceiveMessage(senderId, msg);
        return true;
    }

    public bool SendMessage(MonoBehaviourMessageType senderId, MonoBehaviourMessageType targetId, MonoBehaviourMessage msg)
    {
        return SendMessage((int)senderId, (int)targetId, msg);
    }
}
