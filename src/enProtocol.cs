/// <summary>
/// Request codes the race and room screens send to the network controller: the race start and
/// the room's back button (leaving the room).
/// </summary>
public enum enProtocol
{
    C2S_START_GAME = (int)RUSH_CODE.SINGLE_START,
    S2S_GAME_HURRY_FINISH_BACK = (int)RUSH_CODE.ROOM_OUT,
}
