/*
 * Forwards Unity trigger-enter collisions on this object to the most recently registered
 * ItemBasicController; before any registration, events are ignored.
 */
using UnityEngine;

public class TriggerEventController : MonoBehaviour {

	private ItemBasicController itemController_;

	public TriggerEventController ()
	{

	}


	public void RegisterItemController( ItemBasicController itemController )
	{
		this.itemController_ = itemController;
	}
	

	void OnTriggerEnter (Collider hit)
	{
		if (itemController_ != null) {
			// Logs only in development builds.
			if( Debug.isDebugBuild )
				Debug.Log( "TriggerEventController:: OnTriggerEnter" );

			itemController_.OnUserDefinedTriggerEnter (hit);
		}
	}
}
