using UnityEngine;

namespace KartGame.KartSystems
{
	/// <summary>
	/// A computer kart: its AIController's delta tick (record seconds played a frame) sets its
	/// speed; its box on the course is a child, as AISpeedEnhancer finds the AIController on the
	/// parent of the collider it meets. The recorded runs it names are kept; none are replayed here.
	/// </summary>
	public class GoAIKart : GoKart
	{
		public const float SPEED_PER_TICK = 600.0f;

		private string[] recordName_;
		private bool isRecordInAssetBundle_;
		private AIController ai_;

		public GoAIKart( int kartIndex, string[] recordName, bool isRecordInAssetBundle ) : base( kartIndex )
		{
			recordName_ = recordName;
			isRecordInAssetBundle_ = isRecordInAssetBundle;
			ai_ = m_kart.AddComponent<AIController>();
			GameObject body = new GameObject( "body" );
			body.transform.parent = m_kart.transform;
			SetBody( body, 14 );
		}

		public override void Drive( float deltaTime )
		{
			m_KartWLVel = ai_.GetCurrentDeltaTick() * SPEED_PER_TICK;
		}

		/// <summary>
		/// A rocket stops it; its pace then comes back over the recovery time, as the player's does.
		/// </summary>
		public override void ApplyItem( GameItem item , ApplyItemParam param )
		{
			base.ApplyItem( item , param );
			if( item == GameItem.ROCKET )
				ai_.SetSpeedController( new MaintainedLerpSpeedController( 0.0f, ai_.deltaTick_, GoPlayKart.MAX_SPEED / GoPlayKart.ACCELERATION, 0.0f ) );
		}
	}
}
