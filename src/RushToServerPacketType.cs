/// <summary>
/// Client requests the message screens send; each is a RUSH_CODE value.
/// </summary>
public enum RushToServerPacketType
{
    PLAYERGETPOWER = RUSH_CODE.RECEIVE_POWER,
    ACCEPTCHALLENGE = RUSH_CODE.ACCEPT_CHALLENGE,
}
