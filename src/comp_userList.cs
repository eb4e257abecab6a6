/*
 * When the object starts, fills the text fields named p1 to p6 under this object's parent with the
 * fixed labels testuser1 to testuser6.
 */
using UnityEngine;
using NXMPUnity;

public class comp_userList : MonoBehaviour {
    GameObject go;
    Component[] spriteTextArray;
    SpriteText st;
    
    public comp_userList()
    {
    }
    private void Start() {
        go = transform.parent.gameObject;
        // Searching from the parent reaches sibling objects too, and the true argument includes
        // inactive ones.
        spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
        
        // Texts with any other name are left as they are, and a name found twice gets the same
        // label both times.
        for( int i = 0; i < spriteTextArray.Length; ++i )
        {
            if (spriteTextArray[i].name == "p1")
            {
                st = (SpriteText)spriteTextArray[i];
                st.Text = "testuser1";
            }
            else if(spriteTextArray[i].name == "p2")
            {
                st = (SpriteText)spriteTextArray[i];
                st.Text = "testuser2";

            }
            else if(spriteTextArray[i].name == "p3")
            {
                st = (SpriteText)spriteTextArray[i];
                st.Text = "testuser3";
            }
            else if(spriteTextArray[i].name == "p4")
            {
                st = (SpriteText)spriteTextArray[i];
                st.Text = "testuser4";
            }
            else if(spriteTextArray[i].name == "p5")
            {
                st = (SpriteText)spriteTextArray[i];
                st.Text = "testuser5";
            }
            else if(spriteTextArray[i].name == "p6")
            {
                st = (SpriteText)spriteTextArray[i];
                st.Text = "testuser6";
            }
        }        
    }
}
