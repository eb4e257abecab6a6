/// <summary>
/// Message kind identifiers, numbered in listed order starting with BLACK_BAR at 0.
/// </summary>
public enum MonoBehaviourMessageType
{
    BLACK_BAR = 0,

    SHOW_UI,

    CHANGE_CAMERA_CONTROL,

    CHANGE_CHARACTER_ANIMATION,

    GOAL_IN,

    UPDATE_ITEMSLOTS,

    RESET,

    ENTER_USER_SECTION,

    CHANGE_KART_ANIMATION,

    ITEM,

    WARP,

    APPLY_ITEM,

    SHOW_RESULT,

    GET_ITEM,

    GAMESTAGE_COMMAND,

    PAUSE,
    RESUME,

    SIMPLE_MESSAGE,

    CHANGE_SCENE,

    NETWORK_STAT_MESSAGE,
    FACEBOOK_MESSAGE,
    MPNETWORK_MESSAGE,
    FB_LOGIN_POPUP_MESSAGE,
    RESTORE_PURCHASES_POPUP_MESSAGE,
    PURCHASE_CONFIRM_POPUP_MESSAGE,
    RACE_OVER,
    PLAY_SOUND,
    UPDATE_RANKING,
    RUSHCLIENT_MESSAGE,
    RUSHSERVER_MESSAGE,
    CHATMESSAGE_MESSAGE,
    /// <summary>
    /// SIZE is 31, the count of members before it; ADDFRIEND (32) comes after it, so anything
    /// bounded by SIZE leaves ADDFRIEND out.
    /// </summary>
    SIZE,
    ADDFRIEND,
    /// <summary>
    /// RUSHNETWORK_MESSAGE is set apart at 1024, well above the sequential values.
    /// </summary>
    RUSHNETWORK_MESSAGE = 1024,
}
