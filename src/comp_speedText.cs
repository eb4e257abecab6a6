/*
 * Sets two sibling texts under the parent object at start: speedText to a fixed 78 and unit to
 * mph. Afterwards st points at whichever of the two was found last.
 */
using UnityEngine;

public class comp_speedText : MonoBehaviour {
	GameObject go;
	Component[] spriteTextArray;
	SpriteText st;

	// Use this for initialization
	void Start () {
		go = transform.parent.gameObject;
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		for (int i=0; i<spriteTextArray.Length; i++) {

			if (spriteTextArray[i].name == "speedText") {
				st = (SpriteText)spriteTextArray[i];
				st.Text = "78";
			} else if (spriteTextArray[i].name == "unit") {
				st = (SpriteText)spriteTextArray[i];
				st.Text = "mph";
			}
		}
	}
}
