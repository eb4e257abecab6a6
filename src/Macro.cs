/// <summary>
/// Message code of the room list request (comp_explain_multi to the network controller).
/// </summary>
public static class Macro
{
	public const int ROOMLIST = (int)RUSH_CODE.UPDATE_ROOM_LIST;
}
