/*
 * Runs an add-friend panel that switches between a search view and a recommendation view: the up
 * and down buttons move recomBG and toggle which panel and which button is active. Each frame it
 * trims the typed search text, mirrors it into the display label and shows the friend count
 * against KartOptions.FriendTote. Search, refresh and the up button send client messages through
 * MonoBehaviourExCenter. ShowFindFriend rebuilds the search list from KartOptions.FindFriendInfos.
 */
using UnityEngine;

public class comp_AddFriend : MonoBehaviour {

	public GameObject findFriendInfo;
	public GameObject down;
	public GameObject up;
	public GameObject recomFriendInfo;
	public GameObject recomBG;
	public SpriteText findText;
	public UIScrollList list;
	public UIScrollList recomList;
	public Transform start;
	public Transform end;
	public SpriteText FriLimit_find;
	public SpriteText FriLimit_recom;
	public UITextField textField;
	public TextMesh realfindText;

	private KEYBOARD_INFO  kbInfo = new KEYBOARD_INFO();
	// Use this for initialization
	void Start () {

		// Opens in the recommendation view with the same layout upBtn sets, but without moving
		// recomBG or sending a request.
		findFriendInfo.SetActive (false);
		recomFriendInfo.SetActive (true);
		down.SetActive (true);
		up.SetActive (false);
	}
	void Update(){
	
		if (textField.GetInputText (ref kbInfo) != string.Empty) {

			// The trimmed text is written back to textField, so input past the limit is cut again
			// every frame; findText is only a scratch holder and is cleared right after.
			findText.Text = GetString (textField.text, 10);
			realfindText.text = findText.Text;
			textField.Text = findText.Text;
			findText.Text = string.Empty;

		}else{
			// With no input, the label falls back to the localized hint text, which the search
			// button does not send.
			realfindText.text = SysTextManager.Inst.GetText("FIND_FRIEND_INFO");
		}

		if(KartOptions.Instance.FriendsInfo != null){
			// Shown as count/limit, e.g. 3 friends with a limit of 20 gives "3/20"; without a
			// friend list the count reads 0.
			FriLimit_find.Text = (KartOptions.Instance.FriendsInfo.Count).ToString() + "/" + (KartOptions.Instance.FriendTote).ToString();
			FriLimit_recom.Text = (KartOptions.Instance.FriendsInfo.Count).ToString() + "/" + (KartOptions.Instance.FriendTote).ToString();

		}else{
			FriLimit_find.Text =  "0" + "/" + (KartOptions.Instance.FriendTote).ToString();
			FriLimit_recom.Text =  "0" + "/" + (KartOptions.Instance.FriendTote).ToString();
		}
	}


	/// <summary>
	/// Cuts str so its width stays within len, counting chars above 255 as 2 and others as 1; a cut
	/// is only tried when the Encoding.Default byte count exceeds len. E.g. twelve ASCII letters
	/// with len 10: the 11th letter brings the count to 11, so pos is 10 and the first ten letters
	/// are returned.
	/// </summary>
	private string GetString( string str, int len )
	{	
		
		// 返り値文字列
		string ret = string.Empty;
		
		// 引数文字列のバイト数
		int byteLen = System.Text.Encoding.Default.GetByteCount( str );
		
		// 引数文字列の文字数
		int charLen = str.Length;
		
		// バイト数を数える変数
		int byteCount = 0;
		
		// 省略文字列を取る文字数
		int pos = 0;
		
		// 引数文字列のバイト数が指定されたバイト数以下ならば、引数文字列をそのまま返す。
		if ( byteLen > len )
		{
			// 引数文字列の文字数分ループ
			for(int i=0; i<charLen; i++)
			{	// i番目の文字が全角ならばバイト数加算値に 2 を、半角ならば 1 を足す。
				if(str[i] > 255 )	//255はバイト換算の閾値
					byteCount += 2;
				else
					byteCount += 1;
				
				// バイト数を数える変数の値が、指定されたバイト数より長くなったらループを抜ける。
				if(byteCount > len)
				{
					// pos leaves out the char that overflowed, so a wide char that would cross the
					// limit is dropped whole.
					pos = i;
					break;
				}
				
				// for文で回した変数を保存
				pos = i + 1;
			}
			
			// 頭文字から０文字以上あるならば、返り値に代入
			if ( pos >= 0 )
				ret = str.Substring( 0, pos );
		}
		else
		{
			// 引数文字列のバイト数が指定されたバイト数以下ならば、引数文字列をそのまま返す。
			ret = str;
		}
		
		return ret;

	}
	public void addFriendLimit(){
		// At six or more a message replaces the offer; below that, a missing product 200 ends the
		// call with no popup.
		if (KartOptions.Instance.addfriendlimits >= 6) {
			string str = SysTextManager.Inst.GetText ("ADD_LIMIT_UP");
			popupManager.Instance.ShowMessageBox (2, str);
		} else {
			RushProduct p = shopManager.Instance.productToProductID (200);
			if (p == null)
				return;
			string str = string.Format (SysTextManager.Inst.GetText("ADD_FRIEND_LIMIT"),p.Price);
			popupManager.Instance.ShowPurchaseMessageBox (1, string.Empty, str, "AddLimit");
		}
	}
	void btn_findFriend(){
				
		if (textField.GetInputText (ref kbInfo) == string.Empty)
			return;
		KartOptions.Instance.FindName = realfindText.text;
		MonoBehaviourMessage2Param<int, int> msg = MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
		msg.Initialize (0, 64);
		MonoBehaviourExCenter.Instance.SendMessage (0, 1024, msg);
	
	}

	void closeBtn(){

		Destroy(transform.parent.gameObject);
	}

	/// <summary>
	/// Adds one row per FindFriendInfos entry, all from the same prefab; no data is set on the rows
	/// here, and an empty result leaves the list cleared.
	/// </summary>
	public void ShowFindFriend(){
		list.ClearList (true);
		for (int i = 0; i < KartOptions.Instance.FindFriendInfos.Count; i++) {
			
			var prefabIdolInforPath = string.Format("Prefabs/default/list/list_find_friend_menu_front");
			GameObject fob = (GameObject)Resources.Load (prefabIdolInforPath);
			list.CreateItem (fob);
			
		}

	}

	void refresh(){		
		MonoBehaviourMessage2Param<int, int> msg = MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
		msg.Initialize (0, 65);
		MonoBehaviourExCenter.Instance.SendMessage (0, 1024, msg);
	}

	void upBtn(){
		recomBG.transform.position = start.transform.position;
		findFriendInfo.SetActive (false);
		recomFriendInfo.SetActive (true);
		down.SetActive (true);
		up.SetActive (false);
		MonoBehaviourMessage2Param<int, int> msg = MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
		msg.Initialize (0, 65);
		MonoBehaviourExCenter.Instance.SendMessage (0, 1024, msg);
	}
	void downBtn(){
		recomBG.transform.position =end.transform.position;
		list.ClearList (true);
		findFriendInfo.SetActive (true);
		recomFriendInfo.SetActive (false);
		down.SetActive (false);
		up.SetActive (true);
	}

}
