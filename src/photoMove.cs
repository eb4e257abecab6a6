using UnityEngine;

public class photoMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Starts a new one-second shake on every frame while the object is active.
		iTween.ShakePosition(gameObject,new Vector3(0.1f,0.1f,0),1);
		
	}
}
