/*
 * Fills one row of the multiplayer room list from userData.instance_.mRoomDataDict, keyed by the
 * row's list index: track title, room name, track image and a speed or item mode icon. Start binds
 * the touchArea button to this script, marks the row initialized and calls RefreshList.
 * RefreshList sets the selection highlight and reloads the title and track image from the
 * dictionary. Every lookup uses the dictionary indexer, so an index missing from it throws.
 */
using UnityEngine;

public class list_multi_menu_roomlist : MonoBehaviour {

	GameObject go;

	private IUIListObject	newItem;
	bool bIsInitialized = false;
	Texture2D texture;

	private AutoSprite s;
	private AutoSprite s_track;
	private AutoSprite selected;

	private SpriteText st;
	private SpriteText name;

	public static int MapChange = 0;

	public void Start () {
		fontEffect = MENUScript.FONT_EFFECT;
		language = MENUScript.LANGUAGE;

		go = transform.parent.gameObject;
		newItem = (IUIListObject)go.GetComponent( typeof( IUIListObject ) );
		
		Component[] spriteArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren( typeof( AutoSprite ), true );
		Component[] spriteTextArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren( typeof( SpriteText ), true );
		Component[] buttonArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren( typeof( UIButton ), true );

		for ( int i = 0 ; i < spriteTextArray.Length ; ++ i )
		{
			if( spriteTextArray[ i ].name == "mainModeTitle" )
			{
				// 트랙타이틀을 불러오는 함수!!!
				st = (SpriteText)spriteTextArray[ i ];
				st = fontManager.changeFont( st, language, "normal" );
				st.Text = TextManager.Instance.getValue( 2, userData.instance_.mRoomDataDict[newItem.Index].TrackNumber, "Name" );
			}
			if( spriteTextArray[ i ].name == "id_text" )
			{
				name = (SpriteText)spriteTextArray[ i ];
				name = fontManager.changeFont( name, language, "normal" );
				// Room number 0 gets an "AI - " prefix, so a room named X shows as "AI - X".
				if(userData.instance_.mRoomDataDict[newItem.Index].RoomNumber == 0)
				{
					name.Text = "AI - " + userData.instance_.mRoomDataDict[newItem.Index].Name;
				}
				else
				{
					name.Text = userData.instance_.mRoomDataDict[newItem.Index].Name;
				}
			}
		}
		
		for ( int i = 0 ; i < spriteArray.Length ; ++ i )
		{

			if( spriteArray[ i ].name == "trackImg" )
			{
				s_track = (AutoSprite)spriteArray[ i ];
				// GetMainAsset turns the room's track number into the image name under
				// image/track.
				string path = string.Format( "image/track/{0}", TrackAssetDefinitionManager.Instance.GetMainAsset(userData.instance_.mRoomDataDict[newItem.Index].TrackNumber) );
				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				// A missing track image leaves the prefab texture in place, here and in RefreshList.
				if ( texture != null )
				{
					s_track.renderer.material.SetTexture("_MainTex", texture);
				}
			}
			else if( spriteArray[ i ].name == "speed_item" )
			{
				s = (AutoSprite)spriteArray[ i ];
				string path;

				// Mode 1 shows the speed icon; every other value falls back to the item icon.
				if ( userData.instance_.mRoomDataDict[newItem.Index].GameMode == 1 )
				{
					path = string.Format( "image/multiplay/mode_speed"); 
				}
				else 
				{
					path = string.Format( "image/multiplay/mode_item");
				}

				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				s.renderer.material.SetTexture("_MainTex", texture );
			}
			else if( spriteArray[ i ].name == "selectImg" )
			{
				selected = (AutoSprite)spriteArray[ i ];
				string path = "image/common/alpha";
				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture);
			}
		}
		for ( int i = 0 ; i < buttonArray.Length ; ++ i )
		{
			if( buttonArray[ i ].name == "touchArea" )
			{
				UIButton newButton = (UIButton)buttonArray[ i ];
				newButton.scriptWithMethodToInvoke = this;
				break;
			}
		}
		
		// OK!!
		bIsInitialized = true;
		// RefreshList uses st, s_track and selected found above. A row without any of those
		// children fails there on a null reference.
		RefreshList();
	}

	void RefreshList () {
		if ( bIsInitialized )
		{
			if( newItem.Index == MENUScript.getListIndex() )
			{
				string path = "image/common/slot_select_bg";
				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture);
			}
			else
			{
				string path = "image/common/alpha";
				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture);
			}


			
			// Title and track image are read again from the dictionary, so a refresh picks up a
			// changed TrackNumber for this room.
			st.Text = TextManager.Instance.getValue( 2, userData.instance_.mRoomDataDict[newItem.Index].TrackNumber, "Name" );
			string path3 = string.Format( "image/track/{0}", TrackAssetDefinitionManager.Instance.GetMainAsset(userData.instance_.mRoomDataDict[newItem.Index].TrackNumber) );
			texture = (Texture2D)Resources.Load( path3, typeof(Texture2D));
			if ( texture != null )
			{
				s_track.renderer.material.SetTexture("_MainTex", texture );
			}
		}
	}
	
	string fontEffect;
	string language;
	
	void touchArea()
	{
		// RefreshList runs right after the scroll, so the highlight reflects whatever
		// MENUScript.getListIndex returns at that point.
		MENUScript.list.ScrollToItem( newItem.Index, 1.0f);
		RefreshList();
	}
}
