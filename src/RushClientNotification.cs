/// <summary>
/// The add-friend request code, as the network controller's ProcessClientMessage switches on it.
/// </summary>
public enum RushClientNotification
{
    E_ADD_FRIEND_REQUEST = (int)RUSH_CODE.ADD_FRIEND,
}
