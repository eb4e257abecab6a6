using UnityEngine;

/// <summary>
/// Base of a scene's stage object (EULAScene, MenuScene). StageController sends the stage a
/// CHANGE_SCENE message when a stage change is asked for; the stage answers with
/// ReadyToChangeScene once it is ready, and the next scene loads. Server results
/// (RUSHSERVER_MESSAGE: lparam_ result, rparam_ request code) are handed on to the menu.
/// </summary>
public class MonoBehaviourStage : MonoBehaviourEx
{
    protected virtual void Start()
    {
    }

    protected void ReadyToChangeScene()
    {
        StageController.Instance.LoadNextStage();
    }

    public override void ReceiveMessage(int senderId, MonoBehaviourMessage msg)
    {
        if (msg.type_ != MonoBehaviourMessageType.RUSHSERVER_MESSAGE) return;
        MonoBehaviourMessage2Param<int, int> result = (MonoBehaviourMessage2Param<int, int>)msg;
        int code = result.rparam_;
        // RushServerError reports with code 0, a lost connection with -1.
        if (code == -1)
        {
            popupManager.Instance.ShowMessageBox(2, string.Empty, SysTextManager.Inst.GetText("COMMON_ERROR_NETWORK"), "TryReconnect");
            return;
        }
        if (code == 0)
        {
            if (result.lparam_ != (int)RUSH_RESULT.RES_OK) popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("NETWORK_ERROR"));
            return;
        }
        switch (code)
        {
            case (int)RUSH_CODE.ROOM_CREATE: MENUScript.SetCurrentMenu((int)MENUScript.SUBMENU_CONTENTS_STR.MP_WAITINGROOM_HOST); break;
            case (int)RUSH_CODE.ROOM_IN: MENUScript.SetCurrentMenu((int)MENUScript.SUBMENU_CONTENTS_STR.MP_WAITINGROOM); break;
            case (int)RUSH_CODE.ROOM_OUT: MENUScript.Instance.InvokeRoomList(); break;
            case (int)RUSH_CODE.ROOM_IN2:
            case (int)RUSH_CODE.ROOM_OUT2: ToMenu("GameUserChanged", null); break;
            case (int)RUSH_CODE.NEW_HOST: ToMenu("BecameHost", true); break;
            case (int)RUSH_CODE.READY_CHANGE: ToMenu("ReadyStatusChanged", null); break;
            case (int)RUSH_CODE.TRACK_CHANGE: ToMenu("GameTrackChanged", null); break;
            case (int)RUSH_CODE.GAME_MODE_CHANGE: ToMenu("GameModeChanged", null); break;
            case (int)RUSH_CODE.HOSTWARNING: ToMenu("RefreshEmo", null); break;
            case (int)RUSH_CODE.GAME_START: ToMenu("StartGame", null); break;
            // The open screen's start handler reads getVerifyChallengePacket.haspower.
            case (int)RUSH_CODE.VERIFY_CHALLENGE: ToMenu("gameStart", null); ToMenu("challengeStart", null); break;
            case (int)RUSH_CODE.CHALLENGE_FRINDLIST:
                MENUScript.listController((int)MENUScript.SCROLL_VIEW_TYPE.SV_CHALLENGE_FRIEND, MENUScript.DefaultCount((int)MENUScript.SUBMENU_CONTENTS_STR.CHALLENGE));
                break;
            case (int)RUSH_CODE.GET_SPEED_CHAMPO_RANK: ToMenu("initPlayer", null); MENUScript.openSpeedChampionRanking(); break;
            case (int)RUSH_CODE.GET_TRACK_RANKING: ToMenu("UpdateList", null); break;
            case (int)RUSH_CODE.ATTEND: MENUScript.playPrefab("popup_stamp"); break;
            case (int)RUSH_CODE.VSCAMP: popupManager.Instance.ShowVSEventMessageBox(); break;
        }
    }

    static void ToMenu(string method, object value)
    {
        MENUScript.Instance.BroadcastMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }
}
