/*
 * Sets the first child SpriteText named title to the menu name for MENUScript.currentMenuPos,
 * taken from the menu-name text sheet, after switching it to the main font.
 */
using UnityEngine;

public class comp_menuTitle2 : MonoBehaviour
{
    private GameObject go;
    private Component[] spriteTextArray;
    private SpriteText st;

    void Start()
    {
        this.go = base.transform.parent.gameObject;
        this.spriteTextArray = this.go.GetComponentsInChildren(typeof(SpriteText), true);
        for (int i = 0; i < this.spriteTextArray.Length; i++)
        {
            if (this.spriteTextArray[i].name == "title")
            {
                this.st = (SpriteText) this.spriteTextArray[i];
                this.st = fontManager.changeFont(this.st, MENUScript.LANGUAGE, "main");
				if (MENUScript.currentMenuPos == (int)MENUScript.SUBMENU_CONTENTS_STR.CHALLENGE)
				{
					// On the challenge menu the title is moved to a fixed local position before
					// its text is set.
					st.transform.localPosition = new Vector3(0f, -0.1f, -0.5f);
				}
                this.st.Text = TextManager.Instance.getValue((int) eTEXTSHEET.TS_MENUNAMETEXT, MENUScript.currentMenuPos, "Name");
                break;
            }
        }
    }
}
