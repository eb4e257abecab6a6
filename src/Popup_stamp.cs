/*
 * Wires the popup's close button to this component, and on close removes the popup_stamp prefab
 * through MENUScript and posts a RUSHCLIENT_MESSAGE initialized with 0 and 50.
 */
using UnityEngine;

public class popup_stamp : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		GameObject temp = (this.transform).gameObject;
	
		// Inactive children are searched too, so a close button that starts hidden is still wired.
		Component[] buttonList = temp.GetComponentsInChildren (typeof(UIButton), true);
		foreach (UIButton button in buttonList) {
			if (button.name == "close_button") {
				button.scriptWithMethodToInvoke = this;
			}
		}
	}

	private void buttonDidClose ()
	{
		MENUScript.removePrefab ("popup_stamp");

		MonoBehaviourMessage2Param<int, int> packet = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		packet.Initialize (0, 50);

		MonoBehaviourExCenter.Instance.SendMessage (0, 1024, packet);

	}
}
