/// <summary>
/// Base of a scene's stage object (EULAScene, MenuScene). StageController sends the stage a
/// CHANGE_SCENE message when a stage change is asked for; the stage answers with
/// ReadyToChangeScene once it is ready, and the next scene loads.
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
}
