/// <summary>
/// Ids a scene's stage registers under; the stage id is the one the network controller sends
/// server results to (MonoBehaviourID.STAGE_SERVER_RECEIVE), and EULAScene registers as 512.
/// </summary>
public enum SceneStage
{
    MENU = 512,
}
