/// <summary>
/// Client request codes, as the network controller's ProcessClientMessage switches on them.
/// </summary>
public enum RUSH_CLIENT_MESSAGE_ID
{
    CM_RUSH_FRIENDGIFT_REQ = (int)RUSH_CODE.GIFT_FRIEND_POWER,
    CM_RUSH_SPEEDCHAMPIONRANKING_FRIEND_REQ = (int)RUSH_CODE.GET_SPEEDCHAMPION_FRIENDRANKING,
}
