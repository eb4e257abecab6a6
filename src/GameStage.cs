using UnityEngine;

/// <summary>
/// The race scene's stage. Under the game stage id (2) it takes the race panels' commands: PAUSE
/// stops game time, RESUME starts it again and RESTART races the track again. As the scene's stage
/// (512) it answers a stage change, the server's answer to a multiplayer race end (GAME_END)
/// shows the result, a result popup that shows a server's answer opens once that answer is in
/// (ResultAnswer: a mission's on SINGLE_COMPENSATION, a speed champion's on its game result, a sent
/// challenge's on CHALLENGE_RESULT, as the popups read the rewards as they start), and server errors
/// show their message box.
/// </summary>
public class GameStage : MonoBehaviourStage
{
	public const int GAME_STAGE_ID = 2;

	/// <summary>
	/// The code of the server's answer to the race that the game type's result popup shows, 0 when it
	/// shows none (it waits under GUIResult for the race's SHOW_RESULT).
	/// </summary>
	public static int ResultAnswer( GameType type )
	{
		switch( type )
		{
		case GameType.MISSION: return (int)RUSH_CODE.SINGLE_COMPENSATION;
		case GameType.SPEED_CHAMPION: return (int)RUSH_CODE.SEND_SPEED_CHAMPO_GAMERESULT;
		case GameType.CHALLENGE: return KartOptions.Instance.launchchallenge ? (int)RUSH_CODE.CHALLENGE_RESULT : 0;
		}
		return 0;
	}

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
			GameType type = KartManager.Instance.parameter_.gameType_;
			if( code == (int)RUSH_CODE.GAME_END )
				GoCourse.ShowResult();
			else if( code != 0 && code == ResultAnswer( type ) )
				MENUScript.playPrefab( type != GameType.MISSION ? "popup_result" : Statistics.Instance.IsMissionSuccessful() ? "popupPanelMissionResult" : "popupPanelMissionResult_fail" );
			else if( code <= 0 )
				base.ReceiveMessage( senderId, msg );
		}
	}
}
