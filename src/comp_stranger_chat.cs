/*
 * Runs a chat panel for strangers whose messages are kept in KartOptions.StrangerChatInfos, a
 * dictionary of message lists keyed by user id. Start opens the first entry, loads that user's
 * profile through initDetailInfo, and adds one list item per message while marking each one read.
 * The up, down and delete buttons move between keys and rebuild the list the same way.
 * friendUserId and initInfo are the shared state: clearing initInfo makes the next initDetailInfo
 * call, from a button or from Update, reload the face, points, kart and glove. ShowMessage handles
 * new or changed messages, and sendMessage sends the typed text to the server.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class comp_stranger_chat : MonoBehaviour
{
	public SpriteText sendText;
	public SpriteText Count;
	public SpriteText sendInfo;
	/// <summary>
	/// User id of the stranger on screen; it is also the key for the StrangerChatInfos and
	/// StrangersInfos lookups.
	/// </summary>
	public int friendUserId;
	
	public UIScrollList list;
	public UITextField textField;
	public SpriteText friendname;

	/// <summary>
	/// False means the profile display is stale; both branches of initDetailInfo set it to true, so
	/// the profile only reloads after it is reset.
	/// </summary>
	private bool initInfo = false;
	private AutoSprite head = null;
	private AutoSprite glove = null;
	/// <summary>
	/// Texture built from face bytes and owned by this component; an older one is destroyed when
	/// replaced, and the last one is destroyed in OnDestroy.
	/// </summary>
	private Texture2D faceTexture = null;
	
	/// <summary>
	/// Current input text, refreshed each frame by Update and read by sendMessage.
	/// </summary>
	string allText = string.Empty;
	KEYBOARD_INFO kbInfo = new KEYBOARD_INFO();

	void Start()
	{
		// Needs at least one entry, since keys[0] and its first message are read with no check;
		// the user id comes from that message rather than from the key.
		List<int> keys = new List<int>(KartOptions.Instance.StrangerChatInfos.Keys);
		
		friendUserId = KartOptions.Instance.StrangerChatInfos[keys[0]][0].UserId;
		friendname.Text = KartOptions.Instance.StrangerChatInfos[keys[0]][0].UserName;

		// Despite the variable name, this collects AutoSprites; head and glove stay null when
		// those children are missing, and initDetailInfo then skips them.
		Component[] spriteTextArray = gameObject.transform.parent.GetComponentsInChildren(typeof(AutoSprite), true);
		for(int i = 0; i < spriteTextArray.Length; i++)
		{
			if(spriteTextArray[i].name == "photo")
			{
				head = spriteTextArray[i] as AutoSprite;
			}
			else if(spriteTextArray[i].name == "glove_img")
			{
				glove = spriteTextArray[i] as AutoSprite;
			}
		}

		initDetailInfo();

		if(KartOptions.Instance.StrangerChatInfos.ContainsKey(friendUserId))
		{
			// Each entry is copied, flagged read and stored back, so the stored element carries
			// isRead whether MessageInfo is a struct or a class.
			for (int i = 0; i < KartOptions.Instance.StrangerChatInfos[friendUserId].Count; i++)
			{
				string connPath = string.Format("Prefabs/default/list/list_message_get");		
				GameObject comppath = (GameObject)Resources.Load(connPath);
				list.CreateItem(comppath);

				MessageInfo tMsgInfo = KartOptions.Instance.StrangerChatInfos[friendUserId][i];
				tMsgInfo.isRead = true;
				KartOptions.Instance.StrangerChatInfos[friendUserId][i] = tMsgInfo;
			}
			
			// Refreshes the friend list's unread counts only when that panel is open.
			if(GameObject.Find("comp_friendList(Clone)/_script")!=null)
			{
				GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
			}
			
			// Scrolls to the last item so the newest message is visible.
			list.ScrollToItem(KartOptions.Instance.StrangerChatInfos[friendUserId].Count-1, 0.0f);
		}
	}

	void initDetailInfo()
	{
		if(!initInfo)
		{
			if(KartOptions.Instance.StrangersInfos.ContainsKey(friendUserId))
			{
				Texture2D userFaceTexture = null;
				// Face bytes replace any earlier face texture; LoadImage resizes the 16 by 16
				// placeholder to the decoded image size.
				if(KartOptions.Instance.StrangersInfos[friendUserId].FaceImg!=null)
				{
					if(KartOptions.Instance.StrangersInfos[friendUserId].FaceImg.Length>0)
					{
						if(faceTexture != null)
						{
							Destroy(faceTexture);
						}
						userFaceTexture = new Texture2D(16,16);
						faceTexture = userFaceTexture;
						userFaceTexture.LoadImage(KartOptions.Instance.StrangersInfos[friendUserId].FaceImg);
					}
				}
				
				if(head != null)
				{
					if(userFaceTexture!=null)
					{
						head.renderer.material.SetTexture("_MainTex", userFaceTexture);
					}
					else
					{
						// With no face bytes, the default character picture is used instead.
						string texPath = string.Format("image/{0}/{1}", "character", "dao");
						userFaceTexture = (Texture2D)Resources.Load(texPath, typeof(Texture2D));
						head.renderer.material.SetTexture("_MainTex", userFaceTexture);
					}
				}
				
				Count.Text = KartOptions.Instance.StrangersInfos[friendUserId].point.ToString();
				// Each profile field is cast to byte for the kart preview.
				ChatKartView.Instance.ChangeKartCharacter(
					(byte)KartOptions.Instance.StrangersInfos[friendUserId].kart,
					(byte)KartOptions.Instance.StrangersInfos[friendUserId].character,
					(byte)KartOptions.Instance.StrangersInfos[friendUserId].itemHand,
					(byte)KartOptions.Instance.StrangersInfos[friendUserId].itemHead,
					(byte)KartOptions.Instance.StrangersInfos[friendUserId].itemFace,
					(byte)KartOptions.Instance.StrangersInfos[friendUserId].itemKart);
				ChatKartView.Instance.Show();
				
				if(glove != null)
				{
					// The glove image path comes from the stranger's rp value.
					Texture2D gloveTexture = (Texture2D)Resources.Load(KartManager.GetMyGloveImagePath(KartOptions.Instance.StrangersInfos[friendUserId].rp), typeof(Texture2D));
					glove.renderer.material.SetTexture("_MainTex", gloveTexture);
				}
				
				initInfo = true;
			}
			else
			{
				// For a stranger with no profile entry, defaults are used for the face, the
				// points, every kart part and the glove, with 0 passed for the glove.
				string texPath = string.Format("image/{0}/{1}", "character", "dao");
				Texture2D userFaceTexture = (Texture2D)Resources.Load(texPath, typeof(Texture2D));
				if(head!=null)
				{
					head.renderer.material.SetTexture("_MainTex", userFaceTexture);
				}
				
				Count.Text = "0";
				
				ChatKartView.Instance.ChangeKartCharacter(0,
					0,
					(byte) ITEM_HAND.CHARACTER_DEFAULT,
					(byte) ITEM_HEAD.CHARACTER_DEFAULT,
					(byte) ITEM_FACE.CHARACTER_DEFAULT,
					(byte) ITEM_KART.KART_DEFAULT);
				
				ChatKartView.Instance.Show();
				
				if(glove != null)
				{
					Texture2D gloveTexture = (Texture2D)Resources.Load(KartManager.GetMyGloveImagePath(0), typeof(Texture2D));
					glove.renderer.material.SetTexture("_MainTex", gloveTexture);
				}
				
				initInfo = true;
			}
		}
	}

	void Update ()
	{
		// An empty input shows a hint and clears allText.
		if(textField.GetInputText(ref kbInfo) == string.Empty)
		{
			sendInfo.Text = SysTextManager.Inst.GetText("SEND_MSG_NEEDINPUT");
			allText = string.Empty;
		}
		else
		{
			// Reads the field a second time to store the non-empty text.
			allText = textField.GetInputText(ref kbInfo);			
		}

		// Does nothing once the profile is loaded; it matters after deleteBtn clears initInfo
		// without reloading, so the new stranger appears on the next frame.
		initDetailInfo();
	}
	
	/// <summary>
	/// Cuts str to at most len bytes, counting characters above 255 as two and all others as one:
	/// "ab中d" with len 3 counts 1, 2, then 4 at 中 and returns "ab". When the Default encoding's
	/// byte count is within len, the string is returned whole.
	/// </summary>
	string GetString(string str, int len)
	{
		string result = string.Empty;
		int byteLen = System.Text.Encoding.Default.GetByteCount(str);
		
		int charLen = str.Length;
		int byteCount = 0;
		int pos = 0;
		
		if(byteLen > len)
		{
			for(int i = 0; i < charLen; i++)
			{
				if(str[i] > 255)
				{
					byteCount += 2;
				}
				else
				{
					byteCount += 1;
				}
				
				if(byteCount > len)
				{
					pos = i;
					break;
				}
				pos = i + 1;
			}
			
			if(pos >= 0)
			{
				result = str.Substring(0, pos);
			}
		}
		else
		{
			result = str;
		}
		return result;
	}
	
	void sendMessage()
	{
		// Sending needs a game connection with a session; without one, an error box offers
		// TryReconnect and both login and game state are reset.
		if(RushServer.Inst.IsGameConn()&&RushServerInfo.serverInfo.IsGetSession(RushServerType.TYPE_GAME))
		{
			// The checks run in order (already a friend, too long, empty), and the first one that
			// fails shows its box and stops the send.
			for(int i = 0; i<KartOptions.Instance.FriendsInfo.Count; ++i)
			{
				if(KartOptions.Instance.FriendsInfo[i].UserID == friendUserId)
				{
					popupManager.Instance.ShowMessageBox(popupManager.MessageBoxType.BT_OK, SysTextManager.Inst.GetText("SEND_MESSAGE_ISFRIEND"));
					return;
				}
			}
			
			// The limit counts characters, not bytes, so a 33-character message is refused.
			if(allText.Length > 32)
			{
				popupManager.Instance.ShowMessageBox(popupManager.MessageBoxType.BT_OK, SysTextManager.Inst.GetText("SEND_MESSAGE_LONG"));
				return;
			}
			
			if(allText == string.Empty)
			{
				popupManager.Instance.ShowMessageBox(popupManager.MessageBoxType.BT_OK, SysTextManager.Inst.GetText("SEND_MESSAGE_NO"));
				return;
			}
			
			// Sends friendUserId and the text as a chat signal, then clears every input display so
			// the next Update sees an empty field.
			MonoBehaviourMessage3Param<int, string, int> message3 = (MonoBehaviourMessage3Param<int, string, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.CHATMESSAGE_MESSAGE);
			message3.Initialize(friendUserId, allText, (int)RushClient._SIG_ID.SIG_CHATMESSAGE);
			MonoBehaviourExCenter.Instance.SendMessage(0, (int)REQUEST_CALL_TYPE.REQUEST_CALL_TYPE_SELF, message3);
			sendInfo.text = string.Empty;
			sendText.Text = string.Empty;
			allText = string.Empty;
			textField.Text = string.Empty;
		}
		else
		{
			popupManager.Instance.ShowMessageBox(popupManager.MessageBoxType.BT_OK, string.Empty, SysTextManager.Inst.GetText("COMMON_ERROR_NETWORK"), "TryReconnect");
			RushServerInfo.serverInfo.ResetLogin();
			RushServerInfo.serverInfo.ResetGame();
		}
	}

	/// <summary>
	/// Frees the last face texture, which was created at runtime and is not released with the
	/// object.
	/// </summary>
	void OnDestroy()
	{
		if(faceTexture != null)
		{
			Destroy(faceTexture);
		}
	}

	void closeBtn()
	{
		Destroy(gameObject.transform.parent.gameObject);
	}
	
	/// <summary>
	/// Moves to the previous key and wraps around: with keys [5, 8, 9] and 5 shown, 9 is chosen. If
	/// no entry's first message matches friendUserId, the same stranger stays on screen.
	/// </summary>
	void changeUpBtn()
	{
		List<int> keys = new List<int>(KartOptions.Instance.StrangerChatInfos.Keys);
		if (keys.Count == 0)
			return;
		int newUserID = friendUserId;
		for(int i = 0; i < KartOptions.Instance.StrangerChatInfos.Count; i++)
		{
			if(KartOptions.Instance.StrangerChatInfos[keys[i]][0].UserId == friendUserId)
			{
				if(i - 1 == -1)
				{
					newUserID = keys[keys.Count-1];
				}
				else
				{
					newUserID = keys[i - 1];
				}
			}
		}
		
		// Only a real change clears initInfo, so with a single entry the profile is not reloaded.
		if(newUserID != friendUserId)
		{
			initInfo = false;
		}
		
		friendUserId = newUserID;
		friendname.Text = KartOptions.Instance.StrangerChatInfos[friendUserId][0].UserName;
		initDetailInfo();
			
		if((KartOptions.Instance.StrangerChatInfos[newUserID])!=null)
		{
			list.ClearList(true);
			for (int i = 0; i < KartOptions.Instance.StrangerChatInfos[newUserID].Count; i++)
			{
				string connPath = string.Format("Prefabs/default/list/list_message_get");		
				GameObject comppath = (GameObject)Resources.Load(connPath);
				// This overload of CreateItem also receives the user id, unlike the calls in Start
				// and ShowMessage.
				list.CreateItem(comppath, newUserID);

				MessageInfo tMsgInfo = KartOptions.Instance.StrangerChatInfos[newUserID][i];
				tMsgInfo.isRead = true;
				KartOptions.Instance.StrangerChatInfos[newUserID][i] = tMsgInfo;
			}
			
			if(GameObject.Find("comp_friendList(Clone)/_script")!=null)
			{
				GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
			}
			
			list.ScrollToItem(KartOptions.Instance.StrangerChatInfos[newUserID].Count-1, 0.0f);
		}
	}
	
	/// <summary>
	/// Removes the shown stranger; with none left the panel is destroyed, otherwise the first
	/// remaining key is shown. initDetailInfo is not called here, so Update reloads the profile on
	/// the next frame.
	/// </summary>
	void deleteBtn()
	{
		KartOptions.Instance.StrangerChatInfos.Remove(friendUserId);
		List<int> keys = new List<int>(KartOptions.Instance.StrangerChatInfos.Keys);
		if(keys.Count == 0)
		{
			Destroy(gameObject.transform.parent.gameObject);
		}
		if(keys.Count == 0)
			return;
		int newUserID = keys[0];
		friendUserId = newUserID;
		initInfo = false;
		friendname.Text = KartOptions.Instance.StrangerChatInfos[friendUserId][0].UserName;
		
		if((KartOptions.Instance.StrangerChatInfos[newUserID])!=null)
		{
			list.ClearList(true);
			for (int i = 0; i < KartOptions.Instance.StrangerChatInfos[newUserID].Count; i++)
			{
				string connPath = string.Format("Prefabs/default/list/list_message_get");		
				GameObject comppath = (GameObject)Resources.Load(connPath);
				list.CreateItem(comppath, newUserID);

				MessageInfo tMsgInfo = KartOptions.Instance.StrangerChatInfos[newUserID][i];
				tMsgInfo.isRead = true;
				KartOptions.Instance.StrangerChatInfos[newUserID][i] = tMsgInfo;
			}
			
			if(GameObject.Find("comp_friendList(Clone)/_script")!=null)
			{
				GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
			}
			
			list.ScrollToItem(KartOptions.Instance.StrangerChatInfos[newUserID].Count-1, 0.0f);
		}
	}

	/// <summary>
	/// Moves to the next key and wraps around: with keys [5, 8, 9] and 9 shown, 5 is chosen.
	/// </summary>
	void changeDownBtn()
	{
		List<int> keys = new List<int>(KartOptions.Instance.StrangerChatInfos.Keys);
		if (keys.Count == 0)
			return;
		int newUserID = friendUserId;
		for(int i = 0; i < KartOptions.Instance.StrangerChatInfos.Count; i++)
		{
			if(KartOptions.Instance.StrangerChatInfos[keys[i]][0].UserId == friendUserId)
			{
				if(i + 1 >= keys.Count)
				{
					newUserID = keys[0];
				}
				else
				{
					newUserID = keys[i + 1];
				}
			}
		}
		if(newUserID != friendUserId)
		{
			initInfo = false;
		}
		friendUserId = newUserID;
		friendname.Text = KartOptions.Instance.StrangerChatInfos[friendUserId][0].UserName;
		initDetailInfo();
		if((KartOptions.Instance.StrangerChatInfos[newUserID])!=null)
		{
			list.ClearList(true);
			for (int i = 0; i < KartOptions.Instance.StrangerChatInfos[newUserID].Count; i++)
			{
				string connPath = string.Format("Prefabs/default/list/list_message_get");		
				GameObject comppath = (GameObject)Resources.Load(connPath);
				list.CreateItem(comppath, newUserID);

				MessageInfo tMsgInfo = KartOptions.Instance.StrangerChatInfos[newUserID][i];
				tMsgInfo.isRead = true;
				KartOptions.Instance.StrangerChatInfos[newUserID][i] = tMsgInfo;
			}
			
			if(GameObject.Find("comp_friendList(Clone)/_script")!=null)
			{
				GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
			}
			
			list.ScrollToItem(KartOptions.Instance.StrangerChatInfos[newUserID].Count-1, 0.0f);
		}
	}

	/// <summary>
	/// Ignores updates for anyone but the shown stranger. A showType of -3 rebuilds the whole list
	/// and marks every message read; -1 appends one item for the newest message and marks only that
	/// one read; other values do nothing.
	/// </summary>
	public void ShowMessage(int showType, int getMsgUserID)
	{
		if(getMsgUserID != friendUserId)
			return;	
		if(showType == -3)
		{
			list.ClearList(true);
			if(KartOptions.Instance.StrangerChatInfos.ContainsKey(friendUserId) && KartOptions.Instance.StrangerChatInfos[friendUserId].Count!=0)
			{
				for (int i = 0; i < KartOptions.Instance.StrangerChatInfos[friendUserId].Count; i++)
				{
					string connPath = string.Format("Prefabs/default/list/list_message_get");		
					GameObject comppath = (GameObject)Resources.Load(connPath);
					list.CreateItem(comppath);

					MessageInfo tMsgInfo = KartOptions.Instance.StrangerChatInfos[friendUserId][i];
					tMsgInfo.isRead = true;
					KartOptions.Instance.StrangerChatInfos[friendUserId][i] = tMsgInfo;
				}
				
				if(GameObject.Find("comp_friendList(Clone)/_script")!=null)
				{
					GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
				}
				
				list.ScrollToItem(KartOptions.Instance.StrangerChatInfos[friendUserId].Count-1, 0.0f);
			}
			
			// When the dictionary also holds my own CharID, the list is rebuilt again with the
			// shown sender's count.
			if(KartOptions.Instance.StrangerChatInfos.ContainsKey(KartOptions.Instance.CharID) && KartOptions.Instance.StrangerChatInfos.ContainsKey(friendUserId))
			{
				list.ClearList(true);
				for (int i = 0; i < KartOptions.Instance.StrangerChatInfos[friendUserId].Count; i++)
				{
					string connPath = string.Format("Prefabs/default/list/list_message_get");		
					GameObject comppath = (GameObject)Resources.Load(connPath);
					list.CreateItem(comppath);
				}

				list.ScrollToItem(KartOptions.Instance.StrangerChatInfos[friendUserId].Count-1, 0.0f);
			}
		}
		
		if(showType == -1)
		{
			if(KartOptions.Instance.StrangerChatInfos.ContainsKey(friendUserId) && KartOptions.Instance.StrangerChatInfos[friendUserId].Count!=0)
			{
				string connPath = string.Format("Prefabs/default/list/list_message_get");		
				GameObject comppath = (GameObject)Resources.Load(connPath);
				list.CreateItem(comppath);

				MessageInfo tMsgInfo = KartOptions.Instance.StrangerChatInfos[friendUserId][KartOptions.Instance.StrangerChatInfos[friendUserId].Count - 1];
				tMsgInfo.isRead = true;
				KartOptions.Instance.StrangerChatInfos[friendUserId][KartOptions.Instance.StrangerChatInfos[friendUserId].Count - 1] = tMsgInfo;
				
				if(GameObject.Find("comp_friendList(Clone)/_script")!=null)
				{
					GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
				}
				
				list.ScrollToItem(KartOptions.Instance.StrangerChatInfos[friendUserId].Count-1, 0.0f);
			}
			
			else if(KartOptions.Instance.StrangerChatInfos.ContainsKey(KartOptions.Instance.CharID) && KartOptions.Instance.StrangerChatInfos.ContainsKey(friendUserId))
			{
				// Reached only when the stranger's list exists but is empty, since the first test
				// failed and this one requires the key; an item is added without marking anything
				// read.
				string connPath = string.Format("Prefabs/default/list/list_message_get");		
				GameObject comppath = (GameObject)Resources.Load(connPath);
				list.CreateItem(comppath);

				list.ScrollToItem(KartOptions.Instance.StrangerChatInfos[friendUserId].Count-1, 0.0f);
			}
		}
	}

	/// <summary>
	/// Returns inputString unchanged if its UTF-8 byte count fits within length; otherwise it keeps
	/// the first length characters, or all of them if there are fewer, so "abcdefgh" with 5 gives
	/// "abcde". Each call logs the lengths through Debug.LogError.
	/// </summary>
	string MessageSubString(string inputString, int length)
	{
		Debug.LogError(inputString + "need length" + length);
		Debug.LogError("encoding length" + System.Text.Encoding.UTF8.GetByteCount(inputString));
		
		if (System.Text.Encoding.UTF8.GetByteCount(inputString) <= length)
		{
			return inputString;
		}
		System.Text.ASCIIEncoding chnEncoder = new System.Text.ASCIIEncoding();
		string strReturn = string.Empty;
		byte[] sArry = chnEncoder.GetBytes(inputString);
		Debug.LogError(sArry.Length);
		
		for (int i = 0; i < (length > inputString.Length ? inputString.Length : length); i++)
		{
			strReturn+=inputString.Substring(i, 1);
		}
		return strReturn;
	}
	
	/// <summary>
	/// Sends a friend gift request for the shown stranger.
	/// </summary>
	public void GiftFriendPower()
	{
		MonoBehaviourMessage2Param<int, int> pos = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		pos.Initialize(friendUserId, (int)RUSH_CLIENT_MESSAGE_ID.CM_RUSH_FRIENDGIFT_REQ);
		MonoBehaviourExCenter.Instance.SendMessage(0, (int)REQUEST_CALL_TYPE.REQUEST_CALL_TYPE_SELF, pos);
	}
	
	/// <summary>
	/// Sends an add-friend request for the shown stranger; once that id is in FriendsInfo,
	/// sendMessage refuses to send chat to it.
	/// </summary>
	void addFriend()
	{
		MonoBehaviourMessage2Param<int, int> pos = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		pos.Initialize(friendUserId, (int)RushClient._SIG_ID.SIG_ADDFRIENDS);
		MonoBehaviourExCenter.Instance.SendMessage(0, (int)REQUEST_CALL_TYPE.REQUEST_CALL_TYPE_SELF, pos);
	}
}
