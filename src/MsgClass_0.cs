/// <summary>
/// Codes the rider name, photo, ranking and logout components send on CHANNEL_0 to the network
/// controller (registered under (int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE too), as the
/// request codes it switches on; the logout has no request of its own.
/// </summary>
public enum MsgClass_0
{
    CL0_ENTERA_NICNNAME = RUSH_CODE.RIDER_NAME_SAVE,
    CL0_PHOTO_UPLOAD = RUSH_CODE.PHOTO_SAVE,
    CL0_USER_RANKING = RUSH_CODE.CHALLENGERANKING,
    CL0_XIAOMI_MOBAGE_LOGOUT = 0,
}
