using UnityEngine;

/// <summary>
/// Base of the item objects: Awake binds the child objects (ObjectSetting), Initialize starts the
/// item with its param, PlayFx plays one of the item's sounds, and trigger hits forwarded by
/// TriggerEventController arrive in OnUserDefinedTriggerEnter.
/// </summary>
public abstract class ItemBasicController : MonoBehaviour
{
	public AudioClip[] fxClips_ = new AudioClip[0];

	protected ItemParam param_;

	protected virtual void Awake()
	{
		ObjectSetting();
	}

	public virtual void Initialize( ItemParam param )
	{
		param_ = param;
		gameObject.SetActiveRecursively( true );
	}

	protected virtual void ObjectSetting()
	{
	}

	protected void PlayFx( int fx , bool isPlay )
	{
		if( isPlay && fx < fxClips_.Length && fxClips_[fx] != null )
		{
			AudioSource.PlayClipAtPoint( fxClips_[fx] , transform.position );
		}
	}

	public virtual void OnUserDefinedTriggerEnter( Collider hit )
	{
	}
}
