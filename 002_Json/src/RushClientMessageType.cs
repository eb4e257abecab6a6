/// <summary>
/// The send kind (lparam_) and request type (rparam_) GUIResult puts in its client messages.
/// </summary>
public static class RushClientMessageType
{
    public const int SOCKET_SEND = 0;
    public const int OTHERS = 1;

    public const int REQUEST_COMPENSATION = 0;
    public const int REQUEST_REMOVEPLAYER = 1;
    public const int REQUEST_MISSIONCOMPLETION = 2;
    public const int SEND_CHALLENGE = 3;
    public const int SWITCHCHALLENGE = 4;
    public const int SPEEDCHAMPION_RESULT = 5;
    public const int REQUEST_SINGLEPLAYER = 6;
}
