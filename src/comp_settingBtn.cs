/*
 * Finds the child button named settingBtn under the parent object, routes its clicks here, and on
 * click switches the menu to position 1.
 */
using UnityEngine;

public class comp_settingBtn : MonoBehaviour {
	
	GameObject go;
	public UIButton Btn;

	public UIStateToggleBtn toggleBtn;
	Component[] btnArray;
	
	bool bShowFlags;
	
	// Use this for initialization
	void Start () {
		go = transform.parent.gameObject;
		
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		for (int i=0; i<btnArray.Length; i++) {
			// If several buttons share this name, the last one found is kept.
			if (btnArray[i].name == "settingBtn") {
				Btn = (UIButton)btnArray[i];
				Btn.scriptWithMethodToInvoke = this;
			}
		}	
	}
	
	void settingBtn(){
		MENUScript.SetCurrentMenu(1);
		
		Debug.Log("comp_settingBtn() > edit script/controller/settingBtn.cs");
	}
}
