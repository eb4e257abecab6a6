/*
 * Shows the player's kart speed as text every frame. Start finds the "ingame_speedgun_text"
 * SpriteText under the parent and applies the language font to it. Update writes the speed
 * multiplied by 0.6 and rounded to a whole number, so 150 becomes "90Km".
 */
using UnityEngine;

public class comp_speedgun : MonoBehaviour {

	GameObject go;
	Component[] spriteTextArray;

	private SpriteText st;
	
	void Start()
	{
		go = transform.parent.gameObject;
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		for(int i = 0; i < spriteTextArray.Length; i++)
		{
			if(spriteTextArray[i].name == "ingame_speedgun_text")
			{
				st = (spriteTextArray[i] as SpriteText);
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, "gradation1");
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		string showSpeedContent = string.Format("{0:0}Km", KartManager.Instance.goPlayKart_.GetKartRealSpeed()*0.6);
		st.Text = showSpeedContent;
	}

}
