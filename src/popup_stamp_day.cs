/*
 * Sets up one day cell. Init caches the item image, the stamp sprite and the text, and Start then
 * reads the day number from the object's name and looks up that day's value and type in
 * EventManager. Days already reached by AttendCount show the stamp, and later days dim the item.
 * The type chooses between a currency amount, an RP amount, or a product whose name and image come
 * from shopManager and TextManager.
 */
using UnityEngine;

public class popup_stamp_day : MonoBehaviour {
	AutoSprite sp_item;
	AutoSprite sp_stamp;
	SpriteText st_text;
	
	
	int nDay = -1;
	int nValue = -1; //pid , point, id..
	int nType = -1;	//1:point 2:rp 3:item

	private void Init()
	{
		GameObject temp = (this.transform).gameObject;
		
		//image
		Component[] csArray = temp.GetComponentsInChildren (typeof(AutoSprite), true);
		foreach (AutoSprite autoSprite in csArray) 
		{
			if(autoSprite.name == "itemImg")
			{
                sp_item = (AutoSprite)autoSprite;
			}
			else if (autoSprite.name == "stamp")
			{
                sp_stamp = (AutoSprite)autoSprite;
                (sp_stamp).renderer.enabled = false;
			}
		}

        csArray = temp.GetComponentsInChildren(typeof(SpriteText), true);
        foreach (SpriteText csSpText in csArray)
        {
            if (csSpText.name == "item_text")
            {
                st_text = (SpriteText)csSpText;
                break;
            }
		}
		
	}
	// Use this for initialization
	void Start ()
	{
        Init();
        // The object name must carry the day number from its fourth character on. A tail of "7"
        // gives nDay 7 and array index 6; a non-numeric tail makes Convert.ToInt32 throw.
        nDay = System.Convert.ToInt32(this.name.Substring(3));
        nValue = EventManager.Instance.AttendPids[nDay - 1];
        nType = EventManager.Instance.AttendType[nDay - 1];

		
		// Days up to AttendCount get the stamp; later days keep the item at 30% opacity.
		if ( EventManager.Instance.AttendCount >= nDay)
		{
            (sp_stamp).renderer.enabled = true;
		}
		else
		{
            (sp_item).GetComponent<AutoSprite>().Color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		}
		
		// Types other than 1 to 3 leave the text and image untouched.
		switch (nType)
		{
            case 1: ShowAttendLuzzi();	break;
            case 2: ShowAttendRP();	    break;
            case 3: ShowAttendItem();	break;
            default: break;
		}
	}
	
	void ShowAttendLuzzi()
	{
		st_text.Text = string.Format("{0} {1}", nValue, SysTextManager.Inst.GetText("UI_LUCCI"));
		string fileName = "image/common/lucci_img";
		Texture2D tex = (Texture2D)Resources.Load(fileName, typeof(Texture2D));
        (sp_item).renderer.material.SetTexture("_MainTex", tex);
	}

	void ShowAttendRP()
	{
		st_text.Text = string.Format("{0} RP", nValue);
		string fileName = "image/common/price_img";
		
		Texture2D tex = (Texture2D)Resources.Load(fileName, typeof(Texture2D));
        (sp_item).renderer.material.SetTexture("_MainTex", tex);
	}

	void ShowAttendItem()
	{
		RushProduct product = null;
		try 
		{
			product = shopManager.Instance.productToProductID(nValue);
			
			st_text.Text = TextManager.Instance.getValue((int)product.assetType, product.Id.ToString(), "Name");
			
			string type = null;
			switch (product.assetType) {
				case AssetType.CHARACTER:
				type = "character";
				break;
				
				case AssetType.KART:
				type = "kart";
				break;
				
				case AssetType.ITEM:
				type = "gearitem";
				break;
			}

			string fileName = string.Format("image/{0}/{1}", type, product.Asset);
			
			Texture2D tex2 = (Texture2D)Resources.Load(fileName, typeof(Texture2D));
            // A missing image falls back to the error image, so the sprite does not get a null
            // texture.
            if (tex2 == null)
            {
                tex2 = (Texture2D)Resources.Load("image/gearitem/image_error", typeof(Texture2D));
            }
            (sp_item).renderer.material.SetTexture("_MainTex", tex2);
				
		} 
		catch (System.Exception e)
		{
			// Any exception in the lookup or text fill ends here, including one from dereferencing
			// a null product; the log gives the pid and the asset when a product was found.
			st_text.Text = "Error";
			Texture2D tex = (Texture2D)Resources.Load("image/gearitem/image_error", typeof(Texture2D));
            (sp_item).renderer.material.SetTexture("_MainTex", tex);
			Debug.LogError("Pid : " + nValue + " + Asset : " + (product != null ? product.Asset : null));
		}
	}
}
