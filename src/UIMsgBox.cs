/// <summary>
/// Message box styles, by the type number msgBox reads: 1 shows yes/no, 2 OK only.
/// </summary>
public class UIMsgBox
{
	public enum MSGBOX_STYLE
	{
		RETRY_CANCEL = 1,
		OK_ONLY = 2,
	}
}
