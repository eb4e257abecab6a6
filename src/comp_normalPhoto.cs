/*
 * Closes its panel by destroying the parent object when backBtn is invoked.
 */
using UnityEngine;

public class comp_normalPhoto : MonoBehaviour {

	void backBtn()
	{
		Destroy(gameObject.transform.parent.gameObject);
	}
}
