/*
 * Finds the facebookBtn toggle among the parent's children and points it at this script, whose
 * facebookBtn method forwards the click to the scene's MenuScene as a FacebookButtonClicked
 * message.
 */
using UnityEngine;
using NXMPUnity;

public class facebookButton : MonoBehaviour {
    GameObject go;
    MenuScene menuScene;
    public UIStateToggleBtn toggleBtn;
    Component[] toggleArray;
    
    public facebookButton()
    {
    }
    private void Start() {
        // This is looked up once at start; if no MenuScene exists, menuScene stays null.
        menuScene = (MenuScene)Object.FindObjectOfType(typeof(MenuScene));
        go = transform.parent.gameObject;
        toggleArray = go.GetComponentsInChildren(typeof(UIStateToggleBtn), true);

        for (int i = 0; i < toggleArray.Length; ++i)
        {
            if ((toggleArray[i] as UIStateToggleBtn).name =="facebookBtn")
            {
                toggleBtn = (UIStateToggleBtn)toggleArray[i];
                toggleBtn.scriptWithMethodToInvoke = this;
            }
        }
    }
    private void Update() {
    
    }
    public void facebookBtn()
    {
        menuScene.SendMessage("FacebookButtonClicked");
    }
}
