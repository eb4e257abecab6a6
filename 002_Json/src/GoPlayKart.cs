using UnityEngine;

/// <summary>
/// The player's kart, driven by InputController: accelerates while Accel is on, slows while braking
/// or released, and runs faster while its siren boosts it.
/// </summary>
public class GoPlayKart : GoKart
{
	public const float MAX_SPEED = 25.0f;
	public const float BOOST_FACTOR = 1.3f;
	public const float ACCELERATION = 10.0f;
	public const float DECELERATION = 20.0f;

	public GoPlayKart( int kartIndex ) : base( kartIndex )
	{
		m_kart.AddComponent<RigidbodyFPSWalker>().goPlayKart_ = this;
	}

	public bool isRealBoost()
	{
		return bSiren;
	}

	public override void Drive( float deltaTime )
	{
		InputController input = InputController.Instance;
		float target = ( input.Accel && !input.Break ) ? MAX_SPEED : 0.0f;
		if( isRealBoost() )
			target *= BOOST_FACTOR;
		if( target > m_KartWLVel )
			m_KartWLVel = Mathf.Min( target , m_KartWLVel + ACCELERATION * deltaTime );
		else
			m_KartWLVel = Mathf.Max( target , m_KartWLVel - DECELERATION * deltaTime );
	}
}
