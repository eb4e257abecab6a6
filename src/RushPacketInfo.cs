/// <summary>
/// Names of client requests as the menu screens send them; each is a RUSH_CODE value.
/// </summary>
public class RushPacketInfo
{
    public enum COMMAND
    {
        REQ_RECIPT_VERIFY = RUSH_CODE.PURCHASE_ITEM,
        VERIFY_GARAGE_ITEM = RUSH_CODE.GARAGE_ITEM,
        GET_GIFT_POWER = RUSH_CODE.RECEIVE_POWER,
        REQ_ACCEPT_CHALLENGE = RUSH_CODE.ACCEPT_CHALLENGE,
    }
}
