/*
 * Shows the mission failure popup with up to two items offered for purchase. Init caches the
 * buttons, item sprites and texts found under the parent object, placing each in a slot array by
 * the number at the end of its name; Start runs it before filling those slots. Start then turns
 * each entry of the mission's fail list into a shop product and shows its name and image in the
 * matching slot. The buy handlers open the purchase popup for their slot's product, and the back
 * and start handlers remove the result and HUD prefabs and change stage.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System;

public class popupPanelMissionResult_fail : MonoBehaviour
{
	/// <summary>
	/// Indexes into btn_action, which has one entry per value.
	/// </summary>
	enum tagAction
	{
		ACTION_BACK = 0,
		ACTION_START = 1,
		ACTION_SHOP = 2,
	};

	GameObject go;
	SpriteText st_title, st_message;

	/// <summary>
	/// Number of item slots; every per-slot array is sized from it, so a reward list or name suffix
	/// beyond 2 falls outside them.
	/// </summary>
	static int nItemSlot = 2;
	int m_nRand;
	//item slot
	AutoSprite[] sp_item = new AutoSprite[nItemSlot];
	SpriteText[] st_item = new SpriteText[nItemSlot];
	SpriteText[] st_btn = new SpriteText[nItemSlot];
	UIButton[] btn_purchase = new UIButton[nItemSlot];
	UIButton[] btn_action = new UIButton[3];
	RushProduct[] product = new RushProduct[nItemSlot];

	void Init()
	{
		go = transform.parent.gameObject;

		//button
		UIButton[] btns = go.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < btns.Length; i++)
		{
			btns[i].scriptWithMethodToInvoke = this;

			if (btns [i].name.Contains ("buyBtn")) {
				// The digits after the six-character prefix give a one-based slot: "buyBtn1" gives
				// 1 and fills index 0; a non-numeric suffix makes Convert.ToInt32 throw.
				int index1 = System.Convert.ToInt32(btns [i].name.Substring (6));
				btn_purchase [index1 - 1] = btns [i];
			} else if (btns[i].name == "pop_backBtn") {
				btn_action[(int)tagAction.ACTION_BACK] = btns[i];
			}
			else if (btns[i].name == "pop_startBtn") {
				btn_action[(int)tagAction.ACTION_START] = btns[i];
			}
			else if (btns[i].name == "pop_shopBtn") {
				btn_action[(int)tagAction.ACTION_SHOP] = btns[i];
			}
		}

		//pic
		AutoSprite[] sprites = go.GetComponentsInChildren<AutoSprite>(true);
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i].name.Contains ("item")) {
				int index1 = System.Convert.ToInt32 (sprites [i].name.Substring (4));
				sp_item [index1 - 1] = sprites [i];
			}
		}

		//text
		SpriteText[] texts = go.GetComponentsInChildren<SpriteText>(true);
		for (int i = 0; i < texts.Length; i++)
		{
			// btntext is tested before itemtext, and each name is cut after its prefix length (7
			// or 8) to get the one-based slot, as with the buttons.
			if (texts[i].name.Contains ("btntext")) {
				int index1 = System.Convert.ToInt32 (texts [i].name.Substring (7));
				st_btn [index1 - 1] = texts [i];

				// The restyled text returned by fontManager replaces the cached entry before its
				// caption is set.
				st_btn[index1-1] = fontManager.changeFont(texts[i], MENUScript.LANGUAGE, "normal");
				st_btn [index1 - 1].Text = SysTextManager.Inst.GetText ("RIGHT_BUY");
			}
			else if (texts[i].name.Contains ("itemtext")) {
				int index1 = System.Convert.ToInt32 (texts [i].name.Substring (8));
				st_item [index1 - 1] = texts [i];
				st_item[index1-1] = fontManager.changeFont(st_item[index1-1], MENUScript.LANGUAGE, "normal");
			}
			else if (texts[i].name == "textTitle") {
				st_title = texts[i];
				st_title = fontManager.changeFont(texts[i], MENUScript.LANGUAGE, "shadow");
			}
			else if (texts[i].name == "resultMsg") {
				st_message = texts[i];
				st_message = fontManager.changeFont(texts[i], MENUScript.LANGUAGE, MENUScript.FONT_EFFECT);
			}
		}
	}

	// Use this for initialization
	void Start()
	{
		Init();

		int missionId = KartManager.Instance.parameter_.track_;

		// With int arguments the upper bound is excluded, so Range(1, 2) returns 1 and the key
		// below is Fail1.
		m_nRand = UnityEngine.Random.Range(1, 2);

		st_title.Text = MenuTextManager.Inst.GetText("MAIN_MISSION_FAIL");
		st_message.Text = SysTextManager.Inst.GetText ("MISSION_BUY_POPUP");

		string strRand;
		strRand = "Fail" + m_nRand.ToString();

		string reward = MissionAssetDefinitionManager.Instance.GetXmlData(strRand, missionId);

		string[] rewards = reward.Split(',');
		int _i = 0;
		foreach(string s in rewards)
		{
			// Entries are trimmed so spaces after commas do not reach the product lookup; the slot
			// index _i follows the entry order.
			product [_i] = shopManager.Instance.productToAsset (s.Trim ());
			st_item [_i].Text = TextManager.Instance.getValue (( int )product [_i].assetType, product [_i].Id.ToString (), "Name");
			
			string folder= null;
			switch(product [_i].assetType)
			{
			case AssetType.CHARACTER:
				folder = "character";
				break;
			case AssetType.KART:
				folder = "kart";
				break;
			case AssetType.ITEM:
				folder = "gearitem";
				break;
			}

			// The path has the form image/folder/asset name, with the folder chosen by the switch
			// above.
			string path= string.Format("image/{0}/{1}", folder, product [_i].Asset);

			Texture2D texture= (Texture2D)Resources.Load(path, typeof(Texture2D));
			if(texture == null) //이미지가 없을때 기본 이미지로 변경
			{
				texture = (Texture2D)Resources.Load("image/gearitem/image_error", typeof(Texture2D));
			}

			sp_item[_i].renderer.material.SetTexture("_MainTex", texture);

			_i++;
		}
	}

	void showPurchasePopup(RushProduct p)
	{
		// A new dictionary is built from the shop's products for this asset type and asset name,
		// so the purchase popup gets its own copy of the entries.
		shopManager.Instance.productsToBuy = new Dictionary<int, RushProduct>(shopManager.Instance.productDict[p.assetType][p.Asset]);
		MENUScript.playPrefab("popupShopPurchase");
	}

	/// <summary>
	/// Button 1 buys the product in slot 0 and button 2 the one in slot 1.
	/// </summary>
	void buy_itemBtn1()
	{
		RushProduct p_ = product [0];
		showPurchasePopup (p_);
	}

	void buy_itemBtn2()
	{
		RushProduct p_ = product [1];
		showPurchasePopup (p_);
	}


	void pop_shopBtn()
	{
	}

	/// <summary>
	/// Removes the result popup and the in-game HUD prefabs, then changes to the game stage.
	/// </summary>
	void pop_backBtn()
	{
		MENUScript.removePrefab("popupPanelMissionResult");

		MENUScript.removePrefab("gamePanelControllerA");
		MENUScript.removePrefab("gamePanelControllerB");
		MENUScript.removePrefab("gamePanelControllerC");
		
		MENUScript.removePrefab("comp_itemSlot");
		MENUScript.removePrefab("comp_minimap");
		MENUScript.removePrefab("comp_speedgun");

		MENUScript.removePrefab("ingame_ranking");

		StageController.Instance.ChangeStage(StageType.GAME);
	}

	void pop_startBtn()
	{
		MENUScript.removePrefab("popupPanelMissionResult");
		
		MENUScript.removePrefab("gamePanelControllerA");
		MENUScript.removePrefab("gamePanelControllerB");
		MENUScript.removePrefab("gamePanelControllerC");
		
		MENUScript.removePrefab("comp_itemSlot");
		MENUScript.removePrefab("comp_minimap");
		MENUScript.removePrefab("comp_speedgun");
		
		MENUScript.removePrefab("ingame_ranking");

		// This handler does not load the main menu scene itself; it only records MAIN and changes
		// stage.
		KartManager.Instance.parameter_.Stage = StageType.MAIN;
		StageController.Instance.ChangeStage(StageType.MAIN);
	}

	/// <summary>
	/// Shows or hides one slot's item text, button text, item sprite and purchase button together.
	/// </summary>
	void ShowItem(int index, bool bShow)
	{
		Renderer r_purchase = btn_purchase [index].renderer;
		
		bool b = bShow;
		st_item [index].renderer.enabled = b;
		b = b;
		st_btn [index].renderer.enabled = b;
		b = b;
		sp_item [index].renderer.enabled = b;
		r_purchase.enabled = b;
	}
}
