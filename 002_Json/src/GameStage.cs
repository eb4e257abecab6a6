using UnityEngine;

/// <summary>
/// The race scene's stage. Under the game stage id (2) it takes the race panels' commands: PAUSE
/// stops game time, RESUME starts it again and RESTART races the track again. As the scene's stage
/// (512) it answers a stage change, the server's answer to a multiplayer race end (GAME_END)
/// shows the result, the answer to a sent challenge (CHALLENGE_RESULT, its rewards) fills the open
/// result popup again, and server errors show their message box.
/// </summary>
public class GameStage : MonoBehaviourStage
{
	public const int GAME_STAGE_ID = 2;

	void Awake()
	{
		RegistMonoBehaviour( GAME_STAGE_ID );
		RegistMonoBehaviour( MonoBehaviourID.STAGE_SERVER_RECEIVE );
	}

	public override void ReceiveMessage( int senderId, MonoBehaviourMessage msg )
	{
		if( msg.type_ == MonoBehaviourMessageType.GAMESTAGE_COMMAND )
		{
			switch( ( (MonoBehaviourMessage1Param<GameStageCommand>)msg ).param_ )
			{
			case GameStageCommand.PAUSE: Time.timeScale = 0f; break;
			case GameStageCommand.RESUME: Time.timeScale = 1f; break;
			case GameStageCommand.RESTART:
				Time.timeScale = 1f;
				StageController.Instance.ChangeStage( StageType.GAME );
				break;
			}
		}
		else if( msg.type_ == MonoBehaviourMessageType.CHANGE_SCENE )
		{
			ReadyToChangeScene();
		}
		else if( msg.type_ == MonoBehaviourMessageType.RUSHSERVER_MESSAGE )
		{
			// Errors (code 0, -1) show their message box as in the menu; the menu's screens are not here.
			int code = ( (MonoBehaviourMessage2Param<int, int>)msg ).rparam_;
			if( code == (int)RUSH_CODE.GAME_END )
				GoCourse.ShowResult();
			else if( code == (int)RUSH_CODE.CHALLENGE_RESULT && FindObjectOfType( typeof( popup_result ) ) != null )
				( (popup_result)FindObjectOfType( typeof( popup_result ) ) ).Init();
			else if( code <= 0 )
				base.ReceiveMessage( senderId, msg );
		}
	}
}
