/*
 * Fills one shop list row with the product at the parent's `Index`, taken from the shop product
 * table. The current shop menu decides which asset type and image folder are used. `Start` sets
 * the title font, text and colour, the item image, the currency icon and the button callback. It
 * then sets `bIsInitialized` and draws the selection highlight. `RefreshList` highlights the row
 * only when its `Index` matches `MENUScript`'s list index. `touchArea` scrolls the list to this
 * row and refreshes the highlight.
 */
using UnityEngine;


public class list_shop_menu_front : MonoBehaviour {

	// Local Properties
	private bool bIsInitialized = false;

	private Texture2D texture;    
	
	private IUIListObject newItem;    // User interface list objects manager is empty
	private AutoSprite itemSprite;
	private AutoSprite selectSprite;
	private SpriteText titleText;
	private AutoSprite lucciIcon;
	private string language;
	private RushProduct productDisplay;
	private AssetType curAssetType;
	private string typeName = string.Empty;


	void Start () {
		GameObject go = transform.parent.gameObject;
		
		newItem = (IUIListObject)go.GetComponent(typeof(IUIListObject));
		
		Component[] buttonArray = go.GetComponentsInChildren(typeof(UIButton), true);

		Component[] spriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);
		Component[] spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
	
		language = MENUScript.LANGUAGE;

		// A menu other than these three leaves typeName empty and curAssetType at its default
		// value.
		switch ( (UIMenuType)MENUScript.currentMenuPos ) {
			case UIMenuType.UI_SHOP_CHARACTERT_MENU :
				typeName = "character";
				curAssetType = AssetType.CHARACTER;
				break;
			case UIMenuType.UI_SHOP_KART_MENU :
				typeName = "kart";
				curAssetType = AssetType.KART;
				break;
			case UIMenuType.UI_SHOP_ITEM_MENU :
				typeName = "gearitem";
				curAssetType = AssetType.ITEM;
				break;
		}

		// A missing asset type or index is logged, and setup continues with whatever
		// productDisplay holds.
		try {
			productDisplay = shopManager.Instance.productDisplayDict[curAssetType][newItem.Index];
		}
		catch (System.Exception) {
			Debug.LogError("curAssetType" + curAssetType.ToString() + "newItem.Index" + newItem.Index);
		}
		
		for( int i = 0; i < spriteTextArray.Length; i ++ ){
			if( spriteTextArray[i].name == "Title" ){
				titleText = (SpriteText)spriteTextArray[i];
				titleText = fontManager.changeFont( titleText, language, "normal" );
				// Products priced in lucci get a yellow title.
				if (productDisplay.Currency == RushCurrencyType.CURRENCY_LUCCI) {
					titleText.SetColor(Color.yellow);
				}
			}
		}
		
		for( int i = 0; i < spriteArray.Length; i ++ ){
			if( spriteArray[i].name == "itemImg" ){
				itemSprite = (AutoSprite)spriteArray[i];
				// For example, kart asset "abc" loads "image/kart/abc"; if that image is not
				// found, the error image below is used.
				string assetFilePath = string.Format("image/{0}/{1}",typeName, productDisplay.Asset);
				texture = (Texture2D)Resources.Load(assetFilePath, typeof(Texture2D));

				if (texture == null) {
					texture = (Texture2D)Resources.Load("image/gearitem/image_error", typeof(Texture2D));
				}

				itemSprite.renderer.material.SetTexture("_MainTex", texture);
			}else if( spriteArray[i].name == "lucci_icon" ){
				lucciIcon = (AutoSprite)spriteArray[i];

				// Cash products show the money icon; any other currency shows the lucci icon.
				if (productDisplay.Currency == RushCurrencyType.CURRENCY_CASH) {
					lucciIcon.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("image/common/money", typeof(Texture2D)));
				} else {
					lucciIcon.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("image/common/lucci_img", typeof(Texture2D)));
				}
			}
			else if( spriteArray[i].name == "selectImg" ){
				selectSprite = (AutoSprite)spriteArray[i];
			}
		}
		
		for( int i = 0; i < buttonArray.Length; i ++ ){		
			if( buttonArray[i].name == "touchArea" ){
				UIButton btn = (UIButton)buttonArray[i];                
				btn.scriptWithMethodToInvoke = this;                
				break;
			}
		}

		// The name is looked up by the asset type's numeric value and the product Id as a string.
		titleText.Text = TextManager.Instance.getValue((int)curAssetType, productDisplay.Id.ToString(), "Name");

		bIsInitialized = true;

		RefreshList();
	}	
	
	void ShopMenuChanged()
	{	
	}

	void ShopItemPurchased()
	{	
		RefreshSoldout();
	}

	void RefreshSoldout()
	{		
	}

	/**
	 * @Brief : pos에 배치된 위치를 갱신
	 * @return void
	 */
	void RefreshList ()
	{
		// Calls made before Start finishes do nothing, since selectSprite and newItem are not yet
		// set.
		if (bIsInitialized)
		{
			string path = string.Empty;

			// Only the row whose Index equals the list's current index gets the highlight; every
			// other row gets the alpha image.
			if(newItem.Index == MENUScript.getListIndex()){
				path = "image/common/slot_select_bg";
				texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
				selectSprite.renderer.material.SetTexture("_MainTex", texture);
			}else{
				path = "image/common/alpha";
				texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
				selectSprite.renderer.material.SetTexture("_MainTex", texture);
			}

			RefreshSoldout();
		}
	}

	
	/**
	 * @Brief : newItem.Index를 저장하고 갱신
	 * @return void
	 */
	void touchArea ()
	{		
		// Scrolls the list to this row, then redraws this row's highlight.
		MENUScript.list.ScrollToItem((newItem.Index), 1);
		RefreshList ();
	}
}
