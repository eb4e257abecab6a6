/// <summary>
/// Kinds of worn item in the room packets (UserItemType); ITEM_SIZE counts them.
/// </summary>
public enum ITEM_TYPE
{
	ITEM_SKIN = 0,
	ITEM_COSTUME,
	ITEM_WING,
	ITEM_BACK,
	ITEM_SIZE,
}
