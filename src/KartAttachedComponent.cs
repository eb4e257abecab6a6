/*
 * Base MonoBehaviour whose GetComponentName returns empty unless a subclass overrides it.
 */
using UnityEngine;
public class KartAttachedComponent : MonoBehaviour
{
	public virtual string GetComponentName() 
	{ 
		return string.Empty; 
	}

}
