/// <summary>
/// Holds the request codes (signals) the stranger chat sends to the network controller.
/// </summary>
public class RushClient
{
    public enum _SIG_ID
    {
        SIG_ADDFRIENDS = (int)RUSH_CODE.ADD_FRIEND,
        SIG_CHATMESSAGE = (int)RUSH_CODE.CHAT_MESSAGE,
    }
}
