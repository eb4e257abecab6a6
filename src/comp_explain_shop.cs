/*
 * Drives the detail panel of the shop. Start binds the named child sprites, texts and buttons,
 * then ShopMenuChanged picks the asset type from MENUScript.currentMenuPos, and RefreshList fills
 * the panel for the product at MENUScript.getListIndex(). RefreshList shows stat bonuses for
 * characters and items, or four stat gauges for karts. It then shows either what the player still
 * owns of the product or up to two store offers with quantity or period and price. shop_btn checks
 * ownership and purchase limits, copies the product's offers into
 * shopManager.Instance.productsToBuy and opens the purchase popup, while bIsInitialized keeps the
 * refresh methods idle until Start has bound the fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class comp_explain_shop : MonoBehaviour {

	GameObject			go;
	
	Component[] 		spriteArray;
	Component[] 		spriteTextArray;
	Component[] 		btnArray;

	/// <summary>
	/// Slot 0 is shop_btn, slot 1 is sub_bg2 and slot 2 is sub_bg3, as bound in Start.
	/// </summary>
	UIButton[]			buttons = new UIButton[3];
	/// <summary>
	/// Two offer slots. RefreshList fills price and time at the same index and never writes past
	/// index 1.
	/// </summary>
	SpriteText[]		price = new SpriteText[2];
	SpriteText[]		time = new SpriteText[2];
	SpriteText[]		kartGaugeExplain = new SpriteText[4];

	/// <summary>
	/// Gauges in the order max speed, acceleration, cornering and max gauge, matching the four
	/// kartGaugeExplain labels.
	/// </summary>
	AutoSprite[]		gaugeSprite = new AutoSprite[4];
	
	AssetType			curAssetType;
	
	SpriteText			btn_text;
	SpriteText			itemTitle;
	SpriteText			explain;
	SpriteText			lucciValue_text;
	SpriteText			rpValue_text;
	SpriteText			chaAdd_text;
	
	AutoSprite			rpValue_img;
	AutoSprite			lucciValue_img;
	
	/// <summary>
	/// The product currently shown. RefreshList sets it and shop_btn dereferences it, so a purchase
	/// click needs an earlier RefreshList that found a product.
	/// </summary>
	RushProduct			product_;

	Texture2D			texture;

	
	/// <summary>
	/// Consumable and treasure purchases are refused once the owned item's purchasedCnt reaches
	/// this value.
	/// </summary>
	int					LIMITED_PURCHASE_COUNT = 20;
	
	string				language;

	bool 				bIsInitialized;

	/// <summary>
	/// Textures loaded with Resources.Load stay in memory until unloaded. This releases the ones no
	/// longer referenced once the panel is destroyed.
	/// </summary>
	void OnDestroy() {
		Resources.UnloadUnusedAssets();
	}

	void Start() {

		language = MENUScript.LANGUAGE;
		
		go = base.transform.parent.gameObject;
		
		spriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);


		for(int i=0; i<spriteArray.Length; i++) {
			// Every gauge starts with the gauge1 texture, and RefreshList replaces it with the
			// kart's own levels.
			if(spriteArray[i].name == "_gauge1") {
				gaugeSprite[0] = (AutoSprite) spriteArray[i];
				texture = (Texture2D) Resources.Load("image/common/gauge1", typeof(Texture2D));
				gaugeSprite[0].renderer.material.SetTexture("_MainTex", texture);
			}else if(spriteArray[i].name == "_gauge2") {
				gaugeSprite[1] = (AutoSprite) spriteArray[i];
				texture = (Texture2D) Resources.Load("image/common/gauge1", typeof(Texture2D));
				gaugeSprite[1].renderer.material.SetTexture("_MainTex", texture);
			}else if(spriteArray[i].name == "_gauge3") {
				gaugeSprite[2] = (AutoSprite) spriteArray[i];
				texture = (Texture2D) Resources.Load("image/common/gauge1", typeof(Texture2D));
				gaugeSprite[2].renderer.material.SetTexture("_MainTex", texture);
			}else if(spriteArray[i].name == "_gauge4") {
				gaugeSprite[3] = (AutoSprite) spriteArray[i];
				texture = (Texture2D) Resources.Load("image/common/gauge1", typeof(Texture2D));
				gaugeSprite[3].renderer.material.SetTexture("_MainTex", texture);
			}else if(spriteArray[i].name == "rpValue_img") {
				rpValue_img = (AutoSprite) spriteArray[i];  
				texture = (Texture2D) Resources.Load("image/common/price_img", typeof(Texture2D));
				rpValue_img.renderer.material.SetTexture("_MainTex", texture);
			}else if(spriteArray[i].name == "lucciValue_img") {
				lucciValue_img = (AutoSprite) spriteArray[i];   
				texture = (Texture2D) Resources.Load("image/common/lucci_img", typeof(Texture2D));
				lucciValue_img.renderer.material.SetTexture("_MainTex", texture);
			}
		}
		

		for(int i=0; i<spriteTextArray.Length; i++) {
			if(spriteTextArray[i].name == "itemTitle") {

				itemTitle = (SpriteText) spriteTextArray[i];  
				itemTitle = fontManager.changeFont(itemTitle, language, "shadow");
			}else if(spriteTextArray[i].name == "explain_shop_btn_text") {
				btn_text = (SpriteText) spriteTextArray[i];  
				btn_text = fontManager.changeFont(btn_text, language, "shadow");
				btn_text.text = MenuTextManager.Inst.GetText("MAIN_STORE_PURCHASE");
			}else if(spriteTextArray[i].name == "price1") {
				price[0] = (SpriteText) spriteTextArray[i];
				price[0] = fontManager.changeFont(price[0], language, "normal");
			}else if(spriteTextArray[i].name == "price2") {
				price[1] = (SpriteText) spriteTextArray[i];
				price[1] = fontManager.changeFont(price[1], language, "normal");
			}else if(spriteTextArray[i].name == "time1") {
				time[0] = (SpriteText) spriteTextArray[i];
				time[0] = fontManager.changeFont(time[0], language, "normal");
			}else if(spriteTextArray[i].name == "time2") {
				time[1] = (SpriteText) spriteTextArray[i];
				time[1] = fontManager.changeFont(time[1], language, "normal");
			}else if(spriteTextArray[i].name == "explain") {
				explain = (SpriteText) spriteTextArray[i];
				explain = fontManager.changeFont(explain, language, "normal");
			}else if(spriteTextArray[i].name == "kartGaugeExplain1") {
				kartGaugeExplain[0] = (SpriteText) spriteTextArray[i];
				kartGaugeExplain[0] = fontManager.changeFont(kartGaugeExplain[0], language, "normal");
			}else if(spriteTextArray[i].name == "kartGaugeExplain2") {
				kartGaugeExplain[1] = (SpriteText) spriteTextArray[i];
				kartGaugeExplain[1] = fontManager.changeFont(kartGaugeExplain[1], language, "normal");
			}else if(spriteTextArray[i].name == "kartGaugeExplain3") {
				kartGaugeExplain[2] = (SpriteText) spriteTextArray[i];
				kartGaugeExplain[2] = fontManager.changeFont(kartGaugeExplain[2], language, "normal");
			}else if(spriteTextArray[i].name == "kartGaugeExplain4") {
				kartGaugeExplain[3] = (SpriteText) spriteTextArray[i];
				kartGaugeExplain[3] = fontManager.changeFont(kartGaugeExplain[3], language, "normal");
			}else if(spriteTextArray[i].name == "explain") {
				explain = (SpriteText) spriteTextArray[i];
				explain = fontManager.changeFont(explain, language, "normal");
			}else if(spriteTextArray[i].name == "lucciValue_text") {
				lucciValue_text = (SpriteText) spriteTextArray[i];
				lucciValue_text = fontManager.changeFont(lucciValue_text, language, "normal");
			}else if(spriteTextArray[i].name == "rpValue_text") {
				rpValue_text = (SpriteText) spriteTextArray[i];
				rpValue_text = fontManager.changeFont(rpValue_text, language, "normal");
			}else if(spriteTextArray[i].name == "ChaAdd") {
				chaAdd_text = (SpriteText) spriteTextArray[i];
				chaAdd_text = fontManager.changeFont(chaAdd_text, language, "normal");
			}
		}
		
		
		for(int i=0; i<btnArray.Length; i++) {
			if(btnArray[i].name == "sub_bg2") {
				buttons[1] = btnArray[i] as UIButton;
			}else if(btnArray[i].name == "sub_bg3") {
				buttons[2] = btnArray[i] as UIButton;
			}else if(btnArray[i].name == "shop_btn") {
				buttons[0] = btnArray[i] as UIButton;
				// Only the purchase button routes its click to this script.
				buttons[0].scriptWithMethodToInvoke = this;
			}
		}


		// These lines need all four gauge labels to have been found. A missing child leaves a null
		// slot and throws here.
		kartGaugeExplain[0].Text = MenuTextManager.Inst.GetText("MAIN_KART_OPTION_SPEED");
		kartGaugeExplain[1].Text = MenuTextManager.Inst.GetText("MAIN_KART_OPTION_ACCEL");
		kartGaugeExplain[2].Text = MenuTextManager.Inst.GetText("MAIN_KART_OPTION_HANDLING");
		kartGaugeExplain[3].Text = MenuTextManager.Inst.GetText("MAIN_KART_OPTION_GAUGE");
		
		// Set before ShopMenuChanged is called, because its body is skipped while the flag is
		// false.
		bIsInitialized = true;
		ShopMenuChanged();
	}
	
	void ShopMenuChanged() {
		if(bIsInitialized) {
			// Menu positions 11, 12 and 13 select character, kart and item. Karts show sub_bg2 and
			// hide sub_bg3, and the other two types do the reverse. Any other position keeps the
			// previous asset type but still refreshes.
			switch(MENUScript.currentMenuPos) {
			case 11:              
				curAssetType = AssetType.CHARACTER;
				
				buttons[1].gameObject.SetActiveRecursively(false);
				buttons[2].gameObject.SetActiveRecursively(true);
				break;
			case 12:				
				curAssetType = AssetType.KART;

				buttons[1].gameObject.SetActiveRecursively(true);
				buttons[2].gameObject.SetActiveRecursively(false);
				break;
			case 13:
				curAssetType = AssetType.ITEM;

				buttons[1].gameObject.SetActiveRecursively(false);
				buttons[2].gameObject.SetActiveRecursively(true);
				break;
			}

			RefreshList();
		}

	}

	/// <summary>
	/// Empties both offer slots so values from the previous product do not linger.
	/// </summary>
	void ClearData() {
		for( int i=0; i<2; ++i) {
			time[i].Text = string.Empty;
			price[i].Text = string.Empty;
		}
	}
	void RefreshList() {
		if(bIsInitialized) {

			// Clearing happens before the lookup, so an index with no product leaves the offer
			// slots empty while the title and explanation keep the previous product's text.
			ClearData();

			int	index = MENUScript.getListIndex();
			
			if(shopManager.Instance.productDisplayDict[curAssetType].ContainsKey(index)) {
				
				product_ = shopManager.Instance.productDisplayDict[curAssetType][index];
				
				itemTitle.Text = TextManager.Instance.getValue((int)curAssetType, product_.Id.ToString(), "Name");
				explain.Text = TextManager.Instance.getValue((int)curAssetType, product_.Id.ToString(), "Explain");
				

				string		path = string.Empty;
				switch (curAssetType) {
				case AssetType.CHARACTER:
				case AssetType.ITEM:
					float	rpValue = 0;
					float	lucciValue = 0;
					string	lucciData = null;
					string	rpData = null;
					if(curAssetType == AssetType.ITEM) {
						lucciData = ItemAssetDefinitionManager.Instance.GetXmlDataById("Lucci", product_.Id);
						rpData = ItemAssetDefinitionManager.Instance.GetXmlDataById("Rp", product_.Id);
					} else {
						lucciData = CharacterAssetDefinitionManager.Instance.GetXmlDataById("Lucci", product_.Id);
						rpData = CharacterAssetDefinitionManager.Instance.GetXmlDataById("Rp", product_.Id);
					}

					if(lucciData != null) {
						// Stored as a fraction: 0.15 is shown as "+ 15%". Parse throws on text it
						// cannot read.
						lucciValue = float.Parse(lucciData, System.Globalization.CultureInfo.InvariantCulture) * 100;

						if(lucciValue == 0) {
							lucciValue_text.Text = MenuTextManager.Inst.GetText("MAIN_NO_OPTION");
						} else {
							lucciValue_text.Text = string.Format("+ {0}%", lucciValue);
						}
					} else {
						lucciValue_text.Text = MenuTextManager.Inst.GetText("MAIN_NO_OPTION");
					}

					if(curAssetType == AssetType.CHARACTER) {
						string chaAddExplain = string.Format(SysTextManager.Inst.GetText("CHAADD_INFO"), CharacterAssetDefinitionManager.Instance.GetXmlDataById("ChaAdd", product_.Id));
						chaAdd_text.Text = string.Empty;
					} else {
						chaAdd_text.Text = string.Empty;
					}
					
					if(rpData != null) {
						// Follows the same fraction-to-percent rule as Lucci, so 0.05 shows as "+
						// 5%". Zero or a negative value shows the no-option text.
						rpValue = float.Parse(rpData, System.Globalization.CultureInfo.InvariantCulture) * 100;
						if(rpValue <= 0) {
							rpValue_text.Text = MenuTextManager.Inst.GetText("MAIN_NO_OPTION");
						} else {
							rpValue_text.Text = string.Format("{0}{1}", (rpValue < 0 ? "" : "+ "), rpValue) + "%";
						}
					} else {
						rpValue_text.Text = MenuTextManager.Inst.GetText("MAIN_NO_OPTION");
					}

					break;
				case AssetType.KART:
					// Each stat value from the kart definition picks a gauge texture. For example,
					// a MaxSpeed of "3" loads image/common/gauge3.
					path = string.Format("image/common/gauge{0}", KartAssetDefinitionManager.Instance.GetXmlDataById("MaxSpeed", product_.Id));
					texture = (Texture2D) Resources.Load(path, typeof(Texture2D));
					gaugeSprite[0].renderer.material.SetTexture("_MainTex", texture);

					path = string.Format("image/common/gauge{0}", KartAssetDefinitionManager.Instance.GetXmlDataById("Acceleration", product_.Id));
					texture = (Texture2D) Resources.Load(path, typeof(Texture2D));
					gaugeSprite[1].renderer.material.SetTexture("_MainTex", texture);

					path = string.Format("image/common/gauge{0}", KartAssetDefinitionManager.Instance.GetXmlDataById("Corner", product_.Id));
					texture = (Texture2D) Resources.Load(path, typeof(Texture2D));
					gaugeSprite[2].renderer.material.SetTexture("_MainTex", texture);

					path = string.Format("image/common/gauge{0}", KartAssetDefinitionManager.Instance.GetXmlDataById("MaxGauge", product_.Id));
					texture = (Texture2D) Resources.Load(path, typeof(Texture2D));
					gaugeSprite[3].renderer.material.SetTexture("_MainTex", texture);

					string	kartChaAddExplain = string.Format(SysTextManager.Inst.GetText("CHAADD_INFO"), KartAssetDefinitionManager.Instance.GetXmlDataById("ChaAdd", product_.Id));
					chaAdd_text.Text = string.Empty;
					break;
				default:
					break;
				}
				
				
				// update time, price (expired or purchased if USE_PERMANENT)
				if (GarageManager.Instance.HasGarageItemRemain(curAssetType, product_.Id) > 0) {
					RushItemInfo	ownedItem = GarageManager.Instance.GetGarageItem(curAssetType, product_.Id);

					// owned item ( this is UI List )
					switch(ownedItem.useType_) {
					case RushItemUseType.USE_PERMANENT:
						time[0].Text = string.Format("{0} ", MenuTextManager.Inst.GetText("MAIN_FOREVER_USE_ITEM"));					
						break;
					case RushItemUseType.USE_CONSUMABLE:
						time[0].Text = string.Format("{0}{1} {2}", ownedItem.remains_, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"), MenuTextManager.Inst.GetText("MAIN_REMAIN_ITEM"));					
						break;
					case RushItemUseType.USE_SUBSCRIPTION:
						// When remains_ is an integer count of seconds, this rounds up to whole
						// days: 86400 gives 1 day and 86401 gives 2.
						time[0].Text = string.Format("{0}{1} {2}", ((ownedItem.remains_-1) / 60 / 60 / 24 + 1), MenuTextManager.Inst.GetText("MAIN_DAY_TEXT"), MenuTextManager.Inst.GetText("MAIN_REMAIN_ITEM"));					
						break;
					case RushItemUseType.USE_TREASURE:
						time[0].Text = string.Format("{0}{1} {2}", ownedItem.remains_, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"), MenuTextManager.Inst.GetText("MAIN_REMAIN_ITEM"));					
						break;
					}
				} else {
					// store item
					int		labelIndex = 0;
					// The local price text falls back to the generic price label when PriceLocal
					// is null. Cash products use it as the currency suffix, and others show the
					// Lucci label. Only the permanent case below uses it.
					string	priceLocal = (product_.PriceLocal != null ? product_.PriceLocal : MenuTextManager.Inst.GetText("MAIN_PRICE_TEXT"));
					string	priceLocalCurrency = (product_.Currency == RushCurrencyType.CURRENCY_CASH ? priceLocal : MenuTextManager.Inst.GetText("MAIN_LUCCI_TEXT"));

					switch(product_.ItemType) {
					case RushItemUseType.USE_PERMANENT:
						// The permanent offer always goes in slot 0, using product_'s own price.
						foreach(KeyValuePair<int, RushProduct> product in shopManager.Instance.productDict[curAssetType][product_.Asset] ) {
							RushProduct product2 = product.Value;
												
							time[0].Text = string.Format("{0} ", MenuTextManager.Inst.GetText("MAIN_FOREVER_USE_ITEM"));
							price[0].Text = string.Format("{0}{1}", product_.Price, priceLocalCurrency);
						}
						break;
					case RushItemUseType.USE_CONSUMABLE:
						// Entries are taken in the dictionary's enumeration order. With three
						// qualifying entries, the first two fill slots 0 and 1 and the third is
						// not shown.
						foreach(KeyValuePair<int, RushProduct> product in shopManager.Instance.productDict[curAssetType][product_.Asset] ) {
							RushProduct product2 = product.Value;

							// Only entries for this store type that are for sale and priced above
							// zero fill a slot. The bound on labelIndex stops filling once
							// every slot is used.
							if((int) product2.storeID == iOSUtil.STORE_TYPE && product2.ForSale && labelIndex < time.Length && time[labelIndex] != null && Convert.ToSingle(product2.Price) > 0) {
								
								time[labelIndex].Text = string.Format("{0}{1}", product2.Cnt, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"));
								if(product2.Currency == RushCurrencyType.CURRENCY_CASH) {
									price[labelIndex].Text = product2.Price + MenuTextManager.Inst.GetText("MAIN_PRICE_TEXT");
								} else {
									price[labelIndex].Text = product2.Price + MenuTextManager.Inst.GetText("MAIN_LUCCI_TEXT");
								}

								labelIndex++;
							}
						}
						break;
					case RushItemUseType.USE_SUBSCRIPTION:
						foreach(KeyValuePair<int, RushProduct> product in shopManager.Instance.productDict[curAssetType][product_.Asset] ) {
							RushProduct product2 = product.Value;

							if((int) product2.storeID == iOSUtil.STORE_TYPE && product2.ForSale && labelIndex < time.Length && time[labelIndex] != null && Convert.ToSingle(product2.Price) > 0) {
								// Subscriptions label each slot with the entry's Period in days
								// instead of a count.
								time[labelIndex].Text = string.Format("{0}{1}", product2.Period, MenuTextManager.Inst.GetText("MAIN_DAY_TEXT"));
								if(product2.Currency == RushCurrencyType.CURRENCY_CASH) {
									price[labelIndex].Text = product2.Price + MenuTextManager.Inst.GetText("MAIN_PRICE_TEXT");
								} else {
									price[labelIndex].Text = product2.Price + MenuTextManager.Inst.GetText("MAIN_LUCCI_TEXT");
								}

								labelIndex++;
							}
						}
						break;
					case RushItemUseType.USE_TREASURE:
						foreach(KeyValuePair<int, RushProduct> product in shopManager.Instance.productDict[curAssetType][product_.Asset] ) {
							RushProduct product2 = product.Value;
							
							if((int) product2.storeID == iOSUtil.STORE_TYPE && product2.ForSale && labelIndex < time.Length && time[labelIndex] != null && Convert.ToSingle(product2.Price) > 0) {
								time[labelIndex].Text = string.Format("{0}{1}", product2.Cnt, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"));
								if(product2.Currency == RushCurrencyType.CURRENCY_CASH) {
									price[labelIndex].Text = product2.Price + MenuTextManager.Inst.GetText("MAIN_PRICE_TEXT");
								} else {
									price[labelIndex].Text = product2.Price + MenuTextManager.Inst.GetText("MAIN_LUCCI_TEXT");
								}
								
								labelIndex++;
							}
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Re-runs RefreshList, so a product that is now owned shows its remaining amount instead of
	/// store offers.
	/// </summary>
	void ShopItemPurchased() {
		RefreshList();
	}

	void shop_btn(){

		// Reads product_ from the last RefreshList. Each path that opens the popup first copies
		// the product's asset group into a new dictionary for productsToBuy, so adding or removing
		// entries there does not change shopManager's productDict.
		switch(product_.ItemType) {
		case RushItemUseType.USE_PERMANENT:
			// A permanent product that is already owned is refused with a message box.
			if(GarageManager.Instance.HasGarageItemRemain(curAssetType, product_.Id) > 0) {
				popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("MAIN_REOURCHASE_FOREVER_PERIOD_ITEM"));
			} else {
				shopManager.Instance.productsToBuy = new Dictionary<int, RushProduct>(shopManager.Instance.productDict[curAssetType][product_.Asset]);
				
				string	uiName = "popupShopPurchase";
				MENUScript.playPrefab(uiName);
			}
			break;
		case RushItemUseType.USE_CONSUMABLE:
			// productsToBuy is assigned before the limit check, so it is replaced even when the
			// purchase is then refused.
			shopManager.Instance.productsToBuy = new Dictionary<int, RushProduct>(shopManager.Instance.productDict[curAssetType][product_.Asset]);
			
			RushItemInfo	ownedItem = GarageManager.Instance.GetGarageItem(curAssetType, product_.Id);
			// A null ownedItem goes straight to the purchase popup. A purchasedCnt of 20 is
			// refused, while 19 is allowed.
			if (ownedItem != null && ownedItem.purchasedCnt >= LIMITED_PURCHASE_COUNT) {
				popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ERROR_LIMITED_ITEM"));
			} else {
				string	uiName = "popupShopPurchase";
				MENUScript.playPrefab(uiName);
			}
			break;
		case RushItemUseType.USE_SUBSCRIPTION:
			shopManager.Instance.productsToBuy = new Dictionary<int, RushProduct>(shopManager.Instance.productDict[curAssetType][product_.Asset]);
			
			RushItemInfo	ownedItem1 = GarageManager.Instance.GetGarageItem(curAssetType, product_.Id);
			// A subscription is refused while any time remains on the owned one.
			if (ownedItem1 != null && ownedItem1.remains_ > 0) {
				popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ERROR_EXIST_ITEM"));
			} else {
				string	uiName = "popupShopPurchase";
				MENUScript.playPrefab(uiName);
			}
			break;
		case RushItemUseType.USE_TREASURE:
			
			shopManager.Instance.productsToBuy = new Dictionary<int, RushProduct>(shopManager.Instance.productDict[curAssetType][product_.Asset]);
			
			RushItemInfo	ownedItem2 = GarageManager.Instance.GetGarageItem(curAssetType, product_.Id);
			if (ownedItem2 != null && ownedItem2.purchasedCnt >= LIMITED_PURCHASE_COUNT) {
				popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ERROR_LIMITED_ITEM"));
			} else {
				string	uiName = "popupShopPurchase";
				MENUScript.playPrefab(uiName);
			}
			break;
		// Use types not listed above do nothing.
		default:
			break;
		}

	}
}
