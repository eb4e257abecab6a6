/*
 * Puts the player's default user name in the first child SpriteText named comp_menuTitle1_text,
 * after applying the normal font for MENUScript.LANGUAGE.
 */
using UnityEngine;

public class comp_menuTitle1 : MonoBehaviour
{
    SpriteText st;
    private GameObject go;
	private Component[] spriteTextArray;  
	

    void Start()
    {
		this.go = base.transform.parent.gameObject; 
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		
		for(int i = 0;i < spriteTextArray.Length;i++)
		{
			if( spriteTextArray[i].name == "comp_menuTitle1_text" )
			{
				st = (SpriteText) spriteTextArray[i];
    			// setFont returns the SpriteText to use, so st is replaced by its result.
    			st = fontManager.setFont( st, MENUScript.LANGUAGE, "normal");
				st.Text = KartOptions.Instance.DefaultUserName;
				break;
			}
		}
    }
}
