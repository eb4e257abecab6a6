/// <summary>
/// Ids GUIResult uses: it registers as GUI_RESULT_TYPE, the id the result popups send SHOW_RESULT
/// to ((int)MonoBehaviourMessageType.SHOW_RESULT). Its requests go to RUSHCLIENT_TYPE, the network
/// controller's id.
/// </summary>
public static class MonoBehaviourType
{
    public const int GAME_APPLICATION_TYPE = 0;
    public const int RUSHCLIENT_TYPE = 1024;
    public const int GUI_RESULT_TYPE = (int)MonoBehaviourMessageType.SHOW_RESULT;
}
