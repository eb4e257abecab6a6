/*
 * Fills one row of the track list when it starts. It finds the parent list item and uses its index
 * to look up the track's asset id and name. It then sets each child sprite, text and button by its
 * object name. The fields path, texture and s are reused for every load, so they hold only the
 * last value set. Once set up, it flags itself initialized and draws the selection highlight,
 * which RefreshList redraws after a tap.
 */
using UnityEngine;

public class list_speed_menu_front : MonoBehaviour
{
    GameObject	go;
	Component[] spriteArray; 
	Component[] spriteTextArray; 
	Component[] btnArray; 
	
	private	bool	bIsInitialized = false;
	private UIButton Btn;
	private IUIListObject newItem;
	private AutoSprite s = null;
	private AutoSprite selected = null;
	private SpriteText st = null;
	private SpriteText best_number = null;
	
	private Texture2D          texture = null;
    private string path = null; 
	private string assetName ;
	private int assetId;
	private string language = null;

	private void Start()
	{
        go = this.transform.parent.gameObject;
        newItem = go.GetComponent(typeof(IUIListObject)) as IUIListObject;

        btnArray = go.GetComponentsInChildren(typeof(UIButton),true);
        spriteArray = go.GetComponentsInChildren(typeof(AutoSprite),true);
        spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true); 
		
		language = MENUScript.LANGUAGE;
        // The row's list index is the key for both values: the asset id feeds the unlock check and
        // the asset name builds the picture path.
        assetId = TrackAssetDefinitionManager.Instance.GetAssetId(newItem.Index);
        assetName = TrackAssetDefinitionManager.Instance.GetMainAsset(newItem.Index);
		
		for(int i = 0; i < spriteArray.Length; i++)
		{
			if(spriteArray[i].name == "trackImg")    //写入游戏图片
			{
				s = spriteArray[i] as AutoSprite;
				
                path = string.Format("image/track/{0}", assetName);
				texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
				s.renderer.material.SetTexture("_MainTex", texture);
			}
			else if(spriteArray[i].name == "selectImg")    
			{
				selected = spriteArray[i] as AutoSprite;
				
				path = "image/common/alpha";
				texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
				selected.renderer.material.SetTexture("_MainTex", texture);
			}
			else if(spriteArray[i].name == "tropyImg")    
			{
				s = spriteArray[i] as AutoSprite;
				
				// Win counters are indexed by mode, and mode 1 is read here. Counts above 3 are
				// clamped so the picture name never goes past tropy3; for example, 5 wins load
				// image/singleplay/tropy3.
				byte mode = 1;
				int winCnt = KartOptions.Instance.GetWinCounter((byte)newItem.Index)[mode];
				if (winCnt > 3)
					winCnt = 3;
				path = string.Format("image/singleplay/tropy{0}", winCnt);
				texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
				s.renderer.material.SetTexture("_MainTex", texture);
			}
			else if(spriteArray[i].name == "lockImg")    
			{
				s = spriteArray[i] as AutoSprite;
				
                if (Statistics.Instance.IsTrackOpened(assetId))
				{
					path = string.Format("image/singleplay/star0");
				}
				else
				{
					path = string.Format("image/singleplay/lock");
				}
				texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
				s.renderer.material.SetTexture("_MainTex", texture);
			}
		}
		
		for (int i=0; i<spriteTextArray.Length; ++i)
		{
			if(spriteTextArray[i].name == "mainModeTitle")
			{
				st = spriteTextArray[i] as SpriteText; 
				st = fontManager.changeFont(st, language, "normal");
                st.Text = TextManager.Instance.getValue(2, newItem.Index, "Name");
            }
			else if(spriteTextArray[i].name == "recodeTitle")
			{
				st = spriteTextArray[i] as SpriteText; 
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, "normal");
				st.Text = MenuTextManager.Inst.GetText("MAIN_ITEMSPEED_RECORD");
            }
			else if(spriteTextArray[i].name == "best_number")
			{
				best_number = spriteTextArray[i] as SpriteText;

                float best_time = KartOptions.Instance.GetBestTime((byte)newItem.Index, 1);
				best_number = fontManager.changeFont(best_number, MENUScript.LANGUAGE, "normal");

				// A stored best time of exactly 0 is treated as no record, so the no-record text
				// is shown instead of a time.
				if (best_time == 0.0f)
				{
					best_number.Text = MenuTextManager.Inst.GetText("MAIN_ITEMSPEED_NO_RECORD");
				}
				else
				{
					// The int cast binds before the division, so whole seconds give the minutes
					// and leftover seconds, and the fraction times 100 gives hundredths; for
					// example, 125.5 gives 2, 5 and 50, shown as 2:05:50.
					int min = (int)best_time / 60;
					int sec = (int)best_time % 60;
					int sec_ms = (int)((best_time - (int)best_time)*100);
					string strTime = string.Format("{0}:{1:00}:{2:00}", min, sec, sec_ms);
					best_number.Text = strTime;
				}
			}
		}
		
		for (int i=0; i<btnArray.Length; ++i)
		{
			if(btnArray[i].name == "touchArea")
			{
				Btn = btnArray[i] as UIButton;
				// Makes this component the script that the touchArea button invokes when tapped.
				Btn.scriptWithMethodToInvoke = this;
			}
		}
		bIsInitialized = true;
		// The flag must be set first because RefreshList does nothing until bIsInitialized is
		// true.
		RefreshList();
	}
	
	private void UpdateList()
	{
	}
	
	private void RefreshList()
	{
		if(bIsInitialized)
		{
			// Only the row whose index equals the menu's current list index gets the selection
			// background; every other row gets the alpha image, so each refresh overwrites the
			// previous state.
			if(newItem.Index == MENUScript.getListIndex())
			{
                        path = "image/common/slot_select_bg";
                        texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
                        selected.renderer.material.SetTexture("_MainTex", texture);
			}
			else
			{
                        path = "image/common/alpha";
                        texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
                        selected.renderer.material.SetTexture("_MainTex", texture);
			}
		}
	}

	private void touchArea()
	{
		MENUScript.list.ScrollToItem(newItem.Index, 1.0f);
		RefreshList();
	}
}
