/*
 * Binds three radio buttons under the parent object to switch the garage view: menu position 9 for
 * karts, 8 for characters and 10 for items. Start selects the button that matches the current
 * position. The item view opens only when the player owns at least one item. Otherwise an error
 * box appears and the button for the current position is selected again.
 */
using UnityEngine;

public class comp_selectgarage_kart_char_item : MonoBehaviour {
	GameObject go;
	Component[] radioArray;
	UIRadioBtn characterBtn;
	UIRadioBtn kartBtn;
	UIRadioBtn itemBtn;

	// Use this for initialization
	void Start () {
		go = transform.parent.gameObject;
		radioArray = go.GetComponentsInChildren(typeof(UIRadioBtn), true);
		for(int i=0; i<radioArray.Length; i++)
		{
			if(radioArray[i].name == "selectType1")
			{
				kartBtn = (UIRadioBtn)radioArray[i];
				kartBtn.scriptWithMethodToInvoke = this;
			}
			if(radioArray[i].name == "selectType2")
			{
				characterBtn = (UIRadioBtn)radioArray[i];
				characterBtn.scriptWithMethodToInvoke = this;
			}
			if(radioArray[i].name == "selectType3")
			{
				itemBtn = (UIRadioBtn)radioArray[i];
				itemBtn.scriptWithMethodToInvoke = this;
			}
		}
		
		if(MENUScript.currentMenuPos == 8)
		{
			characterBtn.Value = true;
		}
		else if(MENUScript.currentMenuPos == 9)
		{
			kartBtn.Value = true;
		}
		else if(MENUScript.currentMenuPos == 10)
		{
			itemBtn.Value = true;
		}
	}
	
	void selectType1(){
		MENUScript.SetCurrentMenu(9);
	}
	public void selectType2(){
		MENUScript.SetCurrentMenu(8);
	}
	public void selectType3(){
		if(GarageManager.Instance.myItems[AssetType.ITEM].Count > 0){
			MENUScript.SetCurrentMenu(10);
		}else{
			popupManager.Instance.ShowMessageBox((int)UIMsgBox.MSGBOX_STYLE.OK_ONLY, SysTextManager.Inst.GetText("COMMON_GARAGE_ITEM_ERROR") );
			// Because the menu did not change, reselecting by currentMenuPos undoes the click on
			// the item button.
			switch(MENUScript.currentMenuPos)
			{
			case 8:
				characterBtn.Value = true;
				break;
			case 9:
				kartBtn.Value = true;
				break;
			case 10:
				itemBtn.Value = true;
				break;
			default :
				break;
			}
		}
	}

}
