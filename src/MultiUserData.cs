/// <summary>
/// One user of a multiplayer room (userData.mUserDataDict, by slot); Moderators is 1 for the host.
/// </summary>
public class MultiUserData
{
	public bool IsAIPlayer;
	public string UserID;
	public string Name;
	public int Character;
	public int Kart;
	public int ItemHand;
	public int ItemHead;
	public int ItemKart;
	public int ItemFace;
	public int Ready;
	public int RushPoint;
	public int Slot;
	/// <summary>
	/// A value of 1 (MODERATOR.MODERATOR_TRUE) marks the room host.
	/// </summary>
	public int Moderators;
	public int Lucci;
	public int Rank;
	public float RaceTime;
	public bool IsDisconnect;

	/// <summary>
	/// Leaves every field at its default: false, null or 0.
	/// </summary>
	public MultiUserData()
	{
	}

	/// <summary>
	/// Sets every field except Rank, RaceTime and IsDisconnect. Those stay at 0, 0 and false until
	/// assigned later.
	/// </summary>
	public MultiUserData(bool isAIPlayer, string userID, string name, int character, int kart, int itemHand, int itemHead, int itemKart, int itemFace, int ready, int rushPoint, int slot, int moderators, int lucci)
	{
		IsAIPlayer = isAIPlayer;
		UserID = userID;
		Name = name;
		Character = character;
		Kart = kart;
		ItemHand = itemHand;
		ItemHead = itemHead;
		ItemKart = itemKart;
		ItemFace = itemFace;
		Ready = ready;
		RushPoint = rushPoint;
		Slot = slot;
		Moderators = moderators;
		Lucci = lucci;
	}
}
