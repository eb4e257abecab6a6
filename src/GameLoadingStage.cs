/*
 * Builds and runs the loading screen shown just before a race, from the UI hierarchy under this
 * object's parent. Start reads the race parameters from KartManager and takes one of two branches.
 * In mission mode it fills the title, condition and reward slots from the mission data, choosing
 * Reward2 when the mission is already cleared and Reward1 otherwise. In any other mode it hides
 * the mission panels and shows one randomly picked tip whose text and picture share the same
 * number. It then hides the kart viewer, fades, locks input and starts LoadGameStage, which loads
 * the scene for GameLoadingStageStaticVariable.nextStage_ additively and destroys the whole
 * loading UI root once the load finishes.
 */
using System.Collections;
using UnityEngine;
using System;

public class GameLoadingStageStaticVariable
{
	/// <summary>
	/// Starts at the enum's default value.
	/// </summary>
	public static StageType prevStage_ = default(StageType);
	/// <summary>
	/// Must be set before this screen starts, because LoadGameStage casts it to int and uses it as
	/// an index into KartDefine.STAGE_SCNE_NAME to choose the scene.
	/// </summary>
	public static StageType nextStage_;
}

public class GameLoadingStage : MonoBehaviour
{
    /// <summary>
    /// Both values are read once, when the component is created, and every font change below reuses
    /// them.
    /// </summary>
    string lang_ = MENUScript.LANGUAGE;
    string fEffect_ = MENUScript.FONT_EFFECT;
    
	/// <summary>
	/// Set in Awake, so whichever instance woke last is the one returned.
	/// </summary>
	public static GameLoadingStage instance_ = null;
	public static GameLoadingStage Instance {
		get { return instance_; }
		set { instance_ = value; }
	}

	void Awake()
	{
		Instance = this;
	}
	
	void OnDestroy(){
		// Asks Unity to free assets that nothing references any more, such as the textures this
		// screen loaded through Resources.Load after its root is gone.
		Resources.UnloadUnusedAssets();
	}

    GameObject go;
	Component[] btnArray;
    Component[] spriteArray;
    Component[] spriteTextArray;
    
    AutoSprite bgImage;
    AutoSprite background;
    UIButton mask;
    
    SpriteText st;
    UIButton Btn;
    Texture2D texture;

	private const int GENERAL_TIPS = 6;
	
	string path;
	string type_;
	string allreward;
	// Use this for initialization
	void Start ()
    {
		// The parent is the root of the loading UI, and it is also the object that LoadGameStage
		// destroys at the end.
		go = transform.parent.gameObject;
        // Passing true includes inactive children, so elements that start hidden are still found
        // and filled.
        spriteArray = go.GetComponentsInChildren(typeof(AutoSprite),true);
        spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText),true);
 		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		
		if(KartManager.Instance.parameter_.gameType_ == GameType.MISSION)
		{
			// In mission mode the track_ parameter holds the mission id, which is then used for
			// every mission text and reward lookup.
			int mission_id = KartManager.Instance.parameter_.track_;
			
			string mission_condition = TextManager.Instance.getValue(TextKind.MISSION,mission_id,"Condition");
			string mission_condition_name = MenuTextManager.Inst.GetText("MAIN_MISSION_CONDITION");
			
			if(Statistics.Instance.IsMissionCleared(mission_id))
				allreward = MissionAssetDefinitionManager.Instance.GetXmlData("Reward2",mission_id);
			else
				allreward = MissionAssetDefinitionManager.Instance.GetXmlData("Reward1",mission_id);
			
			// Entries 0 and 1 are read without a length check as the RP and lucci amounts, so the
			// list needs at least two entries. For example, "a,b,c" fills item1 with a, item2 with
			// b and item3 with the asset c, and leaves item4 blank.
			string[] allreward_ = allreward.Split(',');
			
            for (int j = 0; j < spriteArray.Length; j++)
            {
                if (spriteArray[j].name== "loadingtip")
                {
                    background = (AutoSprite)spriteArray[j];
                    path = string.Format("image/loadingtip/mission_loadingtip_bg");
                    texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
                    background.renderer.material.SetTexture("_MainTex", texture);
                }
				
				// The first two reward slots always show the same fixed pictures, and only their
				// amounts change.
				if (spriteArray[j].name== "mission_item1_img")
                {
                    bgImage = (AutoSprite)spriteArray[j];
					path = string.Format("image/common/{0}","price_img");
                    texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
                    bgImage.renderer.material.SetTexture("_MainTex", texture);
                }
				
				if (spriteArray[j].name== "mission_item2_img")
                {
                    bgImage = (AutoSprite)spriteArray[j];
					path = string.Format("image/common/{0}","lucci_img");
                    texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
                    bgImage.renderer.material.SetTexture("_MainTex", texture);
                }
				
				// The third picture is set only when the list has at least three entries.
				if (spriteArray[j].name== "mission_item3_img" && allreward_.Length >= 3)
                {
                    bgImage = (AutoSprite)spriteArray[j];
					
					// The asset folder is the first of character, kart or track whose
					// GetAssetIndex lookup returns something other than 255. For example, a kart
					// asset k resolves to image/kart/k.
					if(CharacterAssetDefinitionManager.Instance.GetAssetIndex(allreward_[2]) != 255)
						type_ = "character";
					else if(KartAssetDefinitionManager.Instance.GetAssetIndex(allreward_[2]) != 255)
						type_ = "kart";
					else if(TrackAssetDefinitionManager.Instance.GetAssetIndex(allreward_[2]) != 255)
						type_ = "track";
					
					path = string.Format("image/{0}/{1}",type_,allreward_[2]);
                    texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
                    bgImage.renderer.material.SetTexture("_MainTex", texture);
                }
				
				// The fourth slot needs exactly four entries, so a list of five leaves this
				// picture unset and the fourth label empty.
				if(allreward_.Length == 4 && spriteArray[j].name== "mission_item4_img")
                {
                    bgImage = (AutoSprite)spriteArray[j];
					
					if(CharacterAssetDefinitionManager.Instance.GetAssetIndex(allreward_[3]) != 255)
						type_ = "character";
					else if(KartAssetDefinitionManager.Instance.GetAssetIndex(allreward_[3]) != 255)
						type_ = "kart";
					else if(TrackAssetDefinitionManager.Instance.GetAssetIndex(allreward_[3]) != 255)
						type_ = "track";
					
					path = string.Format("image/{0}/{1}",type_,allreward_[3]);
                    texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
                    bgImage.renderer.material.SetTexture("_MainTex", texture);
                }
			}
			
			for(int k = 0; k < spriteTextArray.Length; k++)
            {
                if (spriteTextArray[k].name== "gametip_text")
                {
                    st = (SpriteText)spriteTextArray[k];
                    // The tip heading is not used in mission mode, but it still gets the effect
                    // font before it is blanked.
                    st = fontManager.changeFont(st,lang_,fEffect_);
                    st.Text = string.Empty;
                }
				
				if (spriteTextArray[k].name== "mission_Title_text")
                {
                    st = (SpriteText)spriteTextArray[k];
                    st = fontManager.changeFont(st,lang_,"normal");
                    st.Text = TextManager.Instance.getValue(TextKind.MISSION,mission_id,"Name");
                }
				else if (spriteTextArray[k].name == "mission_explainTitle_text")
                {
                    st = (SpriteText)spriteTextArray[k];
                    st = fontManager.changeFont(st,lang_,"normal");
                    st.Text = mission_condition_name;
                }
				else if (spriteTextArray[k].name == "mission_explain_text")
                {
                    st = (SpriteText)spriteTextArray[k];
                    st = fontManager.changeFont(st,lang_,"normal");
					// The explanation reads as the condition label, then " : ", then the mission's
					// own condition text.
					st.Text = string.Format("{0} : {1}",mission_condition_name,mission_condition);
                }
				else if (spriteTextArray[k].name == "mission_rewardTitle_text")
                {
                    st = (SpriteText)spriteTextArray[k];
                    st = fontManager.changeFont(st,lang_,"normal");
                    st.Text = MenuTextManager.Inst.GetText("MAIN_MISSION_COMPENSATION");
                }
				else if (spriteTextArray[k].name == "mission_item1_text")
				{
					st = (SpriteText)spriteTextArray[k];
                    st = fontManager.changeFont(st,lang_,"normal");
                    st.Text = allreward_[0]+" "+MenuTextManager.Inst.GetText("MAIN_RP_TEXT");
				}
				else if (spriteTextArray[k].name == "mission_item2_text")
				{
					st = (SpriteText)spriteTextArray[k];
                    st = fontManager.changeFont(st,lang_,"normal");
                    st.Text = allreward_[1]+" "+MenuTextManager.Inst.GetText("MAIN_LUCCI_TEXT");
				}
				else if (spriteTextArray[k].name == "mission_item3_text")
				{
					if(allreward_.Length >= 3)
					{
						st = (SpriteText)spriteTextArray[k];
	                    st = fontManager.changeFont(st,lang_,"normal");

						// Here the name checks run in the order track, kart, character, and the
						// asset's id is used to fetch its localized name from TextManager.
						if(TrackAssetDefinitionManager.Instance.GetAssetIndex(allreward_[2]) != 255)
						{
							int track_id = TrackAssetDefinitionManager.Instance.GetAssetIdByAssetName(allreward_[2]);
							st.Text = TextManager.Instance.getValue(TextKind.TRACK,track_id,"Name");
						}
						else if(KartAssetDefinitionManager.Instance.GetAssetIndex(allreward_[2]) != 255)
						{
							int kart_id = KartAssetDefinitionManager.Instance.GetAssetIdByAssetName(allreward_[2]);
							st.Text = TextManager.Instance.getValue(TextKind.KART,kart_id,"Name");
						}
						else if(CharacterAssetDefinitionManager.Instance.GetAssetIndex(allreward_[2]) != 255)
						{
							int character_id = CharacterAssetDefinitionManager.Instance.GetAssetIdByAssetName(allreward_[2]);
							st.Text = TextManager.Instance.getValue(TextKind.CHARACTER,character_id,"Name");
						}
					}
					else
					{
						st = (SpriteText)spriteTextArray[k];
	                    st = fontManager.changeFont(st,lang_,"normal");
						st.Text = string.Empty;
					}
				}
				else if (spriteTextArray[k].name == "mission_item4_text")
				{
					
					if(allreward_.Length == 4)
					{
						st = (SpriteText)spriteTextArray[k];
	                    st = fontManager.changeFont(st,lang_,"normal");

						if(TrackAssetDefinitionManager.Instance.GetAssetIndex(allreward_[3]) != 255)
						{
							int track_id = TrackAssetDefinitionManager.Instance.GetAssetIdByAssetName(allreward_[3]);
							st.Text = TextManager.Instance.getValue(TextKind.TRACK,track_id,"Name");
						}
						else if(KartAssetDefinitionManager.Instance.GetAssetIndex(allreward_[3]) != 255)
						{
							int kart_id = KartAssetDefinitionManager.Instance.GetAssetIdByAssetName(allreward_[3]);
							st.Text = TextManager.Instance.getValue(TextKind.KART,kart_id,"Name");
						}
						else if(CharacterAssetDefinitionManager.Instance.GetAssetIndex(allreward_[3]) != 255)
						{
							int character_id = CharacterAssetDefinitionManager.Instance.GetAssetIdByAssetName(allreward_[3]);
							st.Text = TextManager.Instance.getValue(TextKind.CHARACTER,character_id,"Name");
						}
					}
					else
					{
						st = (SpriteText)spriteTextArray[k];
	                    st = fontManager.changeFont(st,lang_,"normal");
						st.Text = string.Empty;
					}
				}
				
               // This check sits outside the else-if chain, so it runs for every element and
               // blanks the tip body in mission mode.
               if (spriteTextArray[k].name== "explain_text")
                {
                    st = (SpriteText)spriteTextArray[k];
					st.Text = string.Empty;
                }
			}
		}
		else
		{
			// Hides the mission backgrounds by turning off their renderers, and leaves the objects
			// active.
			for (int k = 0; k < btnArray.Length; k++)
            {
                if (btnArray[k].name== "mission_explainTitle_bg")
                {
                    Btn = (UIButton)btnArray[k];
                    Btn.renderer.enabled = false;
                }
				else if (btnArray[k].name== "mission_rewardTitle_bg")
                {
                    Btn = (UIButton)btnArray[k];
                    Btn.renderer.enabled = false;
                }
				else if (btnArray[k].name== "mission_item1_bg")
                {
                    Btn = (UIButton)btnArray[k];
                    Btn.renderer.enabled = false;
                }
				else if (btnArray[k].name== "mission_item2_bg")
                {
                    Btn = (UIButton)btnArray[k];
                    Btn.renderer.enabled = false;
                }
				else if (btnArray[k].name== "mission_item3_bg")
                {
                    Btn = (UIButton)btnArray[k];
                    Btn.renderer.enabled = false;
                }
				else if (btnArray[k].name== "mission_item4_bg")
                {
                    Btn = (UIButton)btnArray[k];
                    Btn.renderer.enabled = false;
                }
				
				// The item3 mask is kept in its own field and hidden in the same way as the
				// backgrounds.
				if (btnArray[k].name== "mission_item3_bg_mask")
                {
                    mask = (UIButton)btnArray[k];
                    mask.renderer.enabled = false;
                }
			}
			
			// The integer overload of Range excludes the upper bound, so i is between 1 and 7. The
			// same i picks both the text key and the loadingtip image, so for i = 3 the tip text
			// and the loadingtip3 picture belong together.
			int i = UnityEngine.Random.Range (1, 8);
			string key = string.Format("COMMOM_LODINGTIP_NO{0}",i);
			
			for (int j = 0; j < spriteArray.Length; j++)
            {
                if (spriteArray[j].name== "loadingtip")
                {
                    background = (AutoSprite)spriteArray[j];
                    path = string.Format("image/loadingtip/mission_loadingtip_bg");
                    texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
                    background.renderer.material.SetTexture("_MainTex", texture);
                }
				
				if (spriteArray[j].name== "item_img")
                {
                    bgImage = (AutoSprite)spriteArray[j];
					
					path = string.Format("image/loadingtip/loadingtip{0}",i);
                    texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
                    bgImage.renderer.material.SetTexture("_MainTex", texture);
                }
            }
			
			// The listed mission labels are blanked so that no mission text shows beside the tip.
			for(int k = 0; k < spriteTextArray.Length; k++)
            {
				if(spriteTextArray[k].name== "mission_Title_text"
				|| spriteTextArray[k].name== "mission_explain_text"
				|| spriteTextArray[k].name== "mission_rewardTitle_text"
				|| spriteTextArray[k].name== "mission_item1_text"
				|| spriteTextArray[k].name== "mission_item2_text"
				|| spriteTextArray[k].name== "mission_item3_text")
				{
					st = (SpriteText)spriteTextArray[k];
                    st.Text = string.Empty;
				}
				
               if (spriteTextArray[k].name== "explain_text")
                {
                    st = (SpriteText)spriteTextArray[k];
                    st = fontManager.changeFont(st,lang_,fEffect_);
                    st.Text = MenuTextManager.Inst.GetText(key);
                }
               else if (spriteTextArray[k].name== "gametip_text")
                {
                    st = (SpriteText)spriteTextArray[k];
                    st = fontManager.changeFont(st,lang_,"normal");
                    // The tip heading gets the "normal" font, while the tip body above uses
                    // fEffect_.
                    st.Text = MenuTextManager.Inst.GetText("COMMOM_LODINGTIP_TITLE");
                }
			}
		}
		// The kart viewer is hidden only if it already exists, so no new viewer is created for
		// this screen.
		if (TmpKartViewer.IsInstantiated()) {
			TmpKartViewer.Instance.Hide();
		}
		
		StageController.Instance.StartFade(new Color(0,0,0,0), 0f);
		
		// Input is locked before the load starts, and nothing in this script unlocks it again.
		iOSEvent.LockUserInteraction();
		StartCoroutine(LoadGameStage());
		Debug.LogError("GameLoadingStage end");
	}
    /// <summary>
    /// プログレスバー
    /// </summary>
    public void ProgressAnimation()
    {
    }

    
    /// <summary>
    /// Runs as a coroutine and holds this screen until the stage scene has finished loading
    /// additively, then removes the loading UI.
    /// </summary>
    IEnumerator LoadGameStage()
    {
		KartManager.Instance.parameter_.Stage = GameLoadingStageStaticVariable.prevStage_;
        KartManager.Instance.parameter_.Stage = GameLoadingStageStaticVariable.nextStage_;
				
	    // Logs the chosen stage only in development builds.
	    if (UnityEngine.Debug.isDebugBuild) {
        	Debug.Log(KartManager.Instance.parameter_.Stage);
		}
		
		// The additive load keeps the loading UI on screen while the scene arrives, and yielding
		// the operation resumes this coroutine only after loading completes.
		yield return Application.LoadLevelAdditiveAsync(KartDefine.STAGE_SCNE_NAME[(int)GameLoadingStageStaticVariable.nextStage_]);
		
		// Destroying the parent root also destroys this component, which runs OnDestroy and
		// unloads the assets this screen used.
		Destroy(gameObject.transform.parent.gameObject);
    }
}
