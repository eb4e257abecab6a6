/// <summary>
/// The send kind (lparam_) and request type (rparam_) GUIResult puts in its client messages. The
/// request types are the request codes the network controller switches on; removing a player has no
/// request of its own there. Switching challenge reports a taken-up challenge's race (request 80).
/// </summary>
public static class RushClientMessageType
{
    public const int SOCKET_SEND = 0;
    public const int OTHERS = 1;

    public const int REQUEST_COMPENSATION = (int)RUSH_CODE.SINGLE_COMPENSATION;
    public const int REQUEST_REMOVEPLAYER = -2;
    public const int REQUEST_MISSIONCOMPLETION = (int)RUSH_CODE.MISSIONDATA_SAVE2;
    public const int SEND_CHALLENGE = (int)RUSH_CODE.CHALLENGE_RESULT;
    public const int SWITCHCHALLENGE = (int)RUSH_CODE.ACCEPT_CHALLENGE_RESULT;
    public const int SPEEDCHAMPION_RESULT = (int)RUSH_CODE.SEND_SPEED_CHAMPO_GAMERESULT;
    public const int REQUEST_SINGLEPLAYER = (int)RUSH_CODE.SINGLE_END;
}
