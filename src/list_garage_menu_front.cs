/*
 * Fills one garage list row with an owned character, kart or gear item and keeps its time label
 * current. Start binds the row's child sprites, texts and button by object name. GarageMenuChanged
 * then picks the asset category from the current menu position, and RefreshList sets the selection
 * highlight. Start next takes the owned item at this row's position in that category's dictionary
 * and shows its image and name. ShowSubItem writes the use label, which FixedUpdate redraws about
 * once a second.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class list_garage_menu_front : MonoBehaviour {
	private Component[]	spriteArray;
	private Component[]	spriteTextArray;

	private Component[]	btnArray;

	private bool bIsInitialized = false;

	private GameObject go;

	private Texture2D texture;
	private UIButton Btn;
	private IUIListObject newItem;
	private AutoSprite itemSprite, selectSprite;
	private SpriteText titleText, timeText;
	private AutoSprite giftIcon;

	private string		language;

	private string typeName;
	private string path;
	private AssetType curAssetType;

	/// <summary>
	/// Stays null until Start finds the owned entry at this row's position; ShowSubItem writes
	/// nothing while it is null.
	/// </summary>
	private RushItemInfo m_Item = null;

	/// <summary>
	/// Seconds built up since the last label redraw in FixedUpdate.
	/// </summary>
	private float fElapseTime = 0.0f;

	/// <summary>
	/// Remaining subscription seconds from the last ShowSubItem call, clamped so it never goes
	/// below zero.
	/// </summary>
	private int resRemainTime = 0;

	// Use this for initialization
	void Start () {
		language = MENUScript.LANGUAGE;
		go = transform.parent.gameObject;
		newItem = (IUIListObject)go.GetComponent(typeof(IUIListObject));

		spriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);

		//img change
		for(int i=0;i<spriteArray.Length;i++) {
			if(spriteArray[i].name == "itemImg") { itemSprite = (AutoSprite)spriteArray[i]; }
			else if(spriteArray[i].name == "gift_icon") { giftIcon = (AutoSprite)spriteArray[i]; giftIcon.gameObject.SetActiveRecursively(false); }
			else if(spriteArray[i].name == "selectImg") { selectSprite = (AutoSprite)spriteArray[i]; }
		}

		// The loop ends at the first touchArea button, so under_bar buttons that come after it in
		// the array are not reached.
		for(int i=0;i<btnArray.Length;i++) {
			if(btnArray[i].name == "touchArea") { 
				Btn = (UIButton)btnArray[i]; 
				Btn.scriptWithMethodToInvoke = this;	
				break;
			} else if(btnArray[i].name == "under_bar"){
				// Clears the label of the "under_bar" button itself.
				((UIButton)btnArray[i]).Text = string.Empty;
			}
		}

		for(int i=0;i<spriteTextArray.Length;i++) {
			if(spriteTextArray[i].name == "Title") {
				titleText = (SpriteText)spriteTextArray[i];	
				titleText = fontManager.changeFont(titleText, language, "normal");
			} else if(spriteTextArray[i].name == "timeText") {
				timeText = (SpriteText)spriteTextArray[i];	
				timeText = fontManager.changeFont(timeText, language, "shadow");
			}
		}

		// The flag must be set first because GarageMenuChanged and RefreshList do nothing while it
		// is false. The category they set is needed by the lookup below.
		bIsInitialized = true;
		GarageMenuChanged();

		Dictionary<int, RushItemInfo> items = GarageManager.Instance.myItems[curAssetType];
		int idx = 0;
		// Dictionary keys are walked and counted until the count equals the row index; the entry
		// at that enumeration position belongs to this row.
		foreach(int key in items.Keys)
		{
			if(idx == newItem.Index)
			{
				m_Item = GarageManager.Instance.myItems[curAssetType][key];
				
				path = string.Format("image/{0}/{1}", typeName, m_Item.asset_);
				texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
				// A missing item image falls back to the shared error image.
				if(texture == null) {
					texture = (Texture2D)Resources.Load("image/gearitem/image_error", typeof(Texture2D));
				}
				itemSprite.renderer.material.SetTexture("_MainTex", texture);

				titleText.Text = TextManager.Instance.getValue((int)curAssetType, m_Item.assetId_.ToString(), "Name");
				break;
			}
			++idx;
		}

	
		ShowSubItem(m_Item.useType_, m_Item.purchasedId_);
	}

	void ShowSubItem(RushItemUseType type, int purchasedId)
	{
		if(m_Item != null)
		{
			switch(type)
			{
				case RushItemUseType.USE_PERMANENT:
					timeText.Text = MenuTextManager.Inst.GetText("MAIN_FOREVER_USE_ITEM_LIST");
					break;
				case RushItemUseType.USE_CONSUMABLE:
					timeText.Text = string.Format("{0}{1}", m_Item.remains_, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"));
					break;
				case RushItemUseType.USE_SUBSCRIPTION:
					if(purchasedId == 0)
					{
						timeText.Text = MenuTextManager.Inst.GetText("MAIN_STORE_LTE");
					}
					else
					{
						// Remaining time is remains_ seconds minus the seconds elapsed since
						// purchase. For example, remains_ of 7200 bought 1800 seconds ago leaves
						// 5400, shown as 01:30:00.
						TimeSpan ts = DateTime.Now - m_Item.purchasedTime_;
						resRemainTime = m_Item.remains_ - Convert.ToInt32(ts.TotalSeconds);
						
						if(0>resRemainTime)
						{
							resRemainTime = 0;
						}
						
						TimeSpan resTS = TimeSpan.FromSeconds(Convert.ToDouble(resRemainTime));
						
						// One day or more shows the day count plus one. For example, 90000 seconds
						// is 1 day and 1 hour, which gives D-2.
						if(0<resTS.Days)
						{
							timeText.Text = string.Format("D-{0}{1}", resTS.Days+1, MenuTextManager.Inst.GetText("MAIN_DAY_TEXT"));
						}
						else 
						{
							timeText.Text = string.Format("{0:00}:{1:00}:{2:00}", resTS.Hours, resTS.Minutes, resTS.Seconds);
						}
						
						// With 23 hours or less left, this messages the explain panel on every
						// call, which FixedUpdate makes about once a second.
						if(resTS.TotalHours <= 23)
						{
							GameObject.Find("comp_explain_garage(Clone)/_script").SendMessage("RefreshList");
						}
					}
					break;
				case RushItemUseType.USE_TREASURE:
					timeText.Text = string.Format("{0}{1}", m_Item.remains_, MenuTextManager.Inst.GetText("MAIN_NUMBER_TEXT"));
					break;
			}
		}
	}

	void FixedUpdate()
	{
		// The timer is tested before deltaTime is added, so a redraw happens on the step after a
		// full second has built up.
		if(fElapseTime >= 1.0f)
		{
			ShowSubItem(m_Item.useType_, m_Item.purchasedId_);
			fElapseTime = 0.0f;
		}

		fElapseTime += Time.deltaTime;
	}

	void GarageMenuChanged() {
		if(bIsInitialized) {
			// Menu positions 8, 9 and 10 map to character, kart and gear item; any other value
			// keeps the previous category.
			switch(MENUScript.currentMenuPos) {
				case 8:
					typeName = "character";
					curAssetType = AssetType.CHARACTER;
					break;
				case 9:
					typeName = "kart";
					curAssetType = AssetType.KART;
					break;
				case 10:
					typeName = "gearitem";
					curAssetType = AssetType.ITEM;
					break;
			}
			RefreshList();
		}
	}

	void RefreshList() {
		if(bIsInitialized == true) {
			// The row whose index equals the list's current index gets the selection background;
			// every other row gets the alpha texture.
			if(newItem.Index == MENUScript.getListIndex()) {
				texture = (Texture2D)Resources.Load("image/common/slot_select_bg", typeof(Texture2D));
				selectSprite.renderer.material.SetTexture("_MainTex", texture);
			}
			else {
				texture = (Texture2D)Resources.Load("image/common/alpha", typeof(Texture2D));
				selectSprite.renderer.material.SetTexture("_MainTex", texture);
			}

			// Each highlight refresh also tells the garage explain panel to refresh.
			GameObject.Find("comp_explain_garage(Clone)/_script").SendMessage("RefreshList");
		}
	}

	void touchArea()
	{
		// Scrolls the list to this row before redrawing the highlight.
		MENUScript.list.ScrollToItem(newItem.Index, 1f);
		RefreshList();
	}
}
