/*
 * Reacts to the show-result message by showing or hiding its object tree, then asks the client
 * component for the server request that fits the current game mode. Each branch takes a message
 * from the factory, fills its two ints with a send kind and a request type, and sends it through
 * the message centre from the application type to the client type. Awake registers this object
 * first, under the result type.
 */
using UnityEngine;

/// <summary>
/// GUIResult.
/// </summary>
public class GUIResult : MonoBehaviourEx
{

#region METHODS
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		Debug.Log("___________________GUIResult >> Awake:::");
		
		// Registers under the GUI result type, the id that messages addressed to this object are
		// sent to.
		RegistMonoBehaviour( MonoBehaviourType.GUI_RESULT_TYPE );
	}
	
	/// <summary>
	/// Receives the message.
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	/// <param name='msg'>
	/// Message.
	/// </param>
	public override void ReceiveMessage( int sender, MonoBehaviourMessage msg )
	{
		// The base handler runs for every message; only SHOW_RESULT gets extra handling here.
		base.ReceiveMessage(sender, msg);
		
		if( msg.type_ == MonoBehaviourMessageType.SHOW_RESULT )
		{
			// SHOW_RESULT is read as a two-bool message, and lparam_ turns the whole hierarchy on
			// or off. The request below is sent whether the result is being shown or hidden.
			MonoBehaviourMessage2Param<bool,bool> m = (MonoBehaviourMessage2Param<bool,bool>)msg;
			gameObject.SetActiveRecursively( m.lparam_ );

			// A game type with no case here sends nothing.
			switch(KartManager.Instance.parameter_.gameType_)
			{
			// Single-game multiplayer asks for compensation, while full multiplayer asks to remove
			// the player; both are flagged SOCKET_SEND.
			case GameType.MULTI_SINGLE:
				Debug.Log("Sending Compensation Request");
				MonoBehaviourMessage2Param<int,int> requestcompensation = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
				requestcompensation.Initialize( RushClientMessageType.SOCKET_SEND,RushClientMessageType.REQUEST_COMPENSATION );
				MonoBehaviourExCenter.Instance.SendMessage( MonoBehaviourType.GAME_APPLICATION_TYPE,
					(int)MonoBehaviourType.RUSHCLIENT_TYPE, requestcompensation );
				break;
			case GameType.MULTI:
				MonoBehaviourMessage2Param<int,int> removeplayer = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
				removeplayer.Initialize( RushClientMessageType.SOCKET_SEND,RushClientMessageType.REQUEST_REMOVEPLAYER );
				MonoBehaviourExCenter.Instance.SendMessage( MonoBehaviourType.GAME_APPLICATION_TYPE,
					(int)MonoBehaviourType.RUSHCLIENT_TYPE, removeplayer );
				break;
			case GameType.MISSION:
				// Mission mode clears the saved-mission value and copies the player kart's race
				// time into the statistics before the completion request goes out.
				KartOptions.Instance.MissionDataSaved = 0;
				Statistics.Instance.mRaceTime = KartManager.Instance.result_.GetRaceTime( KartManager.PLAYER_KART_IDX );
				MonoBehaviourMessage2Param<int,int> requestmissioncompletion = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
				requestmissioncompletion.Initialize( RushClientMessageType.OTHERS,(int)RushClientMessageType.REQUEST_MISSIONCOMPLETION );
				MonoBehaviourExCenter.Instance.SendMessage( MonoBehaviourType.GAME_APPLICATION_TYPE,
					(int)MonoBehaviourType.RUSHCLIENT_TYPE, requestmissioncompletion );
				break;
			case GameType.CHALLENGE:
				Debug.Log("4444");
				// Challenge mode sends the challenge when launchchallenge is set and otherwise
				// asks to switch challenge; both branches are flagged OTHERS.
				if(KartOptions.Instance.launchchallenge)
				{
					MonoBehaviourMessage2Param<int,int> sendchallenge = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
					sendchallenge.Initialize( RushClientMessageType.OTHERS,RushClientMessageType.SEND_CHALLENGE );
					MonoBehaviourExCenter.Instance.SendMessage( MonoBehaviourType.GAME_APPLICATION_TYPE,
						(int)MonoBehaviourType.RUSHCLIENT_TYPE, sendchallenge );
				}
				else
				{
					MonoBehaviourMessage2Param<int,int> switchchallge = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
					switchchallge.Initialize( RushClientMessageType.OTHERS,RushClientMessageType.SWITCHCHALLENGE );
					MonoBehaviourExCenter.Instance.SendMessage( MonoBehaviourType.GAME_APPLICATION_TYPE,
						(int)MonoBehaviourType.RUSHCLIENT_TYPE, switchchallge );
				}
				break;
			case GameType.SPEED_CHAMPION:
				// Speed champion mode reports its result, flagged OTHERS.
				MonoBehaviourMessage2Param<int,int> updatechampion = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
				updatechampion.Initialize( RushClientMessageType.OTHERS,RushClientMessageType.SPEEDCHAMPION_RESULT );
				MonoBehaviourExCenter.Instance.SendMessage( MonoBehaviourType.GAME_APPLICATION_TYPE,
					(int)MonoBehaviourType.RUSHCLIENT_TYPE, updatechampion );
				break;
			case GameType.SINGLE:
				// Single-player mode sends REQUEST_SINGLEPLAYER, flagged SOCKET_SEND like the
				// multiplayer modes.
				MonoBehaviourMessage2Param<int,int> requestsinglemode = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
				requestsinglemode.Initialize( RushClientMessageType.SOCKET_SEND,RushClientMessageType.REQUEST_SINGLEPLAYER );
				MonoBehaviourExCenter.Instance.SendMessage( MonoBehaviourType.GAME_APPLICATION_TYPE,
					(int)MonoBehaviourType.RUSHCLIENT_TYPE, requestsinglemode );
				break;

			}
		}
	}
#endregion
}
