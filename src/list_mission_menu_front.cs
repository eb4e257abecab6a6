/*
 * Fills one row of the mission list. It maps the row index to a mission asset name, derives the
 * track and mission indices from that name, and sets the row's track image, star level, lock state
 * and titles. The touchArea button is pointed at this script, and touchArea scrolls the shared
 * menu list and redraws the selection highlight. RefreshList acts only after Start has finished,
 * and it uses the selectImg sprite that Start found.
 */
using UnityEngine;

public class list_mission_menu_front : MonoBehaviour {

	GameObject go;

	Component[] spriteArray;
	Component[] spriteTextArray;
	Component[] btnArray;

	bool bIsInitialized = false;
	
	private UIButton Btn;
	private IUIListObject	newItem;

	private AutoSprite s;
	private AutoSprite selected;

	private SpriteText st;

	Texture2D texture;
	string path;

	string fontEffect;
	string language;

	// 트랙 데이타 정보
	string assetName;
	int trackIdx;
	int missionIdx;

	void Start ()
	{
		go = transform.parent.gameObject;
		newItem = (IUIListObject)go.GetComponent( typeof( IUIListObject ) );
		
		btnArray = go.GetComponentsInChildren( typeof( UIButton ), true );
		spriteArray = go.GetComponentsInChildren( typeof( AutoSprite ), true );
		spriteTextArray = go.GetComponentsInChildren( typeof( SpriteText ), true );

		fontEffect = MENUScript.FONT_EFFECT;
		language = MENUScript.LANGUAGE;

		int missionCount = MissionAssetDefinitionManager.Instance.GetAssetCount();
		
		// 데이타 로드
		assetName = MissionAssetDefinitionManager.Instance.GetXmlData("Asset", newItem.Index);

		// If no asset name is found, trackIdx and missionIdx keep their default of 0, so the
		// titles and lock state then come from index 0.
		if( assetName != null )
		{
			trackIdx = TrackAssetDefinitionManager.Instance.GetAssetIndex(assetName);
			missionIdx = MissionAssetDefinitionManager.Instance.GetAssetIndex(assetName);
		}
		
		for ( int i = 0 ; i < spriteArray.Length ; ++ i )
		{
			// The level is looked up again for every sprite; a missing level skips all the images
			// except the selection sprite and logs once per other sprite.
			string sLevel = MissionAssetDefinitionManager.Instance.GetXmlData("Level",newItem.Index);

			if(sLevel != null || spriteArray[ i ].name == "selectImg")
			{
				// 트랙 이미지 불러오기
				if( spriteArray[ i ].name == "trackImg" )
				{
					s = (AutoSprite)spriteArray[ i ];
					// The mission's asset name doubles as the track image file name under
					// image/track.
					path = string.Format("image/track/{0}",assetName);
					texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
					s.renderer.material.SetTexture("_MainTex", texture);
				}
				else if( spriteArray[ i ].name == "selectImg" )
				{
					selected = (AutoSprite)spriteArray[ i ];
					path = "image/common/alpha";
					texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
					selected.renderer.material.SetTexture("_MainTex", texture);
				}
				// 트랙 단계 불러오기
				else if( spriteArray[ i ].name == "starImg" )
				{
					s = (AutoSprite)spriteArray[ i ];
					// The level string goes straight into the file name, so level 2 loads
					// image/singleplay/star2.
					path = string.Format("image/singleplay/star{0}",sLevel);
					texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
					s.renderer.material.SetTexture("_MainTex", texture);
				}
				// 트랙 오픈 여부 불러오기
				else if ( spriteArray[i].name == "lockImg" )
				{
					s = (AutoSprite)spriteArray[ i ];
					// An opened track shows star0 rather than an empty image; a closed one shows
					// the lock.
					if( Statistics.Instance.IsTrackOpened( trackIdx ) )
					{
						path = string.Format("image/singleplay/star0");
					}
					else
					{
						path = string.Format("image/singleplay/lock");
					}
					texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
					s.renderer.material.SetTexture("_MainTex", texture);
				}
			}
			else
			{
				Debug.Log("Error while accessing wrong Mission index " + newItem.Index);
			}
		}
		for ( int i = 0 ; i < spriteTextArray.Length ; ++ i )
		{
			if( spriteTextArray[ i ].name == "mainModeTitle" )
			{
				// 트랙타이틀을 불러오는 함수!!!
				st = (SpriteText)spriteTextArray[ i ];
				st = fontManager.changeFont( st, language, "normal" );
				// Table 2 is read by track index and table 4 by mission index. Both indices come
				// from different definition managers for the same asset name.
				st.Text = TextManager.Instance.getValue( 2, trackIdx, "Name" );
			}
			else if ( spriteTextArray[i].name == "missionTitle")
			{
				st = (SpriteText)spriteTextArray[i];
				// The mission title uses the menu-wide font effect, while the track title above
				// always uses normal.
				st = fontManager.changeFont( st, language, fontEffect );
				st.Text = TextManager.Instance.getValue( 4, missionIdx, "Name" );

			}
		}
		for ( int i = 0 ; i < btnArray.Length ; ++ i )
		{
			if( btnArray[ i ].name == "touchArea" )
			{
				Btn = (UIButton)btnArray[ i ];
				Btn.scriptWithMethodToInvoke = this;
				break;
			}
		}

		// OK!!
		bIsInitialized = true;
		// Called here so the row starts with the right highlight once selected has been found.
		RefreshList();
	}

	void RefreshList ()
	{
		if ( bIsInitialized )
		{
			// A row is highlighted when its own index equals the menu's current list index.
			if( newItem.Index == MENUScript.getListIndex() )
			{
				path = "image/common/slot_select_bg";
				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture);
			}
			else
			{
				path = "image/common/alpha";
				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture);
			}
		}
	}

	void touchArea()
	{
		// Scrolls by missionIdx, not by the row's index, so the two must match for the scroll to
		// land on this row.
		MENUScript.list.ScrollToItem( missionIdx, 1.0f);
		RefreshList();
	}
}
