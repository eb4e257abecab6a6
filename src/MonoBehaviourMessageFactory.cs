/// <summary>
/// Hands out the message of each type, in the form its receivers cast it to. Initialize makes one
/// message a type (up to SIZE); GetMessage returns that same message each time.
/// </summary>
public class MonoBehaviourMessageFactory
{
    private static MonoBehaviourMessageFactory instance_ = null;

    public static MonoBehaviourMessageFactory Instance
    {
        get
        {
            if (instance_ == null)
                instance_ = new MonoBehaviourMessageFactory();
            return instance_;
        }
    }

    /// <summary>
    /// Holds one slot per MonoBehaviourMessageType below SIZE. Until Initialize runs, every slot is
    /// null, so GetMessage returns null.
    /// </summary>
    private MonoBehaviourMessage[] messages_ = new MonoBehaviourMessage[(int)MonoBehaviourMessageType.SIZE];

    /// <summary>
    /// Fills every slot with a plain message first, then replaces the types whose receivers cast to
    /// a parameter form. Calling it again swaps all messages for fresh ones.
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < messages_.Length; ++i)
            messages_[i] = new MonoBehaviourMessage((MonoBehaviourMessageType)i);

        // Each form must match the receiver's cast. For example, MonoBehaviourStage casts
        // RUSHSERVER_MESSAGE to MonoBehaviourMessage2Param<int, int>, so a different form here
        // would throw InvalidCastException there.
        messages_[(int)MonoBehaviourMessageType.APPLY_ITEM] = new MonoBehaviourMessage2Param<GameItem, ApplyItemParam>(MonoBehaviourMessageType.APPLY_ITEM);
        messages_[(int)MonoBehaviourMessageType.SHOW_RESULT] = new MonoBehaviourMessage2Param<bool, bool>(MonoBehaviourMessageType.SHOW_RESULT);
        messages_[(int)MonoBehaviourMessageType.GAMESTAGE_COMMAND] = new MonoBehaviourMessage1Param<GameStageCommand>(MonoBehaviourMessageType.GAMESTAGE_COMMAND);
        messages_[(int)MonoBehaviourMessageType.CHANGE_SCENE] = new MonoBehaviourMessage1Param<StageType>(MonoBehaviourMessageType.CHANGE_SCENE);
        messages_[(int)MonoBehaviourMessageType.MPNETWORK_MESSAGE] = new MonoBehaviourMessage1Param<int>(MonoBehaviourMessageType.MPNETWORK_MESSAGE);
        messages_[(int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE] = new MonoBehaviourMessage2Param<int, int>(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
        messages_[(int)MonoBehaviourMessageType.RUSHSERVER_MESSAGE] = new MonoBehaviourMessage2Param<int, int>(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
        messages_[(int)MonoBehaviourMessageType.CHATMESSAGE_MESSAGE] = new MonoBehaviourMessage3Param<int, string, int>(MonoBehaviourMessageType.CHATMESSAGE_MESSAGE);
    }

    /// <summary>
    /// Returns the single shared instance for the type, so each Initialize call on it overwrites
    /// the params any earlier holder still reads. A type at or above SIZE throws
    /// IndexOutOfRangeException.
    /// </summary>
    public MonoBehaviourMessage GetMessage(MonoBehaviourMessageType type)
    {
        return messages_[(int)type];
    }
}
