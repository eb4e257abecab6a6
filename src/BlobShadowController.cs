/*
 * Each frame puts the shadow a fixed height above its parent, facing straight down and turned to
 * the parent's forward direction.
 */
using UnityEngine;

public class BlobShadowController : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		transform.position = transform.parent.position + Vector3.up * 8.246965f;
		transform.rotation = Quaternion.LookRotation( -Vector3.up, transform.parent.forward );
	}
}
