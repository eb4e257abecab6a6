/// <summary>
/// Command carried by the MPNETWORK_MESSAGE that msgBox sends when an "MPNotice" box is confirmed.
/// </summary>
public enum MessageEventCommand
{
    INPGAME_MSGBOX_GOTOMAIN = 0,
}
