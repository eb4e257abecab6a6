/// <summary>
/// Message center targets: the network controller (registered as 1024) and the stage that takes
/// server results (MonoBehaviourID.STAGE_SERVER_RECEIVE).
/// </summary>
public enum enMessageCenterTarget
{
    RushServer = 512,
    RushClient = 1024,
}
