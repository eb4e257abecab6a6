/// <summary>
/// Message center ids used by the network side: the stage (512) and the network controller (1024,
/// which MenuScene registers). ID_UNITY is where the add-friend request goes, as 66 goes to 1024
/// from list_challenge_menu_front.
/// </summary>
public static class MonoBehaviourID
{
    public const int NO_TYPE = 0;
    public const int ID_RUSH_CLIENT = 0;
    public const int STAGE_SERVER_RECEIVE = 512;
    public const int STAGE_CLIENT_SEND = 1024;
    public const int ID_UNITY = 1024;
}
