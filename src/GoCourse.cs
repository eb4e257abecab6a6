using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race on the course (KartManager.goCourse_). Start builds a GoKart for each kart of
/// parameter_ and posts JobRacingStart; Update runs the posted jobs, drives the karts, counts laps
/// of lapLength_ metres and keeps the play time and ranks. The first goal-in posts JobFinishNotices
/// (the others may drive finishWait_ more seconds), a mission's time limit posts JobTimeOver, and
/// JobRacingOver makes result_ and sends the race's end request (GAME_END in multi, GAME_AI_END in
/// multi-single); a single race keeps the player's best time of the track and mode and shows it
/// (popupBestScore, which goes on to the result); the other game types send the show-result message.
/// The course is a straight road of 2 * trackHalfWidth_ metres across: each kart's object stands at
/// its place across it (x) and along the lap (z), turned by its heading, so the track's triggers meet
/// it as it passes them.
/// </summary>
public class GoCourse : MonoBehaviour
{
	public float lapLength_ = 1000.0f;
	public float finishWait_ = 10.0f;
	public float startDelay_ = JobRacingStart.DEFAULT_START_TIME;
	public float timeLimit_ = 0.0f;
	public float trackHalfWidth_ = 6.0f;

	private List<KartJob> jobs_ = new List<KartJob>();
	private GoKart[] karts_ = new GoKart[KartManager.PLAYER_MAX_KART];
	private float[] distance_ = new float[KartManager.PLAYER_MAX_KART];
	private float[] across_ = new float[KartManager.PLAYER_MAX_KART];
	private float[] goalTime_ = new float[KartManager.PLAYER_MAX_KART];
	private List<int> goalOrder_ = new List<int>();

	private float startAt_ = -1.0f;
	private float driveEndTime_ = -1.0f;
	private float playTime_;
	private bool racing_;
	private bool over_;

	public int MaxLap
	{
		get { return KartManager.Instance.parameter_.newmaxLap_ - KartManager.Instance.parameter_.random; }
	}

	/// <summary>
	/// Seconds since the start signal, 0 before it.
	/// </summary>
	public float PlayTime
	{
		get { return playTime_; }
	}

	void Awake()
	{
		KartManager.Instance.goCourse_ = this;
	}

	void Start()
	{
		KartManager km = KartManager.Instance;
		if( km.parameter_.gameType_ == GameType.MISSION )
			timeLimit_ = System.Math.Abs( float.Parse( MissionAssetDefinitionManager.Instance.GetXmlData( "Timelimit", km.parameter_.track_ ), System.Globalization.CultureInfo.InvariantCulture ) );

		for( int i = 0 ; i < karts_.Length ; ++i )
		{
			if( km.parameter_.kart_[i] == null )
				continue;
			if( i == KartManager.PLAYER_KART_IDX )
			{
				GoPlayKart player = new GoPlayKart( i );
				km.goPlayKart_ = player;
				karts_[i] = player;
			}
			else if( km.parameter_.kart_[i].playerType_ == PlayerType.NET )
			{
				karts_[i] = new GoNetKart( i, userData.Instance.mUserDataDict[i].UserID, km.parameter_.kart_[i].name_ );
			}
			else
			{
				karts_[i] = new GoAIKartBuilder( i, new string[0], false ).Build();
			}
			km.goKart_[i] = karts_[i];
		}
		if( km.parameter_.gameType_ == GameType.MULTI )
			RushServer.Inst.packet_ = new RushPlayerPacket { UserID = KartOptions.Instance.DefaultUserSN };
		PostJob( new JobRacingStart( startDelay_ ) );
	}

	public void PostJob( KartJob job )
	{
		jobs_.Add( job );
	}

	void Update()
	{
		List<KartJob> jobs = jobs_;
		jobs_ = new List<KartJob>();
		foreach( KartJob job in jobs )
			RunJob( job );

		if( startAt_ >= 0.0f && !racing_ && !over_ && Time.time >= startAt_ )
			racing_ = true;
		if( !racing_ )
			return;

		playTime_ = Time.time - startAt_;
		for( int i = 0 ; i < karts_.Length ; ++i )
		{
			if( karts_[i] == null || IsKartGoalIn( i ) )
				continue;
			karts_[i].Drive( Time.deltaTime );
			float angle = karts_[i].m_KartAngle * Mathf.Deg2Rad;
			distance_[i] = karts_[i].Follow( distance_[i] + karts_[i].m_KartWLVel * Mathf.Cos( angle ) * Time.deltaTime );
			across_[i] = Mathf.Clamp( across_[i] + karts_[i].m_KartWLVel * Mathf.Sin( angle ) * Time.deltaTime, -trackHalfWidth_, trackHalfWidth_ );
			karts_[i].m_kart.transform.position = new Vector3( across_[i], 0.0f, distance_[i] % lapLength_ );
			karts_[i].m_kart.transform.rotation = Quaternion.Euler( 0.0f, karts_[i].m_KartAngle, 0.0f );
			if( distance_[i] >= lapLength_ * MaxLap )
				GoalIn( i );
		}
		if( KartManager.Instance.parameter_.gameType_ == GameType.MULTI )
			SendPlayerPacket();

		if( goalOrder_.Count == KartCount() || ( driveEndTime_ >= 0.0f && playTime_ >= driveEndTime_ ) )
			EndRace( new JobRacingOver( playTime_ ) );
		else if( timeLimit_ > 0.0f && playTime_ >= timeLimit_ )
			EndRace( new JobTimeOver( playTime_ ) );
	}

	/// <summary>
	/// The player's distance and speed go through the relay to the other racers' clients.
	/// </summary>
	private void SendPlayerPacket()
	{
		PlayerPacket packet = RushServer.Inst.packet_;
		packet.Distance = distance_[KartManager.PLAYER_KART_IDX];
		packet.Speed = karts_[KartManager.PLAYER_KART_IDX].m_KartWLVel;
		RushServer.Inst.SendPacket( RushServerType.TYPE_RELAY, packet.ToBytes(), RushSendDataMode.UNRELIABLE );
	}

	private void EndRace( KartJob job )
	{
		racing_ = false;
		over_ = true;
		PostJob( job );
	}

	private void GoalIn( int kartIndex )
	{
		goalTime_[kartIndex] = playTime_;
		goalOrder_.Add( kartIndex );
		if( goalOrder_.Count == 1 )
			PostJob( new JobFinishNotices( playTime_ + finishWait_ ) );
	}

	private void RunJob( KartJob job )
	{
		switch( job.type_ )
		{
		case KartJobType.RACING_START:
			startAt_ = Time.time + ( (JobRacingStart)job ).GetStartTime();
			break;
		case KartJobType.FINISH_NOTICES:
			driveEndTime_ = ( (JobFinishNotices)job ).GetDriveEndTime();
			break;
		case KartJobType.TIME_OVER:
			PostJob( new JobRacingOver( ( (JobTimeOver)job ).GetDriveEndTime() ) );
			break;
		case KartJobType.RACE_OVER:
			RaceOver();
			break;
		}
	}

	private void RaceOver()
	{
		KartManager km = KartManager.Instance;
		List<RaceResultElem> elems = new List<RaceResultElem>();
		for( int rank = 0 ; rank < karts_.Length ; ++rank )
		{
			for( int i = 0 ; i < karts_.Length ; ++i )
			{
				if( karts_[i] != null && GetRank( i ) == rank )
					elems.Add( new RaceResultElem( i, km.parameter_.kart_[i].name_, goalTime_[i], !IsKartGoalIn( i ) ) );
			}
		}
		km.result_ = new RaceResult( elems.ToArray() );

		GameType type = km.parameter_.gameType_;
		if( type == GameType.MULTI || type == GameType.MULTI_SINGLE )
		{
			MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage( MonoBehaviourMessageType.RUSHCLIENT_MESSAGE );
			msg.Initialize( 0, (int)( type == GameType.MULTI ? RUSH_CODE.GAME_END : RUSH_CODE.GAME_AI_END ) );
			MonoBehaviourExCenter.Instance.SendMessage( 0, 1024, msg );
		}
		else if( type == GameType.SINGLE )
		{
			if( km.result_.IsBestRecord )
			{
				KartOptions.Instance.SetBestTime( km.parameter_.track_, (int)km.parameter_.gameMode_, km.result_.GetRaceTime( KartManager.PLAYER_KART_IDX ) );
				KartOptions.Instance.SaveRegistry();
			}
			MENUScript.playPrefab( "popupBestScore" );
		}
		else
		{
			ShowResult();
		}
	}

	/// <summary>
	/// Shows the race result (GUIResult); the multiplayer race's shows once the server has answered its end (GameStage).
	/// </summary>
	public static void ShowResult()
	{
		MonoBehaviourExCenter.Instance.SendMessage( (int)MonoBehaviourMessageChannel.CONTROL, (int)MonoBehaviourMessageType.SHOW_RESULT, ( (MonoBehaviourMessage2Param<bool, bool>)MonoBehaviourMessageFactory.Instance.GetMessage( MonoBehaviourMessageType.SHOW_RESULT ) ).Initialize( true, true ) );
	}

	private int KartCount()
	{
		int count = 0;
		foreach( GoKart kart in karts_ )
		{
			if( kart != null )
				++count;
		}
		return count;
	}

	public bool IsKartGoalIn( int kartIndex )
	{
		return goalOrder_.Contains( kartIndex );
	}

	/// <summary>
	/// 1-based lap of the kart, at most MaxLap.
	/// </summary>
	public int GetLap( int kartIndex )
	{
		return Mathf.Min( MaxLap, (int)( distance_[kartIndex] / lapLength_ ) + 1 );
	}

	/// <summary>
	/// 0-based rank of the kart: finished karts by goal-in order, then the others by distance;
	/// -1 for a slot with no kart.
	/// </summary>
	public int GetRank( int kartIndex )
	{
		if( kartIndex < 0 || kartIndex >= karts_.Length || karts_[kartIndex] == null )
			return -1;
		if( IsKartGoalIn( kartIndex ) )
			return goalOrder_.IndexOf( kartIndex );
		int rank = goalOrder_.Count;
		for( int i = 0 ; i < karts_.Length ; ++i )
		{
			if( karts_[i] == null || i == kartIndex || IsKartGoalIn( i ) )
				continue;
			if( distance_[i] > distance_[kartIndex] || ( distance_[i] == distance_[kartIndex] && i < kartIndex ) )
				++rank;
		}
		return rank;
	}

	public int GetMyRank()
	{
		return GetRank( KartManager.PLAYER_KART_IDX );
	}
}
