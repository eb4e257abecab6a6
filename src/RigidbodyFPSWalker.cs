using UnityEngine;

/// <summary>
/// Sits on the player kart's collider object and points at its GoPlayKart, for track triggers.
/// </summary>
public class RigidbodyFPSWalker : MonoBehaviour
{
	public GoPlayKart goPlayKart_;
}
