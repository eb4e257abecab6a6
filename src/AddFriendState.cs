/// <summary>
/// Friend-add result codes: SUCCESS is 0, and each failure has its own fixed nonzero code.
/// </summary>
public enum AddFriendState
{
    CANTADDME = 1056,
    ALREADYADDUSER = 1055,
    REACH_UPPER = 1054,
	NOTUSER = 1025,
    SUCCESS = 0,
}
