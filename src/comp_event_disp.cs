using UnityEngine;

/// <summary>
/// Empty component with no behaviour yet.
/// </summary>
public class comp_event_disp : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
