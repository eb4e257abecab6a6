/*
 * Fills one row of the find-friend results from KartOptions.Instance.FindFriendInfos at the row's
 * list index: photo, user name in the current language's font, and the close button wired to this
 * script. addFriend sends an add-friend request for the user id that Start caches last.
 */
using UnityEngine;

public class list_find_friend_menu_front : MonoBehaviour {
	
	
	private IUIListObject newItem ;
	private int userid;
	private string language;
	// Use this for initialization
	void Start () {
		GameObject listObj= transform.parent.gameObject;
		newItem= (IUIListObject)listObj.GetComponent( typeof( IUIListObject ) );
		Component[] btns = listObj.GetComponentsInChildren(typeof(UIButton), true);
		Component[]  autoSprite = ((IUIObject)newItem).gameObject.GetComponentsInChildren(typeof(AutoSprite),true);
		Component[] spriteText= ((IUIObject)newItem).gameObject.GetComponentsInChildren(typeof(SpriteText),true);
			language =MENUScript.LANGUAGE;
		  for (int i = 0; i < autoSprite.Length; i++)
        {
			if(autoSprite[i].name == "photobg")
			{
				AutoSprite asp = (AutoSprite)autoSprite[i];
				// LoadImage resizes the 16x16 placeholder to the decoded photo; with an empty
				// photo array the sprite is left unchanged.
				if(  KartOptions.Instance.FindFriendInfos[newItem.Index].UserPhoto.Length!=0){
					Texture2D tx2dRadar_ =new Texture2D(16,16);
					tx2dRadar_.LoadImage( KartOptions.Instance.FindFriendInfos[newItem.Index].UserPhoto);
					if(tx2dRadar_!=null)
					{
						asp.renderer.material.SetTexture("_MainTex",tx2dRadar_);
					}
				}
			}
		}
			
		for (int i = 0; i < spriteText.Length; i++)
        {
			if(spriteText[i].name == "userName")
			{
				SpriteText st_ = (SpriteText)spriteText[i];
				st_ = fontManager.changeFont(st_,language,"shadow");
				st_.Text = KartOptions.Instance.FindFriendInfos[newItem.Index].UserName;
			}
		}
			
		  for (int i = 0; i < btns.Length; i++)
        {
			if(btns[i].name == "closeBtn")
			{
				UIButton btn = (UIButton)btns[i];
				// Callbacks from the close button are routed to this script.
				btn.scriptWithMethodToInvoke=this;
			} 
		}
		// userid is read only here, so addFriend sends a valid id only after Start has run.
		userid = KartOptions.Instance.FindFriendInfos[newItem.Index].UserId;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	private void addFriend(){
		MonoBehaviourMessage2Param<int ,int> msg2 = (MonoBehaviourMessage2Param<int, int>) MonoBehaviourMessageFactory.Instance.GetMessage( MonoBehaviourMessageType.RUSHCLIENT_MESSAGE );
        msg2.Initialize( userid, 66 );//友人追加
        MonoBehaviourExCenter.Instance.SendMessage( 0,1024, msg2 );
	}
}
