/*
 * Every frame, copies KartOptions.Instance.ProgramVersion into this object's GUIText.
 */
using UnityEngine;
public class UtilVersion : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		guiText.text = KartOptions.Instance.ProgramVersion;
    }
}
