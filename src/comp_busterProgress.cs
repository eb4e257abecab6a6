/*
 * Writes fixed placeholder strings into the parent's SpriteText children, matched by name, once at
 * start.
 */
using UnityEngine;

public class comp_busterProgress : MonoBehaviour {
	private GameObject go;
	private Component[] spriteTextArray;
	private SpriteText st;
		
	// Use this for initialization
	void Start () {
		go = transform.parent.gameObject;
		// The true argument includes inactive children; texts whose names match none of the four
		// cases keep their text.
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		
		for(int i = 0; i < spriteTextArray.Length; i++)
		{
			
			if(spriteTextArray[i].name== "percent"){
				st=(SpriteText)spriteTextArray[i];
				st.Text="82%";
				
			}else if(spriteTextArray[i].name == "curtime"){
				st=(SpriteText)spriteTextArray[i];
				st.Text="0:34:28";
				
			}else if(spriteTextArray[i].name == "lab"){
				st=(SpriteText)spriteTextArray[i];
				st.Text="1/2";
				
			}else if(spriteTextArray[i].name == "score"){
				st=(SpriteText)spriteTextArray[i];
				st.Text="2st";
				
			}
		}
	}
}
