/// <summary>
/// One chat or system message from a user. A struct: readers copy it, change isRead and write it
/// back. Type 0 and 4 are chat text, 1 a challenge (Par holds its group id), 2 and 3 gifts.
/// </summary>
public struct MessageInfo
{
	public long Message_idx;
	public int UserId;
	public string UserName;
	public int Type;
	public string Message;
	public string Par;
	public string Data;
	public bool isRead;
}
