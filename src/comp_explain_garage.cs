/*
 * Drives the garage detail panel that describes the owned character, kart or item selected in the
 * menu list, along with the button that equips, wears or opens it. Start finds the named sprites,
 * texts and buttons under the parent object, swaps their fonts for the current language and sets
 * the gauge and currency images. It then marks the panel initialized and calls GarageMenuChanged.
 * GarageMenuChanged picks the asset type from MENUScript.currentMenuPos and shows or hides the sub
 * buttons, then RefreshList fills the texts for the entry whose list position, mapped through
 * indexToKey, is a key in GarageManager's owned-items dictionary. The explain_garage_btn handler
 * checks that entry again, acts on it and refreshes the panel, sharing the selected entry with
 * RefreshList through item_.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;

/// <summary>  
/// 컴포넌트 겟 사용을 위해서 comp_ 로 시작
/// </summary>  
public class comp_explain_garage : MonoBehaviour
{
		/// <summary>
		/// Parent of this component's object; every lookup in Start searches its children, inactive
		/// ones included.
		/// </summary>
		GameObject go;
		/// <summary>
		/// Every AutoSprite found under the parent; the SpriteText and UIButton arrays below are
		/// gathered the same way and used only during Start to pick out named children.
		/// </summary>
		Component[] spriteArray;
		Component[] spriteTextArray;
		Component[] btnArray;
		SpriteText itemTitle;
		SpriteText time1, explain;
		SpriteText btn_text;
		/// <summary>
		/// Kart stat labels in the order speed, acceleration, handling and gauge; gaugeSprite uses
		/// the same index order for the matching bar images.
		/// </summary>
		SpriteText[] kartGaugeExplain = new SpriteText [4];
		AutoSprite[] gaugeSprite = new AutoSprite [4];
		AutoSprite rpValue_img;
		AutoSprite lucciValue_img;
		AutoSprite rpValue_after_img;
		AutoSprite lucciValue_after_img;
		SpriteText lucciValue_text;
		SpriteText rpValue_text;
		SpriteText lucciValue_after_text;
		SpriteText rpValue_after_text;
		SpriteText after_text;
		SpriteText chaAdd_text;
		/// <summary>
		/// Scratch holder reused for each texture loaded through Resources.Load before it is
		/// assigned to a material.
		/// </summary>
		Texture2D texture;
		string language;

		/// <summary>
		/// Slot 0 is the use button that calls back into this script, slot 1 is the child named
		/// sub_bg2 and slot 2 is the child named sub_bg3; GarageMenuChanged shows at most one of
		/// slots 1 and 2.
		/// </summary>
		UIButton[] buttons = new UIButton[3];

		/// <summary>
		/// Stays false until Start has resolved every reference, so GarageMenuChanged and
		/// RefreshList do nothing if they are called earlier.
		/// </summary>
		bool bIsInitialized = false;

		/// <summary>
		/// Selects which dictionary in GarageManager.Instance.myItems is listed and read; it
		/// changes only when GarageMenuChanged sees menu position 8, 9 or 10.
		/// </summary>
		AssetType curAssetType = AssetType.CHARACTER;

		// 1123 나한테 가방에서 뜯어낸 아이템.
		RushItemInfo item_;

		/// <summary>
		/// UnloadUnusedAssets lets Unity release the gauge and currency textures loaded here once
		/// nothing else references them.
		/// </summary>
		void OnDestroy ()
		{
				Resources.UnloadUnusedAssets ();
		}

		void Start ()
		{
				// The language is read once here, so fonts chosen below follow the language in
				// effect when the panel starts.
				language = MENUScript.LANGUAGE;
				go = (GameObject)transform.parent.gameObject;
				// Passing true includes inactive children, so parts that are hidden at start are
				// still found.
				spriteArray = (Component[])go.GetComponentsInChildren (typeof(AutoSprite), true);
				spriteTextArray = (Component[])go.GetComponentsInChildren (typeof(SpriteText), true);
				btnArray = (Component[])go.GetComponentsInChildren (typeof(UIButton), true);

				// 버튼 셋팅
				for (int i = 0; i < btnArray.Length; i++) {
						// Matching is by object name; if two children share a name, the later one
						// in the array wins.
						if (btnArray [i].name == "explain_garage_btn") {
								buttons [0] = (UIButton)btnArray [i];
								// Points the use button's callback target at this component so its
								// press reaches a method on this script.
								buttons [0].scriptWithMethodToInvoke = this;
						} else if (btnArray [i].name == "sub_bg2") {//캐릭터
								buttons [1] = (UIButton)btnArray [i];
						} else if (btnArray [i].name == "sub_bg3") {//아이템
								buttons [2] = (UIButton)btnArray [i];
						}				
				}

				for (int i = 0; i < spriteTextArray.Length; i++) {
						if (spriteTextArray [i].name == "itemTitle") {
								itemTitle = (SpriteText)spriteTextArray [i];
								// changeFont returns the text object to keep using, so each field
								// is reassigned from its result rather than kept from the cast.
								itemTitle = fontManager.changeFont (itemTitle, language, "shadow");
						} else if (spriteTextArray [i].name == "time1") {
								time1 = (SpriteText)spriteTextArray [i];
								time1 = fontManager.changeFont (time1, language, "normal");
						} else if (spriteTextArray [i].name == "explain") {
								explain = (SpriteText)spriteTextArray [i];
								explain = fontManager.changeFont (explain, language, "normal");
						} else if (spriteTextArray [i].name == "explain_garage_btn_text") {
								btn_text = (SpriteText)spriteTextArray [i];
								btn_text = fontManager.changeFont (btn_text, language, "shadow");
								// The button starts with the use label; ClearData restores it
								// before each refresh and the item branch of RefreshList may
								// replace it.
								btn_text.Text = MenuTextManager.Inst.GetText ("MAIN_GARAGE_USE");
						} else if (spriteTextArray [i].name == "kartGaugeExplain1") {
								kartGaugeExplain [0] = (SpriteText)spriteTextArray [i];
								kartGaugeExplain [0] = fontManager.changeFont (kartGaugeExplain [0], language, "normal");
						} else if (spriteTextArray [i].name == "kartGaugeExplain2") {
								kartGaugeExplain [1] = (SpriteText)spriteTextArray [i];
								kartGaugeExplain [1] = fontManager.changeFont (kartGaugeExplain [1], language, "normal");
						} else if (spriteTextArray [i].name == "kartGaugeExplain3") {
								kartGaugeExplain [2] = (SpriteText)spriteTextArray [i];
								kartGaugeExplain [2] = fontManager.changeFont (kartGaugeExplain [2], language, "normal");
						} else if (spriteTextArray [i].name == "kartGaugeExplain4") {
								kartGaugeExplain [3] = (SpriteText)spriteTextArray [i];
								kartGaugeExplain [3] = fontManager.changeFont (kartGaugeExplain [3], language, "normal");
						} else if (spriteTextArray [i].name == "lucciValue_text") {
								lucciValue_text = (SpriteText)spriteTextArray [i];
								lucciValue_text = fontManager.changeFont (lucciValue_text, language, "normal");
						} else if (spriteTextArray [i].name == "rpValue_text") {
								rpValue_text = (SpriteText)spriteTextArray [i];
								rpValue_text = fontManager.changeFont (rpValue_text, language, "normal");
						} else if (spriteTextArray [i].name == "lucciValue_after_text") {
								lucciValue_after_text = (SpriteText)spriteTextArray [i];
								lucciValue_after_text = fontManager.changeFont (lucciValue_after_text, language, "normal");
						} else if (spriteTextArray [i].name == "rpValue_after_text") {
								rpValue_after_text = (SpriteText)spriteTextArray [i];
								rpValue_after_text = fontManager.changeFont (rpValue_after_text, language, "normal");
						} else if (spriteTextArray [i].name == "after_text") {
								after_text = (SpriteText)spriteTextArray [i];
								after_text = fontManager.changeFont (after_text, language, "normal");
						} else if (spriteTextArray [i].name == "ChaAdd") {
								chaAdd_text = (SpriteText)spriteTextArray [i];
								chaAdd_text = fontManager.changeFont (chaAdd_text, language, "normal");
						}
				}

				for (int i = 0; i < spriteArray.Length; i++) {
						// Each kart gauge starts on the gauge0 image; a kart refresh later swaps
						// in the image for the kart's stat value.
						if (spriteArray [i].name == "_gauge1") {
								gaugeSprite [0] = (AutoSprite)spriteArray [i];
								texture = Resources.Load ("image/common/gauge0", typeof(Texture2D)) as Texture2D;
								gaugeSprite [0].renderer.material.SetTexture ("_MainTex", texture);
						} else if (spriteArray [i].name == "_gauge2") {
								gaugeSprite [1] = (AutoSprite)spriteArray [i];
								texture = Resources.Load ("image/common/gauge0", typeof(Texture2D)) as Texture2D;
								gaugeSprite [1].renderer.material.SetTexture ("_MainTex", texture);
						} else if (spriteArray [i].name == "_gauge3") {
								gaugeSprite [2] = (AutoSprite)spriteArray [i];
								texture = Resources.Load ("image/common/gauge0", typeof(Texture2D)) as Texture2D;
								gaugeSprite [2].renderer.material.SetTexture ("_MainTex", texture);
						} else if (spriteArray [i].name == "_gauge4") {
								gaugeSprite [3] = (AutoSprite)spriteArray [i];
								texture = Resources.Load ("image/common/gauge0", typeof(Texture2D)) as Texture2D;
								gaugeSprite [3].renderer.material.SetTexture ("_MainTex", texture);
						} else if (spriteArray [i].name == "rpValue_img") {
								rpValue_img = (AutoSprite)spriteArray [i];
								// The rp icons use the price_img texture and the lucci icons use
								// lucci_img; the before and after rows each get their own pair.
								texture = Resources.Load ("image/common/price_img", typeof(Texture2D)) as Texture2D;		
								rpValue_img.renderer.material.SetTexture ("_MainTex", texture);
						} else if (spriteArray [i].name == "lucciValue_img") {
								lucciValue_img = (AutoSprite)spriteArray [i];
								texture = Resources.Load ("image/common/lucci_img", typeof(Texture2D)) as Texture2D;		
								lucciValue_img.renderer.material.SetTexture ("_MainTex", texture);
						} else if (spriteArray [i].name == "rpValue_after_img") {
								rpValue_after_img = (AutoSprite)spriteArray [i];
								texture = Resources.Load ("image/common/price_img", typeof(Texture2D)) as Texture2D;		
								rpValue_after_img.renderer.material.SetTexture ("_MainTex", texture);
						} else if (spriteArray [i].name == "lucciValue_after_img") {
								lucciValue_after_img = (AutoSprite)spriteArray [i];
								texture = Resources.Load ("image/common/lucci_img", typeof(Texture2D)) as Texture2D;		
								lucciValue_after_img.renderer.material.SetTexture ("_MainTex", texture);
						}
				}

				// These four labels are used without a null check, so the four kartGaugeExplain
				// children must exist under the parent.
				kartGaugeExplain [0].Text = MenuTextManager.Inst.GetText ("MAIN_KART_OPTION_SPEED");
				kartGaugeExplain [1].Text = MenuTextManager.Inst.GetText ("MAIN_KART_OPTION_ACCEL");
				kartGaugeExplain [2].Text = MenuTextManager.Inst.GetText ("MAIN_KART_OPTION_HANDLING");
				kartGaugeExplain [3].Text = MenuTextManager.Inst.GetText ("MAIN_KART_OPTION_GAUGE");
				// The flag is set before the first GarageMenuChanged call because that method and
				// RefreshList return at once while it is false.
				bIsInitialized = true;

				GarageMenuChanged ();
		}

//게라지 메뉴 가져옴!
		public void GarageMenuChanged ()
		{
				// Menu positions other than 8, 9 and 10 leave the asset type and buttons
				// unchanged, but the list is still refreshed below.
				if (bIsInitialized) {
						switch (MENUScript.currentMenuPos) {
						case 8://캐릭터 메뉴
								{
										curAssetType = AssetType.CHARACTER;
										// For position 8 the sub_bg2 button is hidden, and sub_bg3
										// is shown only when at least one character is owned.
										buttons [1].gameObject.SetActiveRecursively (false);
										if (GarageManager.Instance.myItems [curAssetType].Count > 0) {
												buttons [2].gameObject.SetActiveRecursively (true);
										} else {
												buttons [2].gameObject.SetActiveRecursively (false);
										}
								}
								break;
						case 9://카트 메뉴
								{
										curAssetType = AssetType.KART;
										// Position 9 reverses the pair: sub_bg3 is hidden and
										// sub_bg2 appears only if any kart is owned.
										buttons [2].gameObject.SetActiveRecursively (false);
										if (GarageManager.Instance.myItems [curAssetType].Count > 0) {
												buttons [1].gameObject.SetActiveRecursively (true);
										} else {
												buttons [1].gameObject.SetActiveRecursively (false);
										}
								}
								break;
						case 10://아이템 메뉴
								{
										// Position 10 behaves like position 8 but tests the
										// owned-items dictionary for items.
										curAssetType = AssetType.ITEM;
										buttons [1].gameObject.SetActiveRecursively (false);
										if (GarageManager.Instance.myItems [curAssetType].Count > 0) {
												buttons [2].gameObject.SetActiveRecursively (true);
										} else {
												buttons [2].gameObject.SetActiveRecursively (false);
										}
								}
								break;
						}
						// Refreshing after the type changes keeps the texts in step with the
						// dictionary that curAssetType now selects.
						RefreshList ();
				}
		}

		public void RefreshList ()
		{
				if (bIsInitialized) {
						// Clearing first means an out-of-range selection leaves a blank panel
						// instead of the previous entry's text.
						ClearData ();
						// getListIndex yields a position in the list, not a dictionary key, so it
						// is mapped through indexToKey.
						int garageIndex = MENUScript.getListIndex ();
						int key = indexToKey (garageIndex);
	
						if (key >= 0) {
								// item_ keeps the entry shown here; explain_garage_btn reloads it
								// from the current menu position before acting.
								item_ = GarageManager.Instance.myItems [curAssetType] [key];
								RushProduct productInfo = shopManager.Instance.FindProduct (item_.assetType_, item_.assetId_, item_.useType_);

								// Name and description come from TextManager, looked up by the
								// asset type as an int, the asset id and the field name.
								itemTitle.Text = TextManager.Instance.getValue ((int)curAssetType, item_.assetId_, "Name");
								explain.Text = TextManager.Instance.getValue ((int)curAssetType, item_.assetId_, "Explain");
								switch (item_.useType_) {
								case RushItemUseType.USE_PERMANENT:
										time1.Text = MenuTextManager.Inst.GetText ("MAIN_FOREVER_USE_ITEM");
										break;
								case RushItemUseType.USE_CONSUMABLE:
										// Consumables show a count, e.g. remains_ 3 gives 3
										// followed by the count word and the remaining word.
										time1.Text = item_.remains_ + MenuTextManager.Inst.GetText ("MAIN_NUMBER_TEXT") + " " + MenuTextManager.Inst.GetText ("MAIN_REMAIN_ITEM");
										break;

								case RushItemUseType.USE_SUBSCRIPTION:
										// remains_ is treated as seconds and rounded up to whole
										// days; in integer arithmetic 86400 gives (86399/86400)+1
										// = 1 day and 86401 gives 1+1 = 2 days.
										time1.Text = ((item_.remains_ - 1) / 60 / 60 / 24 + 1) + MenuTextManager.Inst.GetText ("MAIN_DAY_TEXT") + " " + MenuTextManager.Inst.GetText ("MAIN_REMAIN_ITEM");
										break;

								case RushItemUseType.USE_TREASURE:
										time1.Text = item_.remains_ + MenuTextManager.Inst.GetText ("MAIN_NUMBER_TEXT") + " " + MenuTextManager.Inst.GetText ("MAIN_REMAIN_ITEM");
										break;
								}

								switch (curAssetType) {
								case AssetType.CHARACTER:
										float rp;
										float lucci;
										// Parsing with the invariant culture reads a dot decimal
										// the same on every device locale; a value of 0.5 becomes
										// 50 and prints as "+ 50%".
										rp = (float.Parse (CharacterAssetDefinitionManager.Instance.GetXmlDataById ("Rp", item_.assetId_), System.Globalization.CultureInfo.InvariantCulture)) * 100;
										lucci = (float.Parse (CharacterAssetDefinitionManager.Instance.GetXmlDataById ("Lucci", item_.assetId_), System.Globalization.CultureInfo.InvariantCulture)) * 100;

										// rp shows the no-option text for zero or any negative
										// value, while lucci below shows it only for exactly zero.
										if (rp <= 0) {
												rpValue_text.Text = MenuTextManager.Inst.GetText ("MAIN_NO_OPTION");
										} else {
												rpValue_text.Text = "+ " + rp + "%";
										}

										if (lucci == 0) {
												lucciValue_text.Text = MenuTextManager.Inst.GetText ("MAIN_NO_OPTION");
										} else {
												lucciValue_text.Text = "+ " + lucci + "%";
										}

										// The third argument picks the total: 0 for rp and 1 for
										// lucci, matching the two after-text rows.
										rpValue_after_text.Text = "+ " + (MENUScript.GetTotalItemPercent ((int)curAssetType, item_.assetId_, 0));
										lucciValue_after_text.Text = "+ " + (MENUScript.GetTotalItemPercent ((int)curAssetType, item_.assetId_, 1));

										if (CharacterAssetDefinitionManager.Instance.GetXmlDataById ("ChaAdd", item_.assetId_) != "0") {
												string tmpStr = string.Format (SysTextManager.Inst.GetText ("CHAADD_INFO"), CharacterAssetDefinitionManager.Instance.GetXmlDataById ("ChaAdd", item_.assetId_));
												chaAdd_text.Text = string.Empty;
										} else {
												chaAdd_text.Text = string.Empty;
										}

										// Labels the after rows as the combined total across what
										// GetTotalItemPercent adds up.
										after_text.Text = MenuTextManager.Inst.GetText ("MAIN_STORE_TOTAL_OPTION");
										break;

								case AssetType.KART:
										// Stat values are parsed as integers and used directly in
										// the texture path, e.g. MaxSpeed 3 loads
										// image/common/gauge3 for the speed bar.
										int speed = int.Parse (KartAssetDefinitionManager.Instance.GetXmlDataById ("MaxSpeed", item_.assetId_));
										int accel = int.Parse (KartAssetDefinitionManager.Instance.GetXmlDataById ("Acceleration", item_.assetId_));
										int corner = int.Parse (KartAssetDefinitionManager.Instance.GetXmlDataById ("Corner", item_.assetId_));
										int gauge = int.Parse (KartAssetDefinitionManager.Instance.GetXmlDataById ("MaxGauge", item_.assetId_));

										string tmp = string.Format ("image/common/gauge{0}", speed);
										texture = (Texture2D)Resources.Load (tmp, typeof(Texture2D));
										gaugeSprite [0].renderer.material.SetTexture ("_MainTex", texture);

										tmp = string.Format ("image/common/gauge{0}", accel);
										texture = (Texture2D)Resources.Load (tmp, typeof(Texture2D));
										gaugeSprite [1].renderer.material.SetTexture ("_MainTex", texture);

										tmp = string.Format ("image/common/gauge{0}", corner);
										texture = (Texture2D)Resources.Load (tmp, typeof(Texture2D));
										gaugeSprite [2].renderer.material.SetTexture ("_MainTex", texture);
			 
										tmp = string.Format ("image/common/gauge{0}", gauge);
										texture = (Texture2D)Resources.Load (tmp, typeof(Texture2D));
										gaugeSprite [3].renderer.material.SetTexture ("_MainTex", texture);
			  
										if (KartAssetDefinitionManager.Instance.GetXmlDataById ("ChaAdd", item_.assetId_) != "0") {
												string tmpStr = string.Format (SysTextManager.Inst.GetText ("CHAADD_INFO"), KartAssetDefinitionManager.Instance.GetXmlDataById ("ChaAdd", item_.assetId_));
												chaAdd_text.Text = string.Empty;
										} else {
												chaAdd_text.Text = string.Empty;
										}

										break;

								case AssetType.ITEM:
										float Itemrp;
										float Itemlucci;
										// Items read the same Rp and Lucci fields as characters,
										// but from ItemAssetDefinitionManager.
										Itemrp = (float.Parse (ItemAssetDefinitionManager.Instance.GetXmlDataById ("Rp", item_.assetId_), System.Globalization.CultureInfo.InvariantCulture)) * 100;
										Itemlucci = (float.Parse (ItemAssetDefinitionManager.Instance.GetXmlDataById ("Lucci", item_.assetId_), System.Globalization.CultureInfo.InvariantCulture)) * 100;

										if (Itemrp <= 0) {
												rpValue_text.Text = MenuTextManager.Inst.GetText ("MAIN_NO_OPTION");
										} else
												rpValue_text.Text = "+ " + Itemrp + "%";
			    
										if (Itemlucci == 0) {
												lucciValue_text.Text = MenuTextManager.Inst.GetText ("MAIN_NO_OPTION");
										} else
												lucciValue_text.Text = "+ " + Itemlucci + "%";

										// Item totals use the same GetTotalItemPercent call as
										// characters, with the item asset type passed in.
										rpValue_after_text.Text = "+ " + (MENUScript.GetTotalItemPercent ((int)curAssetType, item_.assetId_, 0));
										lucciValue_after_text.Text = "+ " + (MENUScript.GetTotalItemPercent ((int)curAssetType, item_.assetId_, 1));
										after_text.Text = MenuTextManager.Inst.GetText ("MAIN_STORE_TOTAL_OPTION");
										chaAdd_text.Text = string.Empty;

										// An item held in any of the four worn slots gets the
										// release label, otherwise the open label;
										// explain_garage_btn applies the same test to pick wearing
										// or removing it.
										if (KartOptions.Instance.ItemHand == item_.assetId_ || KartOptions.Instance.ItemHead == item_.assetId_ || KartOptions.Instance.ItemFace == item_.assetId_ || KartOptions.Instance.ItemKart == item_.assetId_) {
												btn_text.Text = MenuTextManager.Inst.GetText ("MAIN_GARAGE_RELEASE");
										} else
												btn_text.Text = MenuTextManager.Inst.GetText ("MAIN_GARAGE_OPEN");
										break;

								}

						}
				}      
		}

		/// <summary>
		/// Only text fields are reset here; gauge textures keep their last kart images until the
		/// next kart refresh sets them again.
		/// </summary>
		private void ClearData ()
		{
				itemTitle.Text = string.Empty;
				time1.Text = string.Empty;
				explain.Text = string.Empty;
				lucciValue_text.Text = string.Empty;
				rpValue_text.Text = string.Empty;
				lucciValue_after_text.Text = string.Empty;
				rpValue_after_text.Text = string.Empty;
				after_text.Text = string.Empty;
				// The button label goes back to the use text because only the item branch of
				// RefreshList sets it.
				btn_text.Text = MenuTextManager.Inst.GetText ("MAIN_GARAGE_USE");
		}


		/// <summary>
		/// Walks the dictionary's keys in enumeration order and returns the one at the given
		/// position; keys enumerated as 5, 12, 30 with index 1 give 12, while index 3 or a negative
		/// index gives -1.
		/// </summary>
		private int indexToKey (int index)
		{
				// The dictionary is chosen by curAssetType, so callers must have set the type for
				// the list being shown.
				Dictionary < int, RushItemInfo > items = GarageManager.Instance.myItems [curAssetType];
				int i = 0;
				foreach (int key in items.Keys) {
						if (i == index) {
								return key;
						}
						i++;
				}
				return -1;
		}

		//버튼
		void explain_garage_btn ()
		{
				// The selection is read again here instead of reusing item_ so the press acts on
				// the row selected at that moment.
				int garageIndex = MENUScript.getListIndex ();
				int key = indexToKey (garageIndex);
				//추가 1123
				//아이템일때는 장착할때 따로 하므로 여기서 소모아이템 삭제 하지 않고 장착할때 삭제
				if (key >= 0) {
						switch (MENUScript.currentMenuPos) {
						// The first switch only validates: an expired entry shows the timeout box
						// and returns before anything is equipped.
						case 8://캐릭터 메뉴
								{
										item_ = GarageManager.Instance.myItems [AssetType.CHARACTER] [key];
										if (item_.useType_ == RushItemUseType.USE_SUBSCRIPTION) {
												//기간제 상품일때 현재시간에서 구매시 남은 시간, (0x00, 0x00)인지 확인
												int elspInt = DateTime.Now.Millisecond - item_.purchasedTime_.Millisecond; //millisecond단위일듯.
												RushProduct productInfo = shopManager.Instance.productToProductID (item_.productId_);
												// The expiry test is skipped for products whose
												// currency is CURRENCY_MONTH_EVENT; other products
												// are blocked when remains_ is at or below elspInt.
												if (productInfo.Currency != RushCurrencyType.CURRENCY_MONTH_EVENT && item_.remains_ <= elspInt) {
														popupManager.Instance.ShowMessageBox (MsgBoxType.MBT_OK, SysTextManager.Inst.GetText ("MAIN_GARAGE_ITEM_TIMEOUT"));
														return;
												}
										}
								}
								break;
						case 9://카트 메뉴
								{
										// Karts run the same expiry test as characters, reading
										// from the kart dictionary.
										item_ = GarageManager.Instance.myItems [AssetType.KART] [key];
										if (item_.useType_ == RushItemUseType.USE_SUBSCRIPTION) {
												//기간제 상품일때 현재시간에서 구매시 남은 시간, (0x00, 0x00)인지 확인
												int elspInt = DateTime.Now.Millisecond - item_.purchasedTime_.Millisecond; //millisecond단위일듯.
												RushProduct productInfo = shopManager.Instance.productToProductID (item_.productId_);
							
												UnityEngine.Debug.LogError ("asset id : " + productInfo.Asset + ", currency : " + productInfo.Currency);
							
												if (productInfo.Currency != RushCurrencyType.CURRENCY_MONTH_EVENT && item_.remains_ <= elspInt) {
														popupManager.Instance.ShowMessageBox (MsgBoxType.MBT_OK, SysTextManager.Inst.GetText ("MAIN_GARAGE_ITEM_TIMEOUT"));
														return;
												}
										}
								}
								break;
						case 10:
								//아이템 메뉴
								{
										item_ = GarageManager.Instance.myItems [AssetType.ITEM] [key];
										// Consumables and treasures are blocked once remains_
										// reaches zero; subscription items use the same time test
										// as characters and karts.
										if (item_.useType_ == RushItemUseType.USE_CONSUMABLE) {
												//소모품
												if (item_.remains_ <= 0) {
														popupManager.Instance.ShowMessageBox (MsgBoxType.MBT_OK, SysTextManager.Inst.GetText ("MAIN_GARAGE_ITEM_TIMEOUT"));
														return;
												}
										} else if (item_.useType_ == RushItemUseType.USE_SUBSCRIPTION) {
												//기간제 상품일때 현재시간에서 구매시 남은 시간, (0x00, 0x00)인지 확인
												int elspInt = DateTime.Now.Millisecond - item_.purchasedTime_.Millisecond; //millisecond단위일듯.
												RushProduct productInfo = shopManager.Instance.productToProductID (item_.productId_);
												if (productInfo.Currency != RushCurrencyType.CURRENCY_MONTH_EVENT && item_.remains_ <= elspInt) {
														popupManager.Instance.ShowMessageBox (MsgBoxType.MBT_OK, SysTextManager.Inst.GetText ("MAIN_GARAGE_ITEM_TIMEOUT"));
														return;
												}
										} else if (item_.useType_ == RushItemUseType.USE_TREASURE) {
												//ballon, happyballon일때 처리
												if (item_.remains_ <= 0) {
														popupManager.Instance.ShowMessageBox (MsgBoxType.MBT_OK, SysTextManager.Inst.GetText ("MAIN_GARAGE_ITEM_TIMEOUT"));
														return;
												}
												// The asset_ string picks between the happyballon
												// and ballon prefabs.
												if (item_.asset_ == "happyballon") {
														// Unity names an instantiated copy with a "(Clone)"
														// suffix, so this lookup stops a second balloon from
														// being spawned while one exists.
														if (GameObject.Find ("happyballon(Clone)") == null) {
																string tmpStr = string.Format ("Prefabs/happyballon");
																GameObject go = (GameObject)Resources.Load (tmpStr);
																UnityEngine.Object.Instantiate (go);

																// Before sending, the open flag and TreasureId mark
																// which product the requested receipt belongs to.
																iOSUtil.isOpenTreasure = true;
																KartOptions.Instance.TreasureId = item_.productId_;
																// The message is taken from the factory, given the
																// IAP_GET_ONCE_RECEIPT id and sent to the
																// RUSHCLIENTSCRIPT class through the
																// EX_COMMUNICATION handler.
																MonoBehaviourMessage2Param<int,int> goMessage = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
																goMessage.Initialize(0, (int)MessageHandler.IAP_GET_ONCE_RECEIPT);
																MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourExClassType.RUSHCLIENTSCRIPT, (int)MessageHandler.EX_COMMUNICATION, goMessage);
														}
												} else {
														if (GameObject.Find ("ballon(Clone)") == null) {				
																string tmpStr = string.Format ("Prefabs/ballon");
																GameObject go = (GameObject)Resources.Load (tmpStr);
																UnityEngine.Object.Instantiate (go);

																iOSUtil.isOpenTreasure = true;
																KartOptions.Instance.TreasureId = item_.productId_;
																MonoBehaviourMessage2Param<int,int> goMessage = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
																goMessage.Initialize(0, (int)MessageHandler.IAP_GET_ONCE_RECEIPT);
																MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourExClassType.RUSHCLIENTSCRIPT, (int)MessageHandler.EX_COMMUNICATION, goMessage);
														}
												}
										}

								}
								break;
						}
				}

				// A negative key means no entry is selected, so nothing is equipped or worn.
				if (key < 0)
						return;
				// The second switch applies the selection, and runs only when the first switch did
				// not return.
				switch (MENUScript.currentMenuPos) {
				case 8://캐릭터 메뉴
						{
								// A character is switched to only while GarageManager reports a
								// remaining count above zero; the first argument 0 selects the
								// character slot.
								if (GarageManager.Instance.HasGarageItemRemain (AssetType.CHARACTER, item_.assetId_) > 0) {
										MENUScript.ChangeKartCharacter (0, item_.assetId_);
								}
						}
						break;
				case 9://카트 메뉴
						{
								if (GarageManager.Instance.HasGarageItemRemain (AssetType.KART, item_.assetId_) > 0) {
										// Karts use the same remaining check, with 1 as the first
										// argument to ChangeKartCharacter.
										MENUScript.ChangeKartCharacter (1, item_.assetId_);
								}
						}
						break;
				case 10://아이템 메뉴
						{
								// Items toggle: one already in a worn slot is removed with false,
								// otherwise it is worn with true and the options are saved to the
								// registry.
								if (KartOptions.Instance.ItemHand == item_.assetId_ || KartOptions.Instance.ItemHead == item_.assetId_ || KartOptions.Instance.ItemFace == item_.assetId_ || KartOptions.Instance.ItemKart == item_.assetId_) {
										MENUScript.WearItem (3, item_.assetId_, false);
								} else {
										MENUScript.WearItem (3, item_.assetId_, true);
										KartOptions.Instance.SaveRegistry ();
								}
						}
						break;
				}
				UnityEngine.Debug.Log ("Character : " + KartOptions.Instance.Character + " Kart : " + KartOptions.Instance.Kart + " item : " + KartOptions.Instance.ItemHand + " " + KartOptions.Instance.ItemHead + " " + KartOptions.Instance.ItemFace + " " + KartOptions.Instance.ItemKart + " ");

				// Refreshing afterwards updates the button label between release and open to match
				// the new worn state.
				RefreshList ();
		}
}
