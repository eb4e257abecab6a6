/*
 * Drives one track row in the multiplayer waiting room. Start turns the vertical list's collider
 * off or on depending on whether the menu is in the host waiting-room state. It then fills the
 * row's title, track image, mode icon and lock state from the track definition at the row's index,
 * and enables the row's touchArea button only for a hosting session. The public methods toggle
 * those same two colliders, and they redraw the highlight and mode icon from userData's
 * waiting-room data.
 */
using UnityEngine;

public class list_multi_menu_waitingroom_s : MonoBehaviour {

	GameObject go;

	private IUIListObject	newItem;
	bool bIsInitialized = false;
	Texture2D texture;

	private AutoSprite s;
	private AutoSprite selected;
	private AutoSprite Mode;

	private SpriteText st;
	private UIButton Btn;
	private UIScrollList list;

	UIScrollList listV;

	Object[] objArray;

	void Start () {

		// H, V 찾기
		if( MENUScript.currentMenuPos == (int)MainMenuState.WAITING_ROOM_HOST )
		{
			// Every UIScrollList named ScrollListV gets the same collider state. listV keeps the
			// last one found and is used by the host methods below.
			objArray = (FindObjectsOfType(typeof(UIScrollList)));
			
			for ( int i=0; i<objArray.Length; ++i )
			{
				if ( objArray[ i ].name == "ScrollListV" )
				{
					listV = (UIScrollList)(objArray[i]);
					listV.collider.enabled = false;
				}
			}
		}
		else
		{
			objArray = (FindObjectsOfType(typeof(UIScrollList)));
			
			for ( int i=0; i<objArray.Length; ++i )
			{
				if ( objArray[ i ].name == "ScrollListV" )
				{
					listV = (UIScrollList)(objArray[i]);
					listV.collider.enabled = true;
				}
			}
		}
		
		go = transform.parent.gameObject;
		
		newItem = (IUIListObject)go.GetComponent( typeof( IUIListObject ) );

		// The row index selects a track definition. The asset name it returns serves both as the
		// image file name and to find the track index for the title and lock.
		string sTrackName = TrackAssetDefinitionManager.Instance.GetXmlData("Asset", newItem.Index);
		int trackIndex = TrackAssetDefinitionManager.Instance.GetAssetIndex( sTrackName );

		Component[] spriteArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren( typeof( AutoSprite ), true );
		Component[] spriteTextArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren( typeof( SpriteText ), true );
		Component[] buttonArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren( typeof( UIButton ), true );

		for ( int i = 0 ; i < spriteTextArray.Length ; ++ i )
		{
			if( spriteTextArray[ i ].name == "mainModeTitle" )
			{
				// 트랙타이틀을 불러오는 함수!!!
				st = (SpriteText)spriteTextArray[ i ];
				st = fontManager.changeFont( st, MENUScript.LANGUAGE, "normal" );
				st.Text = TextManager.Instance.getValue( 2, trackIndex, "Name" );
			}
		}
		
		for ( int i = 0 ; i < spriteArray.Length ; ++ i )
		{
			if( spriteArray[ i ].name == "trackImg" )
			{

				s = (AutoSprite)spriteArray[ i ];
				string path = string.Format( "image/track/{0}", sTrackName );
				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				s.renderer.material.SetTexture("_MainTex", texture );
			}
			else if( spriteArray[ i ].name == "speed_item" )
			{
				Mode = (AutoSprite)spriteArray[ i ];

				// The mode icon follows the single waiting-room data, not this row, so every row
				// shows the same mode.
				if ( userData.instance_.mWaitRoomData.GameMode == 1 )
				{
					texture = (Texture2D)Resources.Load( "image/multiplay/mode_speed", typeof(Texture2D));
				}
				else 
				{
					texture = (Texture2D)Resources.Load( "image/multiplay/mode_item", typeof(Texture2D));
				}

				Mode.renderer.material.SetTexture("_MainTex", texture );
			}
			else if( spriteArray[ i ].name == "selectImg" )
			{
				selected = (AutoSprite)spriteArray[ i ];
				string path = "image/common/alpha";
				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture);
			}
			else if( spriteArray[ i ].name == "lockImg" )
			{
				s = (AutoSprite)spriteArray[ i ];
				string path;

				// An opened track shows star0; a closed one shows the lock image.
				if( Statistics.Instance.IsTrackOpened( trackIndex ) )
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
		for ( int i = 0 ; i < buttonArray.Length ; ++ i )
		{
			if( buttonArray[ i ].name == "touchArea" )
			{
				Btn = (UIButton)buttonArray[ i ];
				Btn.scriptWithMethodToInvoke = this;
				break;
			}
		}
		
		// OK!!
		bIsInitialized = true;

		// Only the host gets a tappable row. Both branches then draw the highlight for the room's
		// current track.
		if ( RushNetworkManager.Inst.RushServer.Mode == RushSessionMode.HOST )
		{
			Btn.collider.enabled = true;
			GameTrackChanged();
		}
		else
		{
			Btn.collider.enabled = false;
			GameTrackChanged();
		}
	}

	public void ReadyStatusChanged()
	{

	}

	public void BecameHost(bool bHost)
	{
		Debug.Log("BecameHost");
		if ( bHost )
		{
			// Host status switches the list collider and this row's button together.
			listV.collider.enabled = true;
			Btn.collider.enabled = true;
		}
		else
		{
			listV.collider.enabled = false;
			Btn.collider.enabled = false;
		}
	}

	public void ButtonStop()
	{
		// These toggle the same colliders without checking host status, so ButtonReset enables
		// them for a non-host as well.
		listV.collider.enabled = false;
		Btn.collider.enabled = false;
	}

	public void ButtonReset()
	{
		listV.collider.enabled = true;
		Btn.collider.enabled = true;
	}

	public void GameTrackChanged() {
		// The highlight is drawn only while WarningCount is at most MenuEmptyPopupResult.OK.
		// GameModeChanged below requires it to be strictly lower.
		if ( bIsInitialized && KartManager.Instance.WarningCount <= (int)MenuEmptyPopupResult.OK )
		{

			// Compares against the waiting room's TrackNumber, so the highlighted row is the
			// room's chosen track rather than the list's scroll index.
			if( newItem.Index == userData.Instance.mWaitRoomData.TrackNumber )
			{
				string path = "image/common/slot_select_bg";
				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture );
			}
			else
			{
				string path = "image/common/alpha";
				texture = (Texture2D)Resources.Load( path, typeof(Texture2D));
				selected.renderer.material.SetTexture("_MainTex", texture );
			}
		}
	}

	public void GameModeChanged()
	{
		if ( bIsInitialized && KartManager.Instance.WarningCount < (int)MenuEmptyPopupResult.OK )
		{
			if ( userData.instance_.mWaitRoomData.GameMode == 1 )
			{
				texture = (Texture2D)Resources.Load( "image/multiplay/mode_speed", typeof(Texture2D));
				Mode.renderer.material.SetTexture("_MainTex", texture );
			}
			else
			{
				texture = (Texture2D)Resources.Load( "image/multiplay/mode_item", typeof(Texture2D));
				Mode.renderer.material.SetTexture("_MainTex", texture );
			}
		}
	}

	void RefreshList () {
	}
	
	void touchArea()
	{
		// 호스트가 아닐 때는 움직일 수 없음.

		if( RushNetworkManager.Inst.RushServer.Mode == RushSessionMode.HOST )
		{
			// A non-host gets no scroll here even if the button collider was enabled through
			// ButtonReset.
			MENUScript.list.ScrollToItem( newItem.Index, 1.0f);
		}
	}

	void GameUserChanged(){
	}
}
