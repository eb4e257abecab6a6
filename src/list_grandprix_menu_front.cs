using UnityEngine;

/// <summary>
/// Grand prix rows keep RefreshList and touchArea as empty handlers so list messages sent to every
/// row find a receiver.
/// </summary>
public class list_grandprix_menu_front : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void RefreshList()
	{
	}

	void touchArea()
	{
	}
}
