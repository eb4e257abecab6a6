using UnityEngine;

/// <summary>
/// Drives a computer kart's pace as a delta tick. A speed controller set on it (AISpeedEnhancer)
/// takes over the tick until it ends.
/// </summary>
public class AIController : MonoBehaviour
{
	public float deltaTick_ = 0.03f;

	private MaintainedLerpSpeedController speedController_;

	public float GetCurrentDeltaTick()
	{
		return speedController_ != null ? speedController_.DeltaTick : deltaTick_;
	}

	public void SetSpeedController( MaintainedLerpSpeedController speedController )
	{
		speedController_ = speedController;
	}

	void Update()
	{
		if( speedController_ != null && !speedController_.Update( Time.deltaTime ) )
			speedController_ = null;
	}
}
