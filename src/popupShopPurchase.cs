/*
 * Drives a shop purchase popup. Start finds the popup's buttons, sprites and texts by name, then
 * fills up to four option slots and the title from shopManager's productsToBuy. The period buttons
 * set selectedIndex. select1 asks for confirmation on cash products or goes straight to
 * ReallyPurchaseOK for Lucci, and select2 closes the popup. ReallyPurchaseOK copies the chosen
 * product into shopManager.Instance.itemToBuy, checks the balance and sends a client message.
 * purchaseSuccess and PurchaseFailure handle a store result, and BackToMainMenu returns to the
 * main menu when no game connection remains.
 */
using UnityEngine;
using System.Collections.Generic;

public class popupShopPurchase : MonoBehaviour
{
	private GameObject go;
	private Component[] spriteArray;
    private Component[] spriteTextArray;
    private Component[] radioArray;
	private AutoSprite sprite;
	private AutoSprite titleSprite;
	private SpriteText title_text;
	private SpriteText current_text;
	private SpriteText explain_text;
	private SpriteText purchase_text1;
	private SpriteText purchase_text2;
	private UIRadioBtn RadioBtn;
	private string path;
	private string language;
	private string typeName;
	private string strCurrency;
	
	/// <summary>
	/// Slot chosen by the selectPeriod handlers; it starts at 0, so select1 uses slot 0 if no
	/// period button was pressed.
	/// </summary>
	private int selectedIndex;
	
	//4개 아이템에 대한 것
	private AutoSprite[] selectPeriodSprite = new AutoSprite[4];
	private SpriteText[] period_text = new SpriteText[4];
	private SpriteText[] price_text = new SpriteText[4];
	private UIRadioBtn[] selectPeriodBtn = new UIRadioBtn[4];
	/// <summary>
	/// Product shown in each of the four slots; select1 and ReallyPurchaseOK read it through
	/// selectedIndex, so that slot must have been filled in Start.
	/// </summary>
	private RushProduct[] selectedProduct = new RushProduct[4];
	
	void Start()
	{	
		Debug.Log("Start() > popupShopPurchase.cs");
		
		language = MENUScript.LANGUAGE;
		// Every widget is looked up under the parent object, not under this script's own object.
		go = transform.parent.gameObject;
		// The true argument includes inactive children, so widgets hidden at load time are still
		// found.
		spriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		radioArray = go.GetComponentsInChildren(typeof(UIRadioBtn), true);
		
		for (int i = 0; i < radioArray.Length; i++)
		{
			if (radioArray[i].name == "selectPeriod1")
			{
				selectPeriodBtn[0] = (UIRadioBtn)radioArray[i];
				// Points each button's callback target at this script, where the matching handler
				// method lives.
				selectPeriodBtn[0].scriptWithMethodToInvoke = this;
			}
			else if (radioArray[i].name == "selectPeriod2")
			{
				selectPeriodBtn[1] = (UIRadioBtn)radioArray[i];
				selectPeriodBtn[1].scriptWithMethodToInvoke = this;
			}
			else if (radioArray[i].name == "selectPeriod3")
			{
				selectPeriodBtn[2] = (UIRadioBtn)radioArray[i];
				selectPeriodBtn[2].scriptWithMethodToInvoke = this;
			}
			else if (radioArray[i].name == "selectPeriod4")
			{
				selectPeriodBtn[3] = (UIRadioBtn)radioArray[i];
				selectPeriodBtn[3].scriptWithMethodToInvoke = this;
			}
            else if (radioArray[i].name == "select1")
            {
                // Both "select1" and "select2" are stored in RadioBtn, so the field ends up
                // holding whichever of them comes later in the child order.
                RadioBtn = (UIRadioBtn)radioArray[i];
                RadioBtn.scriptWithMethodToInvoke = this;
            }
            else if (radioArray[i].name == "select2")
            {
                RadioBtn = (UIRadioBtn)radioArray[i];
                RadioBtn.scriptWithMethodToInvoke = this;
            }
		}
			
		for (int i = 0; i < spriteArray.Length; i++)
		{
			if (spriteArray[i].name == "itemImg_popShopPurchase")
				titleSprite = (AutoSprite)spriteArray[i];
			else if (spriteArray[i].name == "selectPeriod1")
				selectPeriodSprite[0] = (AutoSprite)spriteArray[i];
			else if (spriteArray[i].name == "selectPeriod2")
				selectPeriodSprite[1] = (AutoSprite)spriteArray[i];
			else if (spriteArray[i].name == "selectPeriod3")
				selectPeriodSprite[2] = (AutoSprite)spriteArray[i];
			else if (spriteArray[i].name == "selectPeriod4")
				selectPeriodSprite[3] = (AutoSprite)spriteArray[i];
		}

		for (int i = 0; i < spriteTextArray.Length; i++)
		{
			if (spriteTextArray[i].name == "mainModeTitle")
            {
            	title_text = (SpriteText)spriteTextArray[i];
	            // changeFont returns the text to keep using, so each match stores the result back
	            // into the same field; "shadow" or "normal" picks the style.
	            title_text = fontManager.changeFont (title_text, language, "shadow");
            }
            else if (spriteTextArray[i].name == "current")
            {
            	current_text = (SpriteText)spriteTextArray[i];
	            current_text = fontManager.changeFont (current_text, language, "normal");
            }
            else if(spriteTextArray[i].name == "explainText")
            {
            	explain_text = (SpriteText) spriteTextArray[i];
            	explain_text = fontManager.changeFont (explain_text, language, "normal");
            }
            else if (spriteTextArray[i].name == "period_text1")
            {
            	period_text[0] = (SpriteText) spriteTextArray[i];
            	period_text[0] = fontManager.changeFont (period_text[0], language, "normal");
            }
            else if (spriteTextArray[i].name == "period_text2")
            {
            	period_text[1] = (SpriteText) spriteTextArray[i];
            	period_text[1] = fontManager.changeFont (period_text[1], language, "normal");
            }
			else if (spriteTextArray[i].name == "peroid_text3")
            {
				// Slots 2 and 3 match the child names "peroid_text3" and "peroid_text4", so those
				// objects must carry exactly that spelling.
				period_text[2] = (SpriteText) spriteTextArray[i];
				period_text[2] = fontManager.changeFont (period_text[2], language, "normal");
            }
            else if (spriteTextArray[i].name == "peroid_text4")
            {
            	period_text[3] = (SpriteText) spriteTextArray[i];
            	period_text[3] = fontManager.changeFont (period_text[3], language, "normal");
            }
            else if(spriteTextArray[i].name == "price_text1")
            {
            	price_text[0] = (SpriteText) spriteTextArray[i];
				price_text[0] = fontManager.changeFont (price_text[0], language, "normal");
            }
            else if(spriteTextArray[i].name == "price_text2")
            {
            	price_text[1] = (SpriteText) spriteTextArray[i];
				price_text[1] = fontManager.changeFont (price_text[1], language, "normal");
            }
            else if(spriteTextArray[i].name == "price_text3")
            {
            	price_text[2] = (SpriteText) spriteTextArray[i];
				price_text[2] = fontManager.changeFont (price_text[2], language, "normal");
            }
            else if(spriteTextArray[i].name == "price_text4")
            {
            	price_text[3] = (SpriteText) spriteTextArray[i];
				price_text[3] = fontManager.changeFont (price_text[3], language, "normal");
            }
			else if (spriteTextArray[i].name == "purchase_text1")
			{
				purchase_text1 = (SpriteText) spriteTextArray[i];
				purchase_text1 = fontManager.changeFont (purchase_text1, language, "shadow");
			}
			else if (spriteTextArray[i].name == "purchase_text2")
			{
				purchase_text2 = (SpriteText) spriteTextArray[i];
				purchase_text2 = fontManager.changeFont (purchase_text2, language, "shadow");
			}
		}
		
		// All four period buttons start hidden, and only slots that receive a product are shown
		// again; a button missing from the hierarchy makes this loop throw.
		for (int i = 0; i < 4; i++)
		{
			selectPeriodBtn[i].gameObject.SetActiveRecursively(false);
		}
		
		// index counts qualifying products and picks the slot; the arrays hold four entries, so a
		// fifth qualifying product would index out of range.
		int index = 0;
		foreach (KeyValuePair<int, RushProduct> pair in shopManager.Instance.productsToBuy)
		{ 
			RushProduct product = (RushProduct)pair.Value; 
			// A product qualifies when its Price string parses as a number above 0, it belongs to
			// the current store type, it is for sale, and its currency is neither event currency.
			// Convert.ToSingle throws FormatException if Price is not numeric.
			if (System.Convert.ToSingle(product.Price) > 0 && (int)product.storeID == iOSUtil.STORE_TYPE && product.ForSale == true 
				&& product.Currency != RushCurrencyType.CURRENCY_GENERAL_EVENT && product.Currency != RushCurrencyType.CURRENCY_MONTH_EVENT)
			{
				// Falls back to the MAIN_PRICE_TEXT label when the product has no local price.
				string priceLocal = (product.PriceLocal != null) ? product.PriceLocal : MenuTextManager.Inst.GetText("MAIN_PRICE_TEXT");
				// strCurrency is overwritten for each qualifying product, so after the loop it
				// holds the last product's suffix, which select1 reuses for whichever slot is
				// chosen.
				strCurrency = product.Currency == (RushCurrencyType)RushCurrencyType.CURRENCY_CASH ? priceLocal : MenuTextManager.Inst.GetText("MAIN_LUCCI_TEXT");
				
				// Asset types other than these three keep the previous typeName, which is null
				// before any match.
				switch(product.assetType)
				{
				case AssetType.CHARACTER:
					typeName = "character";
					break;
				case AssetType.KART:
					typeName = "kart";
					break;
				case AssetType.ITEM:
					typeName = "gearitem";
					break;
				}
				
				switch(product.ItemType)
				{
				// A permanent product always goes to slot 0 while index still advances. Example: a
				// consumable first fills slot 0; a permanent product next overwrites slot 0 and
				// index becomes 2, so the next product lands in slot 2 and slot 1 stays hidden.
				case RushItemUseType.USE_PERMANENT:
					period_text[0].Text = MenuTextManager.Inst.GetText("MAIN_FOREVER_TEXT");
					price_text[0].Text = string.Format("{0}{1}", product.Price, strCurrency);
					selectPeriodBtn[0].gameObject.SetActiveRecursively(true);
					selectedProduct[0] = product;
					break;
				case RushItemUseType.USE_CONSUMABLE:
					if (System.Convert.ToSingle(product.Price) > 0)
					{
						// Consumable and treasure slots show Cnt with the number unit, and
						// subscriptions show Period with the day unit. Every price shows Price
						// followed by strCurrency.
						period_text[index].Text = string.Format("{0}{1}", product.Cnt, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"));
						price_text[index].Text = string.Format("{0}{1}", product.Price, strCurrency);
						selectPeriodBtn[index].gameObject.SetActiveRecursively(true);
						selectedProduct[index] = product;
					}
					break;
				case RushItemUseType.USE_SUBSCRIPTION:
					if (System.Convert.ToSingle(product.Price) > 0)
					{
						period_text[index].Text = string.Format("{0}{1}", product.Period, MenuTextManager.Inst.GetText("MAIN_DAY_TEXT"));
						price_text[index].Text = string.Format("{0}{1}", product.Price, strCurrency);
						selectPeriodBtn[index].gameObject.SetActiveRecursively(true);
						selectedProduct[index] = product;
					}
					break;
				case RushItemUseType.USE_TREASURE:
					if (System.Convert.ToSingle(product.Price) > 0)
					{
						period_text[index].Text = string.Format("{0}{1}", product.Cnt, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"));
						price_text[index].Text = string.Format("{0}{1}", product.Price, strCurrency);
						selectPeriodBtn[index].gameObject.SetActiveRecursively(true);
						selectedProduct[index] = product;
					}
					break;
				}
				// Title, image and texts are rewritten for each qualifying product, so the last
				// one determines what is displayed.
				title_text.Text = TextManager.Instance.getValue((int)product.assetType, product.Id.ToString(), "Name");
				// Example: a kart product with Asset "k01" loads the texture at image/kart/k01
				// from a Resources folder.
				path = string.Format("image/{0}/{1}", typeName, product.Asset);
				Texture2D img = (Texture2D) Resources.Load(path, typeof(Texture2D));
				((AutoSprite)titleSprite).renderer.material.SetTexture("_MainTex", img);
				
				explain_text.Text = string.Format("{0}", MenuTextManager.Inst.GetText("MAIN_PURCHASE_TEXT"));
				// YES
				purchase_text1.Text = string.Format("{0}", SysTextManager.Inst.GetText("COMMON_BUTTON_YES"));
				// NO
				purchase_text2.Text = string.Format("{0}", SysTextManager.Inst.GetText("COMMON_BUTTON_NO"));
				
				// Only qualifying products advance index.
				index++;
			}
		}
	}
	
	/// <summary>
	/// Each period handler just records the slot that select1 and ReallyPurchaseOK will read.
	/// </summary>
	private void selectPeriod1()
	{
		selectedIndex = 0;
	}
	
	private void selectPeriod2()
	{
		selectedIndex = 1;	
	}
	
	private void selectPeriod3()
	{
		selectedIndex = 2;
	}
	private void selectPeriod4()
	{
		selectedIndex = 3;
	}
	
	/// <summary>
	/// Cash products get a SHOP_PUR_POPUP confirmation box, Lucci products are bought at once, and
	/// any other currency does nothing.
	/// </summary>
	public void select1()
	{
		if (selectedProduct[selectedIndex].Currency == RushCurrencyType.CURRENCY_CASH)
		{
			// tempStr stays null when no ItemType branch below matches.
			string tempStr = null;
			// SHOP_PUR_POPUP takes five arguments: title, amount, unit, price and strCurrency. A
			// nonzero Period or a permanent product uses Period, or the forever text with an empty
			// unit; otherwise Cnt is used. Example: a subscription with Period 7 shows 7 with the
			// day unit, while a consumable with Period 0 and Cnt 10 shows 10 with the number unit.
			if (selectedProduct[selectedIndex].Period != 0 || selectedProduct[selectedIndex].ItemType == RushItemUseType.USE_PERMANENT)
			{	
				if (selectedProduct[selectedIndex].ItemType == RushItemUseType.USE_PERMANENT)
					tempStr = string.Format(SysTextManager.Inst.GetText("SHOP_PUR_POPUP"), title_text.Text, MenuTextManager.Inst.GetText("MAIN_FOREVER_TEXT"), string.Empty, selectedProduct[selectedIndex].Price, strCurrency);
				else 
				{
					if (selectedProduct[selectedIndex].ItemType == RushItemUseType.USE_CONSUMABLE)
						tempStr = string.Format(SysTextManager.Inst.GetText("SHOP_PUR_POPUP"), title_text.Text, selectedProduct[selectedIndex].Period, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"), selectedProduct[selectedIndex].Price, strCurrency);
					if (selectedProduct[selectedIndex].ItemType == RushItemUseType.USE_SUBSCRIPTION)
						tempStr = string.Format(SysTextManager.Inst.GetText("SHOP_PUR_POPUP"), title_text.Text, selectedProduct[selectedIndex].Period, MenuTextManager.Inst.GetText("MAIN_DAY_TEXT"), selectedProduct[selectedIndex].Price, strCurrency);
					if (selectedProduct[selectedIndex].ItemType == RushItemUseType.USE_TREASURE)
						tempStr = string.Format(SysTextManager.Inst.GetText("SHOP_PUR_POPUP"), title_text.Text, selectedProduct[selectedIndex].Period, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"), selectedProduct[selectedIndex].Price, strCurrency);
				}
			}
			else
			{
				if (selectedProduct[selectedIndex].ItemType == RushItemUseType.USE_CONSUMABLE)
					tempStr = string.Format(SysTextManager.Inst.GetText("SHOP_PUR_POPUP"), title_text.Text, selectedProduct[selectedIndex].Cnt, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"), selectedProduct[selectedIndex].Price, strCurrency);
				if (selectedProduct[selectedIndex].ItemType == RushItemUseType.USE_SUBSCRIPTION)
					tempStr = string.Format(SysTextManager.Inst.GetText("SHOP_PUR_POPUP"), title_text.Text, selectedProduct[selectedIndex].Cnt, MenuTextManager.Inst.GetText("MAIN_DAY_TEXT"), selectedProduct[selectedIndex].Price, strCurrency);
				if (selectedProduct[selectedIndex].ItemType == RushItemUseType.USE_TREASURE)
					tempStr = string.Format(SysTextManager.Inst.GetText("SHOP_PUR_POPUP"), title_text.Text, selectedProduct[selectedIndex].Cnt, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"), selectedProduct[selectedIndex].Price, strCurrency);
			}
			// The box is opened with id 1, the same id ReallyPurchaseOK closes when the silver
			// balance is too low.
			popupManager.Instance.ShowPurchaseMessageBox(1, "", tempStr, "Purchase");
		}
		else if (selectedProduct[selectedIndex].Currency == RushCurrencyType.CURRENCY_LUCCI)
		{
			// Lucci purchases skip the confirmation box.
			this.ReallyPurchaseOK();
		}
	}
	
	/// <summary>
	/// Cancel path: logs the saved PurchasedReceipt preference and removes the popup prefab.
	/// </summary>
	public void select2()
	{
		Debug.Log("##### PlayerPrefabs : " + PlayerPrefs.GetString("PurchasedReceipt"));
		MENUScript.removePrefab ("popupShopPurchase");
	}
	
	/// <summary>
	/// Copies the selected product into shopManager.Instance.itemToBuy and sets remains_ by use
	/// type. It then checks the balance for the product's currency before sending a client message.
	/// </summary>
	public void ReallyPurchaseOK()
	{
		shopManager.Instance.itemToBuy.productId_ = selectedProduct[selectedIndex].ProductId;
		shopManager.Instance.itemToBuy.asset_ = selectedProduct[selectedIndex].Asset;
		shopManager.Instance.itemToBuy.assetType_ = selectedProduct[selectedIndex].assetType;
		shopManager.Instance.itemToBuy.useType_ = selectedProduct[selectedIndex].ItemType;
		shopManager.Instance.itemToBuy.price_ = selectedProduct[selectedIndex].Price;
		shopManager.Instance.itemToBuy.assetId_ = selectedProduct[selectedIndex].Id;
		// purchasedTime_ is taken in local time.
		shopManager.Instance.itemToBuy.purchasedTime_ = System.DateTime.Now;
		switch(selectedProduct[selectedIndex].ItemType)
		{
		case RushItemUseType.USE_PERMANENT:
			shopManager.Instance.itemToBuy.remains_ = 1;
			break;
		case RushItemUseType.USE_CONSUMABLE:
			shopManager.Instance.itemToBuy.remains_ = selectedProduct[selectedIndex].Cnt;
			break;
		case RushItemUseType.USE_SUBSCRIPTION:
			// Subscriptions store seconds, Period days times 86400, so 7 days gives 604800;
			// permanent stores 1, and consumable and treasure store Cnt.
			shopManager.Instance.itemToBuy.remains_ = selectedProduct[selectedIndex].Period * 60 * 60 * 24;
			break;
		case RushItemUseType.USE_TREASURE:
			shopManager.Instance.itemToBuy.remains_ = selectedProduct[selectedIndex].Cnt;
			break;
		}
		
		switch(selectedProduct[selectedIndex].Currency)
		{
		case RushCurrencyType.CURRENCY_CASH:
			// Cash prices are compared against KartOptions.Instance.Silver. Price must parse as an
			// integer here, so a string like "1.5" that passed the float check in Start makes
			// int.Parse throw FormatException.
			if (int.Parse(selectedProduct[selectedIndex].Price) > KartOptions.Instance.Silver)
			{
				popupManager.Instance.close(1);
				MENUScript.removePrefab ("popupShopPurchase");
				// On a shortfall the confirmation box and popup are closed first. isCanCharge then
				// picks between the message carrying the Nobalance action and the one without.
				if (iOSUtil.isCanCharge)
				{
					popupManager.Instance.ShowMessageBox(1, string.Empty, SysTextManager.Inst.GetText("NO_BALANCE"), "Nobalance");
				}
				else
				{
					popupManager.Instance.ShowMessageBox(2, string.Empty, SysTextManager.Inst.GetText("NO_BALANCE_NOCHARGE"), string.Empty);
				}
			}
			else
			{
				// With enough silver, a RUSHCLIENT_MESSAGE initialized with (0, 70) is sent
				// through MonoBehaviourExCenter; the cast expects the factory to return a two-int
				// message for this type.
				MonoBehaviourMessage2Param<int, int> shopChat = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
				shopChat.Initialize(0, 70);
				MonoBehaviourExCenter.Instance.SendMessage(0, (int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, shopChat);
			}
			break;
		case RushCurrencyType.CURRENCY_LUCCI:
			// Lucci prices are compared against KartOptions.Instance.Lucci. A shortfall shows a
			// message and removes the popup; otherwise a message with (0, 46) is sent.
			if (int.Parse(selectedProduct[selectedIndex].Price) > KartOptions.Instance.Lucci)
			{
				popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText ("MAIN_LACK_OF_LUCCI"));
				MENUScript.removePrefab ("popupShopPurchase");
			}
			else
			{
				MonoBehaviourMessage2Param<int, int> shopItem = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
				shopItem.Initialize(0, 46);
				MonoBehaviourExCenter.Instance.SendMessage(0, (int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, shopItem);
			}
			break;
		}
	}

	/// <summary>
	/// A receipt of exactly "0" counts as failure. Any other value is logged, may trigger a return
	/// to the main menu, and then always sends a (0, 34) client message.
	/// </summary>
	private void purchaseSuccess(string receipt)
	{
		if (receipt == "0")
		{
			this.PurchaseFailure(receipt);
			return;
		}

		Debug.LogError("receipt" + receipt);
		// BackToMainMenu runs only when there is neither a game session nor a game connection; the
		// message below is sent in both cases.
		if (RushServerInfo.serverInfo.IsGetSession(RushServerType.TYPE_GAME) == false && RushServer.inst_.IsGameConn() == false)
		{
			// 이건 무슨 일이 있어도 메인메뉴로 돌려야한다.
			BackToMainMenu();
		}
		
		MonoBehaviourMessage2Param<int, int> shopChat = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		shopChat.Initialize(0, 34);
		MonoBehaviourExCenter.Instance.SendMessage(0, (int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, shopChat);
	}
	
	private void PurchaseFailure(string code)
	{
		// Hides the activity indicator, shows the store failure message and removes the popup.
		iOSEvent.HideIndicator();
		popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText ("SHOP_STORE_FAILED_POPUP"));
		MENUScript.removePrefab ("popupShopPurchase");
	}
	
	private void BackToMainMenu()
	{
		// Acts only in the track_mainmenu scene; in other scenes nothing changes.
		if (Application.loadedLevelName == "track_mainmenu")
		{
			bool bLeaveRoom = false;
			// Menu positions 11 to 13 reset CheckHeartTime to 60, rebuild the kart viewer from the
			// equipped kart, character and four items, each cast to byte, and show it. Only there
			// can bLeaveRoom become true, when GetNetworkProc returns false.
			switch (MENUScript.currentMenuPos)
			{
			case 11:
			case 12:
			case 13:
				KartOptions.Instance.CheckHeartTime = 60;
				TmpKartViewer.Instance.ChangeKartCharacter(
									(byte)KartOptions.Instance.Kart,	(byte)KartOptions.Instance.Character,
									(byte)KartOptions.Instance.ItemHand, (byte)KartOptions.Instance.ItemHead,
									(byte)KartOptions.Instance.ItemFace, (byte)KartOptions.Instance.ItemKart);
				TmpKartViewer.Instance.Show();
				bLeaveRoom = !KartManager.instance_.GetNetworkProc();
				break;
			}
			
			// At any menu position, the friend list is hidden, its edit flag cleared and every
			// list_friend_List item reset.
			KartOptions.Instance.friendList.SetActive(false);
			
			if(GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>() != null)
				GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().isedit = false;
				
			Component[] childFriendArray = KartOptions.Instance.friendList.GetComponentsInChildren(typeof(list_friend_List), true);
			
			for(int i = 0; i < childFriendArray.Length; ++i)
			{
				list_friend_List item = (list_friend_List)childFriendArray[i];
				item.ResetItem();
			}

			// For positions other than 11 to 13 bLeaveRoom stays false, so the popup is not
			// removed and the menu is not switched to 0.
			if (bLeaveRoom)
			{
				MENUScript.removePrefab("popupShopPurchase");
				MENUScript.SetCurrentMenu(0);
			}
				
		}
		
		
	}
}
