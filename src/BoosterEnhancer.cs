/*
 * Multiplies a kart's m_KartWLVel when it enters this trigger, either always or only while the
 * kart is really boosting.
 */
using UnityEngine;

public class BoosterEnhancer : MonoBehaviour 
{

	/// <summary>
	/// When false, the factor applies whether or not the kart is boosting.
	/// </summary>
	public bool _checkBoosterUse = true;
	public float _velocityFactor = 1.0f;
	
	
	void OnTriggerEnter( Collider collider )
	{
		int layerBits 	= 1 << collider.gameObject.layer;
		// 1 << 13 is 8192, so only layer 13 qualifies.
		if ( layerBits == 8192 )
		{
			RigidbodyFPSWalker path = collider.gameObject.GetComponent(typeof(RigidbodyFPSWalker)) as RigidbodyFPSWalker;
			if( path != null )
			{
				if ( !_checkBoosterUse || path.goPlayKart_.isRealBoost() )
				{
					path.goPlayKart_.m_KartWLVel *= _velocityFactor;
				}
			}
		}		
	}
}
