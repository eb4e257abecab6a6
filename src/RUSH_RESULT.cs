/// <summary>
/// Result codes in the Response field of the server's replies; 0 is success. RES_E_CONNECTSERVER is
/// the client's own code for a lost connection.
/// </summary>
public enum RUSH_RESULT
{
    RES_E_CONNECTSERVER = -1,
    RES_OK = 0,
    RES_ETC = 1,
    RES_NOTEXISTUSER = 2,
    RES_NOTUSERITEM = 3,
    RES_NOITEM = 4,
    RES_NOT_EXIST = 5,
    RES_E_TIMEUPDATE = 6,
    RES_E_CASH_PRODUCT = 7,
    RES_E_SIZE_TENCENT = 8,
    RES_E_SECUREFAIL = 9,
    RES_NO_BALANCE = 38,
}
