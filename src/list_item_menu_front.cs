/*
 * Fills one track list row with the track image, win trophy, lock or star mark, track name and
 * best record, all looked up by the row's list index in Start. The touchArea button scrolls the
 * list to this row. RefreshList swaps the selection background depending on whether this row
 * matches the list's current index. RefreshList does nothing until Start has bound the selection
 * sprite and set the initialized flag.
 */
using UnityEngine;

public class list_item_menu_front : MonoBehaviour {
	private GameObject go;
	private Component[]	spriteArray;
	private Component[]	spriteTextArray;

	private Component[]	btnArray;

	private bool bIsInitialized = false;

	private UIButton Btn;
	private IUIListObject newItem;
	private AutoSprite s, selected;
	private SpriteText st, best_number;
	private Texture2D texture;
	private string path;

	private int assetId, assetIdx;
	private string assetName;

	private int preIndex;

	// Use this for initialization
	void Start () {
		go = transform.parent.gameObject;
		newItem = (IUIListObject)go.GetComponent(typeof(IUIListObject));
		
		spriteArray = go.gameObject.GetComponentsInChildren(typeof(AutoSprite), true);
		spriteTextArray = go.gameObject.GetComponentsInChildren(typeof(SpriteText), true);
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);

		// The row's list index selects both the track asset id, used for the lock check, and the
		// asset name, used for the image path.
		assetId = TrackAssetDefinitionManager.Instance.GetAssetId(newItem.Index);
		assetName = TrackAssetDefinitionManager.Instance.GetMainAsset(newItem.Index);
		
		for(int i=0;i<spriteArray.Length;i++) {
			if(spriteArray[i].name == "trackImg") {
				s = (AutoSprite)spriteArray[i];

				path = string.Format("image/track/{0}", assetName);
				texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
				s.renderer.material.SetTexture("_MainTex", texture);
				
			} else if(spriteArray[i].name == "selectImg") {
				selected = (AutoSprite)spriteArray[i];

				path = "image/common/alpha";
				texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture);
			} else if(spriteArray[i].name == "tropyImg") {
				s = (AutoSprite)spriteArray[i];

				// Only the first byte of the win counter is used. Values above 3 are capped, so
				// the path ends in a digit from 0 to 3; for example, 5 wins loads tropy3.
				byte[] wclist = KartOptions.Instance.GetWinCounter((byte)newItem.Index);
				int wc = wclist[0];
				Debug.Log("trophy Count - " + wc);
				if(wc > 3) wc = 3;
				path = string.Format("image/singleplay/tropy{0}",wc);
				texture = (Texture2D)Resources.Load(path , typeof(Texture2D));
				s.renderer.material.SetTexture("_MainTex", texture);
			} else if(spriteArray[i].name == "lockImg") {
				s = (AutoSprite)spriteArray[i];

				// Opened tracks show the star image and locked ones show the lock image.
				if(Statistics.Instance.IsTrackOpened(assetId) == true) {
					path = string.Format("image/singleplay/star0");
				} else {
					path = string.Format("image/singleplay/lock");
				}
				texture = (Texture2D)Resources.Load(path , typeof(Texture2D));
				s.renderer.material.SetTexture("_MainTex", texture);	
			}
		}
		
		for(int i=0;i<spriteTextArray.Length;i++) {
			if(spriteTextArray[i].name == "mainModeTitle") {
				st = (SpriteText)spriteTextArray[i];	
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, "normal");
				st.Text = TextManager.Instance.getValue(2, newItem.Index, "Name");
			}
			else if(spriteTextArray[i].name == "recodeTitle") {
				st = (SpriteText)spriteTextArray[i];	
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, "normal");
				st.Text = MenuTextManager.Inst.GetText("MAIN_ITEMSPEED_RECORD");
			}
			else if(spriteTextArray[i].name == "best_number") {
				best_number = (SpriteText)spriteTextArray[i];

				float bestTiming = KartOptions.Instance.GetBestTime((byte)newItem.Index, 0);

				best_number = fontManager.changeFont(best_number, MENUScript.LANGUAGE, "normal");
				
				// A stored best time of exactly zero is treated as no recorded run.
				if(bestTiming == 0.0f)
				{
					best_number.Text = MenuTextManager.Inst.GetText("MAIN_ITEMSPEED_NO_RECORD");
				}
				else
				{
					// Minutes, whole seconds and hundredths are split from the float. For example,
					// 83.456 gives 1, 23 and 45, shown as 1:23:45.
					int min = (int)bestTiming / 60;
					int sec = (int)bestTiming % 60;
					int ms = (int)((bestTiming - (int)bestTiming) * 100);
					
					string bestTime = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
					
					best_number.Text = bestTime;
				}
			}
		}

		for(int i=0;i<btnArray.Length;i++) {
			if(btnArray[i].name == "touchArea") { 
				Btn = (UIButton)btnArray[i]; 
				Btn.scriptWithMethodToInvoke = this;	
				// Only the first touchArea button is bound to this component.
				break;
			}
		}

		// Set before RefreshList so the highlight is drawn once when the row is created.
		bIsInitialized = true;
		RefreshList();
	}

	void UpdateList()
	{
	}
	
	void RefreshList()
	{
		if(bIsInitialized == true)
		{
			// Highlights this row only when its index equals the list's current index.
			if(newItem.Index == MENUScript.getListIndex())
			{
				path = "image/common/slot_select_bg";
				texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture);
			}
			else
			{
				path = "image/common/alpha";
				texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture);
			}
		}
	}

	void touchArea() 
	{
		MENUScript.list.ScrollToItem(newItem.Index, 1f);
		RefreshList();
	}
}
