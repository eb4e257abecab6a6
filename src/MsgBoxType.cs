/// <summary>
/// Message box type numbers as popupManager takes them (an int): MBT_OK is the OK-only box.
/// </summary>
public static class MsgBoxType
{
	public const int MBT_OK = (int)UIMsgBox.MSGBOX_STYLE.OK_ONLY;
}
