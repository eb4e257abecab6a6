using UnityEngine;

/// <summary>
/// Runs the change from one stage to the next. ChangeStage records the stages for
/// GameLoadingStageStaticVariable; on the next frame the current stage and the network controller
/// get a CHANGE_SCENE message, and the stage's ReadyToChangeScene loads the next scene (a race
/// through the loading scene, whose GameLoadingStage loads the race). Nothing is drawn or played
/// here, so fades and sounds only keep their values.
/// </summary>
public class StageController : MonoBehaviour
{
    public enum FxType
    {
        CLICK = 0,
    }

    private static StageController instance_ = null;

    public static StageController Instance
    {
        get
        {
            if (instance_ == null)
            {
                GameObject go = new GameObject("StageController");
                instance_ = go.AddComponent<StageController>();
                DontDestroyOnLoad(go);
            }
            return instance_;
        }
    }

    private StageControllerState state_ = StageControllerState.NO_FADE;
    private StageType stage_ = StageType.NONE;
    private StageType nextStage_ = StageType.NONE;
    private StageType bgm_ = StageType.NONE;
    private Color fadeColor_;

    public void SetBgm(StageType stage)
    {
        bgm_ = stage;
    }

    public void PlaySound(FxType fx)
    {
    }

    public void StartFade(Color color, float time)
    {
        fadeColor_ = color;
    }

    public void BeginStage()
    {
        state_ = StageControllerState.FADE_IN_END;
    }

    public void ChangeStage(StageType next)
    {
        GameLoadingStageStaticVariable.prevStage_ = stage_;
        GameLoadingStageStaticVariable.nextStage_ = next;
        nextStage_ = next;
        state_ = StageControllerState.FADE_OUT;
    }

    void Update()
    {
        if (state_ != StageControllerState.FADE_OUT)
            return;

        state_ = StageControllerState.FADE_OUT_END;
        MonoBehaviourMessage changeScene = ((MonoBehaviourMessage1Param<StageType>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.CHANGE_SCENE)).Initialize(nextStage_);
        MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourID.NO_TYPE, MonoBehaviourID.STAGE_CLIENT_SEND, changeScene);
        // A scene with no stage to answer ReadyToChangeScene moves on at once.
        if (!MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourID.NO_TYPE, MonoBehaviourID.STAGE_SERVER_RECEIVE, changeScene))
            LoadNextStage();
    }

    /// <summary>
    /// Called through the stage's ReadyToChangeScene.
    /// </summary>
    public void LoadNextStage()
    {
        stage_ = nextStage_;
        StageType scene = nextStage_;
        if (scene == StageType.GAME || scene == StageType.GAME_WIFI)
            scene = StageType.LOADING_GAME;
        Application.LoadLevel(KartDefine.STAGE_SCNE_NAME[(int)scene]);
    }
}
