/// <summary>
/// Target of msgBox's MPNETWORK_MESSAGE: the current stage (MenuScene restarts its login check).
/// </summary>
public enum MsgResponseMsg
{
    RESPONSE_MPMISSION_MESSAGE = 512,
}
