using UnityEngine;

/// <summary>
/// The player's kart, driven by what InputManager reads: accelerates while Accel is on, slows while
/// braking or released, and runs faster while its siren boosts it. A turn held for STEER_TIME reaches
/// full lock, heading the kart STEER_ANGLE off the track's line (DRIFT_ANGLE while drifting, which
/// also holds its top speed down); with analog steering (control A) the tilt steers as well, by
/// InputController.GetDirection (negative to the right). It holds one item from the item boxes, used
/// when the item slot is pressed: a rocket at the kart just ahead (the one just behind when none is
/// ahead), or a siren on itself; in a multiplayer race the use is also sent to the server.
/// </summary>
public class GoPlayKart : GoKart
{
	public const float MAX_SPEED = 25.0f;
	public const float BOOST_FACTOR = 1.3f;
	public const float ACCELERATION = 10.0f;
	public const float DECELERATION = 20.0f;
	public const float STEER_TIME = 0.3f;
	public const float STEER_ANGLE = 30.0f;
	public const float DRIFT_ANGLE = 60.0f;
	public const float DRIFT_SPEED_FACTOR = 0.8f;

	public GameItem item_ = GameItem.NONE;

	private InputManager input_ = new InputManager();

	public GoPlayKart( int kartIndex ) : base( kartIndex )
	{
		m_kart.AddComponent<RigidbodyFPSWalker>().goPlayKart_ = this;
		SetBody( m_kart, 13 );
	}

	public bool isRealBoost()
	{
		return bSiren;
	}

	public override void Drive( float deltaTime )
	{
		bool drift = input_.IsPushed( InputType.DRIFT );
		float steer = Mathf.Clamp01( input_.GetKeyPushTime( InputType.RIGHT ) / STEER_TIME ) - Mathf.Clamp01( input_.GetKeyPushTime( InputType.LEFT ) / STEER_TIME );
		if( InputController.Instance.AnalogSteer )
			steer -= InputController.Instance.GetDirection();
		m_KartAngle = steer * ( drift ? DRIFT_ANGLE : STEER_ANGLE );

		float target = ( input_.IsPushed( InputType.UP ) && !input_.IsPushed( InputType.DOWN ) ) ? MAX_SPEED : 0.0f;
		if( drift && steer != 0.0f )
			target *= DRIFT_SPEED_FACTOR;
		if( isRealBoost() )
			target *= BOOST_FACTOR;
		if( target > m_KartWLVel )
			m_KartWLVel = Mathf.Min( target , m_KartWLVel + ACCELERATION * deltaTime );
		else
			m_KartWLVel = Mathf.Max( target , m_KartWLVel - DECELERATION * deltaTime );

		if( input_.IsPushed( InputType.ITEM ) )
		{
			InputController.Instance.ItemSlot = false;
			UseItem();
		}
	}

	private void UseItem()
	{
		if( item_ == GameItem.ROCKET )
		{
			GoCourse course = KartManager.Instance.goCourse_;
			int rank = course.GetRank( kartIndex_ );
			int targetRank = rank > 0 ? rank - 1 : rank + 1;
			int target = -1;
			for( int i = 0 ; i < KartManager.PLAYER_MAX_KART ; ++i )
			{
				if( course.GetRank( i ) == targetRank )
					target = i;
			}
			if( target < 0 )
				return;
			Launch( "rocket", new ItemRocketParam( kartIndex_, target ) );
		}
		else if( item_ == GameItem.SIREN )
		{
			Launch( "siren", new ItemSirenParam( kartIndex_ ) );
		}
		else
		{
			return;
		}

		if( KartManager.Instance.parameter_.gameType_ == GameType.MULTI )
		{
			MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage( MonoBehaviourMessageType.RUSHCLIENT_MESSAGE );
			msg.Initialize( (int)item_, (int)RUSH_CODE.USE_ITEM );
			MonoBehaviourExCenter.Instance.SendMessage( 0, 1024, msg );
		}
		item_ = GameItem.NONE;
	}

	private void Launch( string name, ItemParam param )
	{
		GameObject item = (GameObject)GameObject.Instantiate( Resources.Load( "Prefabs/item/" + name ) );
		item.GetComponent<ItemBasicController>().Initialize( param );
	}
}
