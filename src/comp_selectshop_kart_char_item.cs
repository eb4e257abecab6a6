/*
 * Binds three radio buttons under the parent object to switch the shop view between menu positions
 * 12, 11 and 13, and selects the matching one on start. Each handler first resets the kart viewer
 * to the equipped kart, character and items from KartOptions. It then changes the menu and sends
 * ShopMenuChanged with true to every object tagged Shop.
 */
using UnityEngine;

public class comp_selectshop_kart_char_item : MonoBehaviour {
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
		
		// Positions 11, 12 and 13 select characters, karts and items in that order; for any other
		// position this code selects none.
		if(MENUScript.currentMenuPos == 11)
		{
			characterBtn.Value = true;
		}
		else if(MENUScript.currentMenuPos == 12)
		{
			kartBtn.Value = true;
		}
		else if(MENUScript.currentMenuPos == 13)
		{
			itemBtn.Value = true;
		}
	}
	
	void selectType1(){
		// Each value is cast to byte, so anything above 255 wraps; for example, 300 becomes 44.
		TmpKartViewer.Instance.ChangeKartCharacter((byte)KartOptions.Instance.Kart, (byte)KartOptions.Instance.Character, (byte)KartOptions.Instance.ItemHand, (byte)KartOptions.Instance.ItemHead, (byte)KartOptions.Instance.ItemFace, (byte)KartOptions.Instance.ItemKart);
		MENUScript.SetCurrentMenu(12);
		// FindGameObjectsWithTag returns only active objects, so inactive shop panels do not get
		// the message.
		GameObject[] shopArr = GameObject.FindGameObjectsWithTag("Shop");
		foreach (GameObject shopObj in shopArr){
			shopObj.SendMessage("ShopMenuChanged",true);
		}
	}
	void selectType2(){
		TmpKartViewer.Instance.ChangeKartCharacter((byte)KartOptions.Instance.Kart, (byte)KartOptions.Instance.Character, (byte)KartOptions.Instance.ItemHand, (byte)KartOptions.Instance.ItemHead, (byte)KartOptions.Instance.ItemFace, (byte)KartOptions.Instance.ItemKart);
		MENUScript.SetCurrentMenu(11);
		GameObject[] shopArr = GameObject.FindGameObjectsWithTag("Shop");
		foreach (GameObject shopObj in shopArr){
			shopObj.SendMessage("ShopMenuChanged",true);
		}
	}
	void selectType3(){
		TmpKartViewer.Instance.ChangeKartCharacter((byte)KartOptions.Instance.Kart, (byte)KartOptions.Instance.Character, (byte)KartOptions.Instance.ItemHand, (byte)KartOptions.Instance.ItemHead, (byte)KartOptions.Instance.ItemFace, (byte)KartOptions.Instance.ItemKart);
		MENUScript.SetCurrentMenu(13);
		GameObject[] shopArr = GameObject.FindGameObjectsWithTag("Shop");
		foreach (GameObject shopObj in shopArr){
			shopObj.SendMessage("ShopMenuChanged",true);
		}
	}
}
