using UnityEngine;

/// <summary>
/// A delta tick that moves from start to goal over the lerp duration, then holds the goal for the
/// maintain duration; Update returns false once both are over.
/// </summary>
public class MaintainedLerpSpeedController
{
	private float startTick_;
	private float goalTick_;
	private float lerpDuration_;
	private float maintainDuration_;
	private float elapsed_;

	public MaintainedLerpSpeedController( float startTick, float goalTick, float lerpDuration, float maintainDuration )
	{
		startTick_ = startTick;
		goalTick_ = goalTick;
		lerpDuration_ = lerpDuration;
		maintainDuration_ = maintainDuration;
	}

	public float DeltaTick
	{
		get
		{
			if( elapsed_ >= lerpDuration_ )
				return goalTick_;
			return Mathf.Lerp( startTick_, goalTick_, elapsed_ / lerpDuration_ );
		}
	}

	public bool Update( float deltaTime )
	{
		elapsed_ += deltaTime;
		return elapsed_ < lerpDuration_ + maintainDuration_;
	}
}
