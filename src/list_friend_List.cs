/*
 * Controls one row of the friend list, bound to KartOptions.Instance.FriendsInfo by the row's list
 * index. Start finds the photo, unread badge, number label and touch and delete buttons among the
 * item's children, keeps them in fields, and hides the delete controls unless the friend list
 * screen is in edit mode. ResetItem refreshes a reused row, and ShowMessageCount updates the badge
 * from KartOptions.Instance.DicChatInfos. Deleting takes two steps: ShowDeleteBtn asks for
 * confirmation and stores the id in KartOptions.Instance.DeleteFriendID, then the static
 * DeleteFriend sends the request for that id.
 */
using UnityEngine;

public class list_friend_List : MonoBehaviour {

	private IUIListObject newItem;
	/// <summary>
	/// Taken from FriendsInfo at this row's index; the else branch of ResetItem keeps it, so photo
	/// lookups there follow this id rather than the index.
	/// </summary>
	public int userid;
	private string language;
	private UIButton delete;
	private UIButton deleteBtn;
	private GameObject showMessage;
	private AutoSprite sbg;
	private SpriteText st;
	private SpriteText num;
	private AutoSprite s;
	private bool IsResetItem = false;
	
	void Start () {
		
		GameObject listObj= transform.parent.gameObject;
		newItem= (IUIListObject)listObj.GetComponent( typeof( IUIListObject ) );
		userid = KartOptions.Instance.FriendsInfo[newItem.Index].UserID;
		Component[] btns = listObj.GetComponentsInChildren(typeof(UIButton), true);
		Component[]  autoSprite = ((IUIObject)newItem).gameObject.GetComponentsInChildren(typeof(AutoSprite),true);
		Component[] spriteText= ((IUIObject)newItem).gameObject.GetComponentsInChildren(typeof(SpriteText),true);
		language = MENUScript.LANGUAGE;
		
		for (int i = 0; i < autoSprite.Length; i++)
		{
			if(autoSprite[i].name == "photo")
			{
				s = (AutoSprite)autoSprite[i];
				Texture2D base64Image = new Texture2D(16,16);
				byte[] photoGetByte = KartOptions.Instance.GetPhoto(KartOptions.Instance.FriendsInfo[newItem.Index].photeoid,false);
				if(photoGetByte!=null && photoGetByte.Length != 0){
					base64Image.LoadImage(photoGetByte);
					s.renderer.material.SetTexture("_MainTex",base64Image);
				}
			}
			
			if(autoSprite[i].name == "mesCountbg"){
				 sbg = (AutoSprite)autoSprite[i];
				// The badge background starts hidden; ShowMessageCount shows it when there are
				// unread messages.
				sbg.gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < spriteText.Length; i++)
		{
			if(spriteText[i].name == "mesCount")
			{
				st = (SpriteText)spriteText[i];
			}	
			if(spriteText[i].name == "num")
			{
				num = (SpriteText)spriteText[i];
				// One-based position label: index 0 shows "1".
				num.Text = (newItem.Index + 1).ToString();
			}	
		}
		
		for (int i = 0; i < btns.Length; i++)
		{
			if(btns[i].name == "touch")
			{
				UIButton btn = (UIButton)btns[i];
				// The touch, delete and deletebtn buttons route callbacks to this script, and both
				// delete controls start hidden.
				btn.scriptWithMethodToInvoke=this;
			}
			if(btns[i].name == "delete")
			{
				delete = (UIButton)btns[i];
				delete.scriptWithMethodToInvoke=this;
				delete.gameObject.SetActive(false);
			}
			if(btns[i].name == "deletebtn")
			{
				deleteBtn = (UIButton)btns[i];
				deleteBtn.scriptWithMethodToInvoke=this;
				deleteBtn.gameObject.SetActive(false);
			}
		}
		
		userid = KartOptions.Instance.FriendsInfo[newItem.Index].UserID;
		
		// Rows created while the screen is in edit mode show the delete button at once.
		if(GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().isedit){
			delete.gameObject.SetActive(true);
		}
        
		ShowMessageCount();
	}
	
	// 友達を追加する
	void addFriendPlane(){
		string path = string.Format ("Prefabs/default/controller/comp_AddFriend");
		GameObject main = (GameObject)Resources.Load (path);
		Instantiate (main);
		MonoBehaviourMessage2Param<int, int> mes = (MonoBehaviourMessage2Param<int, int>) MonoBehaviourMessageFactory.Instance.GetMessage( MonoBehaviourMessageType.RUSHCLIENT_MESSAGE );
	    // Opens the add-friend window, then sends request 65 with argument 0.
	    mes.Initialize( 0, 65 );
		MonoBehaviourExCenter.Instance.SendMessage( 0,1024, mes );
	}
	public void ResetItem(){
		// A null delete means no delete button has been bound yet, so this branch rebinds the row
		// to its current index, wires the delete buttons, loads the photo and hides the badge
		// background.
		if(delete == null ){
		GameObject listObj= transform.parent.gameObject;
		newItem= (IUIListObject)listObj.GetComponent( typeof( IUIListObject ) );
		userid = KartOptions.Instance.FriendsInfo[newItem.Index].UserID;
		Component[] btns = listObj.GetComponentsInChildren(typeof(UIButton), true);
		for (int i = 0; i < btns.Length; i++)
		{
			if(btns[i].name == "delete")
			{
				delete = (UIButton)btns[i];
				delete.scriptWithMethodToInvoke=this;
				delete.gameObject.SetActive(false);
			}
			if(btns[i].name == "deletebtn")
			{
				deleteBtn = (UIButton)btns[i];
				deleteBtn.scriptWithMethodToInvoke=this;
				deleteBtn.gameObject.SetActive(false);
			}
		}
		
		Component[] autoSprite = listObj.GetComponentsInChildren(typeof(AutoSprite),true);
		for (int i = 0; i < autoSprite.Length; i++)
		{
			if(autoSprite[i].name == "photo")
			{
				s = (AutoSprite)autoSprite[i];
				Texture2D base64Image = new Texture2D(16,16);
				for(int j=0;j<KartOptions.Instance.FriendsInfo.Count;j++){
					if(KartOptions.Instance.FriendsInfo[j].UserID == userid)
					{
						byte[] photoGetByte = KartOptions.Instance.GetPhoto(KartOptions.Instance.FriendsInfo[j].photeoid,false);
						if(photoGetByte!=null && photoGetByte.Length != 0){
							base64Image.LoadImage(photoGetByte);
							s.renderer.material.SetTexture("_MainTex",base64Image);
						}
					}
				}
			}
			
			if(autoSprite[i].name == "mesCountbg"){
				 sbg = (AutoSprite)autoSprite[i];
				sbg.gameObject.SetActive(false);
			}
		}
		} else {
				// For an already bound row, the photo is reloaded for the cached userid by
				// searching FriendsInfo, and the delete button and badge are hidden; deleteBtn is
				// left as it is.
				Texture2D base64Image = new Texture2D(16,16);
				for(int i=0;i<KartOptions.Instance.FriendsInfo.Count;i++){
					if(KartOptions.Instance.FriendsInfo[i].UserID == userid)
					{
						byte[] photoGetByte = KartOptions.Instance.GetPhoto(KartOptions.Instance.FriendsInfo[i].photeoid,false);
						if(photoGetByte!=null && photoGetByte.Length != 0){
							base64Image.LoadImage(photoGetByte);
							s.renderer.material.SetTexture("_MainTex",base64Image);
						}
					}
				}

			delete.gameObject.SetActive(false);
			sbg.gameObject.SetActive(false);
			}
		ShowMessageCount();
	}
	
	private void showFriend(){
		string path = string.Format ("Prefabs/default/controller/comp_friend_chat");
		GameObject main = (GameObject)Resources.Load (path);
		GameObject mes = (GameObject)Instantiate (main);
		mes.GetComponentInChildren<comp_friend_chat>().friendUserId = userid;
		// The name and photo come from FriendsInfo at this row's index, not from a search by user
		// id.
		mes.GetComponentInChildren<comp_friend_chat>().friendname.Text = KartOptions.Instance.FriendsInfo[newItem.Index].UserName;
		Texture2D Friendphoto =new Texture2D(16,16);
		byte[] photoGetByte = KartOptions.Instance.GetPhoto (KartOptions.Instance.FriendsInfo[newItem.Index].photeoid, false);
		Friendphoto.LoadImage (photoGetByte);
		mes.GetComponentInChildren<comp_friend_chat>().userImg = Friendphoto;
	}
	
	public void ShowPhoto(int userId_){
		// Only the row whose cached userid matches reloads its photo, which it reads from
		// FriendsInfo at the row's index.
		if(userId_ == userid){
			byte[] photoGetByte = KartOptions.Instance.GetPhoto(KartOptions.Instance.FriendsInfo[newItem.Index].photeoid,false);
			if(photoGetByte.Length != 0){
				Texture2D base64Image = new Texture2D(16,16);
				base64Image.LoadImage(photoGetByte);
				s.renderer.material.SetTexture("_MainTex",base64Image);
			}
		}
	}
	
	private void ShowDeleteBtn(){
		// Any earlier id is cleared first, so when no FriendsInfo entry matches userid,
		// DeleteFriend sends nothing.
		KartOptions.Instance.DeleteFriendID = 0;
		for(int i = 0 ; i < KartOptions.Instance.FriendsInfo.Count ; i++){
			if(KartOptions.Instance.FriendsInfo[i].UserID==userid){
				string message = string.Format(SysTextManager.Inst.GetText("DELETE_FRIEND_INFO"),KartOptions.Instance.FriendsInfo[i].UserName);
				popupManager.Instance.ShowPurchaseMessageBox(1, string.Empty, message, "DeleteFriend");
				KartOptions.Instance.DeleteFriendID = userid;
			}
		}
	}
	
	public void ShowDelete(){
		if(delete!=null){
			delete.gameObject.SetActive(true);
		}
	}
	
	public void ShowMessageCount(){
		if(KartOptions.Instance.DicChatInfos.ContainsKey(userid)){
			int chatNum=0;
			// Counts the entries whose isRead is false. Example: three messages with only the
			// first and last unread give a badge of "2". Without an entry for userid, the badge is
			// left unchanged.
			for(int i=0;i<KartOptions.Instance.DicChatInfos[userid].Count;i++){
				if(KartOptions.Instance.DicChatInfos[userid][i].isRead==false){
					chatNum=chatNum+1;
				}
			}
			if(chatNum!=0){
				sbg.gameObject.SetActive(true);
				
				// When no mesCount text was found, the background still shows, without a number.
				if(st ==null){
					return;
				}
				st.Text = chatNum.ToString();
			}
			else{
				sbg.gameObject.SetActive(false);
			}
		}
	}
	
	public void ResetNum(){
		if(newItem != null){
		// Rewrites the one-based number after the row's index changes.
		num.Text = (newItem.Index + 1).ToString();
		}
	}
	
	public void HiddenDelete(){
		if(delete!=null){
			delete.gameObject.SetActive(false);
		}
	}
	
	public static void DeleteFriend(){
		// An id of zero means no delete is pending; otherwise request 68 goes out with the stored
		// id and the wait prefab plays.
		if(KartOptions.Instance.DeleteFriendID != 0){
			MonoBehaviourMessage2Param<int, int> mes = (MonoBehaviourMessage2Param<int, int>) MonoBehaviourMessageFactory.Instance.GetMessage( MonoBehaviourMessageType.RUSHCLIENT_MESSAGE );
			mes.Initialize( KartOptions.Instance.DeleteFriendID, 68 );//友人削除
			MonoBehaviourExCenter.Instance.SendMessage( 0,1024, mes );
			MENUScript.playPrefab("ui_login_wait");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
