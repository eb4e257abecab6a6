/*
 * Hides a TextMesh while a trigger or collider touches this object, and shows it again when the
 * contact ends.
 */
using UnityEngine;

public class checkDelete : MonoBehaviour
{
		
		/// <summary>
		/// Must be assigned, since every handler toggles the active state of its GameObject.
		/// </summary>
		public TextMesh text;	

	private void OnTriggerEnter(Collider collision){
		
		text.gameObject.SetActive (false);
		
	}
	
		
	/// <summary>
	/// While a trigger overlap lasts, this hides the text again each physics step, even after
	/// another exit has shown it.
	/// </summary>
	private void OnTriggerStay(Collider collision){
		
		text.gameObject.SetActive (false);
	}
		
	private void OnTriggerExit(Collider collision){
		
		text.gameObject.SetActive (true);
	}

	private void OnCollisionEnter(Collision collision){
		
		text.gameObject.SetActive (false);
		
	}
	
	
	/// <summary>
	/// Any collision exit shows the text, even if other colliders are still touching.
	/// </summary>
	private void OnCollisionExit(Collision collisionInfo){
		text.gameObject.SetActive (true);
	}
}
