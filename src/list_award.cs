/*
 * Fills one award row. The parent's IUIListObject index selects an entry in
 * KartOptions.Instance.awardInfos, whose start and end make the title and whose type decides the
 * amount text and the image. Type 1 treats count as a product id resolved through shopManager, so
 * the text follows the product's use type and the image its asset type. Other types show count as
 * a plain number, and types 2 and 3 use fixed money images.
 */
using UnityEngine;
using System;

public class list_award : MonoBehaviour {
	private string language;
	
	/// <summary>
	/// Row handle taken from the parent object; its Index lines up with awardInfos because
	/// comp_award.ShowAward creates one row per entry.
	/// </summary>
	private IUIListObject newItem;
	
	void Start () {
		language = MENUScript.LANGUAGE;
		
        GameObject temp = (transform.parent).gameObject;
        newItem = (IUIListObject)temp.GetComponent(typeof(IUIListObject));
		// text
		Component[] cs = temp.GetComponentsInChildren(typeof(SpriteText), true);
		Component[] csAS = temp.GetComponentsInChildren(typeof(AutoSprite), true);
		
		//文字处理语言和内容
		for (int i = 0; i < cs.Length; i++)
        {
			if (((Component)cs[i]).name == "title")
            {
				//文字处理语言和内容
				SpriteText spriteText = (SpriteText)cs[i];
                spriteText = fontManager.changeFont(spriteText, language, "normal");
				// Equal start and end, such as 3 and 3, use the single-value format; otherwise
				// both values fill the range format, such as 4 and 10.
				if (KartOptions.Instance.awardInfos[newItem.Index].start == KartOptions.Instance.awardInfos[newItem.Index].end)
				{
					spriteText.Text = String.Format(SysTextManager.Inst.GetText("AWARD_INFO_ONE"), KartOptions.Instance.awardInfos[newItem.Index].start);
				}
				else
				{
					spriteText.Text = String.Format(SysTextManager.Inst.GetText("AWARD_INFO"), KartOptions.Instance.awardInfos[newItem.Index].start, KartOptions.Instance.awardInfos[newItem.Index].end);
				}
				
            }
			if (((Component)cs[i]).name == "amount")
            {
				SpriteText spriteText = (SpriteText)cs[i];
                spriteText = fontManager.changeFont(spriteText, language, "normal");
				if (KartOptions.Instance.awardInfos[newItem.Index].type == 1)
				{
					// For type 1, count holds a product id; a use type other than the three
					// checked here leaves the amount text unchanged.
					RushProduct product = shopManager.Instance.productToProductID(KartOptions.Instance.awardInfos[newItem.Index].count);
					if (product.ItemType == RushItemUseType.USE_PERMANENT)
					{
						spriteText.Text = SysTextManager.Inst.GetText("AWARD_INFO_PERMANENT");	
					}
					else if (product.ItemType == RushItemUseType.USE_CONSUMABLE)
					{
						spriteText.Text = String.Format(SysTextManager.Inst.GetText("AWARD_INFO_COUNT"), product.Cnt);
					}
					else if (product.ItemType == RushItemUseType.USE_SUBSCRIPTION)
					{
						spriteText.Text = String.Format(SysTextManager.Inst.GetText("AWARD_INFO_DAY"), product.Period);
					}
				}
				else
				{
					spriteText.Text = KartOptions.Instance.awardInfos[newItem.Index].count.ToString();
				}
				
            }
		}
		
		// image
		for (int i = 0; i < csAS.Length; i++)
        {
			if (((Component)csAS[i]).name == "Img")
            {
				AutoSprite autoSprite = (AutoSprite)csAS[i];
				if (KartOptions.Instance.awardInfos[newItem.Index].type == 1)
				{
					string type = String.Empty;
					
					RushProduct product = shopManager.Instance.productToProductID(KartOptions.Instance.awardInfos[newItem.Index].count);
					// An asset type outside these three leaves type empty, so the path becomes
					// just image/.
					switch (product.assetType)
					{
						case AssetType.CHARACTER:
							type = "character/" + product.Asset;
							break;
						case AssetType.ITEM:
							type = "gearitem/" + product.Asset;
							break;
						case AssetType.KART:
							type = "kart/" + product.Asset;
							break;
					}
					string fileName = string.Format("image/{0}",type);
					Texture2D tex = (Texture2D)Resources.Load(fileName, typeof(Texture2D));

					autoSprite.renderer.material.SetTexture("_MainTex",tex);
				}
				
				// Types 2 and 3 load fixed images; any other type except 1 leaves the sprite's
				// texture as it was.
				if (KartOptions.Instance.awardInfos[newItem.Index].type == 2)
				{
					string fileName = "image/money/lucci";
					Texture2D tex = (Texture2D)Resources.Load(fileName, typeof(Texture2D));

					autoSprite.renderer.material.SetTexture("_MainTex", tex);			
				}
				
				if (KartOptions.Instance.awardInfos[newItem.Index].type == 3)
				{
					string fileName = "image/money/diamond";
					Texture2D tex = (Texture2D)Resources.Load(fileName, typeof(Texture2D));

					autoSprite.renderer.material.SetTexture("_MainTex",tex);	
				}
			}
		}
	}	
}
