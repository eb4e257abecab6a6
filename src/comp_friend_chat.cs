/*
 * Runs one friend's chat panel. On start it finds the photo and glove sprites under the parent
 * object and fills in the friend's name, points, picture and kart look from
 * KartOptions.Instance.FriendsInfo. It then builds one list row per stored message for that friend
 * and marks each as read. Update copies the text field into allText every frame, and sendMessage
 * sends that copy through MonoBehaviourExCenter. changeUpBtn and changeDownBtn step to the
 * neighbouring conversation key and repeat the same header and list refresh, which relies on the
 * sprites Start found, while ShowMessage rebuilds or appends rows only for the friend shown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class comp_friend_chat : MonoBehaviour
{
	/// <summary>
	/// Holds the input prompt: Update sets it to SEND_MSG_NEEDINPUT while the field is empty, and
	/// sendMessage blanks it after a send.
	/// </summary>
	public SpriteText sendText;

	public SpriteText sendInfo;

	public Texture userImg;

	/// <summary>
	/// Key into both FriendsInfo (matched on UserID) and DicChatInfos; changeUpBtn and
	/// changeDownBtn overwrite it, so every later lookup follows the newly chosen friend.
	/// </summary>
	public int friendUserId;

	public UIScrollList list;

	public SpriteText count;

	public SpriteText friendname;

	public int haveNewMsgFriend;

	public UITextField textField;

	/// <summary>
	/// Photo sprite found by name in Start; changeUpBtn and changeDownBtn write textures to it, so
	/// they rely on Start having run and found a child named photo.
	/// </summary>
	private AutoSprite s;

	/// <summary>
	/// Glove sprite found by name in Start and reused when switching friends.
	/// </summary>
	private AutoSprite glove;

	/// <summary>
	/// The photo texture this component created last; it is destroyed whenever a new photo replaces
	/// it, so only one decoded photo is held at a time.
	/// </summary>
	private Texture2D photoTexture;

	/// <summary>
	/// Last non-empty text read from the field, or empty; sendMessage sends this rather than
	/// reading the field itself.
	/// </summary>
	private string allText = string.Empty;

	/// <summary>
	/// Passed by reference to every GetInputText call.
	/// </summary>
	private KEYBOARD_INFO kbInfo = default(KEYBOARD_INFO);

	/// <summary>
	/// Static, so it outlives this panel; closeBtn clears it and, when it is set, brings the speed
	/// champion rank view back.
	/// </summary>
	public static bool speedChampion = false;

	private void Start()
	{
		// The true argument includes inactive children, so sprites hidden at start are still
		// found.
		Component[] componentsInChildren = base.gameObject.transform.parent.GetComponentsInChildren(typeof(AutoSprite), true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AutoSprite autoSprite = (AutoSprite)componentsInChildren[i];
			if (autoSprite.name == "photo")
			{
				this.s = autoSprite;
				for (int j = 0; j < KartOptions.Instance.FriendsInfo.Count; j++)
				{
					if (KartOptions.Instance.FriendsInfo[j].UserID == this.friendUserId)
					{
						this.count.Text = KartOptions.Instance.FriendsInfo[j].point.ToString();
						this.friendname.Text = KartOptions.Instance.FriendsInfo[j].UserName;
						// A photo is loaded only for a positive id; otherwise the sprite keeps
						// whatever texture it already has.
						if (KartOptions.Instance.FriendsInfo[j].photeoid > 0L)
						{
							// The 16x16 size is only a starting size; LoadImage replaces it with
							// the decoded image's size.
							Texture2D texture2D = new Texture2D(16, 16);
							texture2D.LoadImage(KartOptions.Instance.GetPhoto(KartOptions.Instance.FriendsInfo[j].photeoid, false));
							this.s.renderer.material.SetTexture("_MainTex", texture2D);
							if (this.photoTexture != null)
							{
								UnityEngine.Object.Destroy(this.photoTexture);
							}
							this.photoTexture = texture2D;
						}
					}
				}
			}
			else if (autoSprite.name == "glove_img")
			{
				this.glove = autoSprite;
				for (int k = 0; k < KartOptions.Instance.FriendsInfo.Count; k++)
				{
					if (KartOptions.Instance.FriendsInfo[k].UserID == this.friendUserId)
					{
						// The glove image path is derived from the friend's rp value by
						// KartManager.GetMyGloveImagePath.
						Texture tex = (Texture2D)Resources.Load(KartManager.GetMyGloveImagePath(KartOptions.Instance.FriendsInfo[k].rp), typeof(Texture2D));
						this.glove.renderer.material.SetTexture("_MainTex", tex);
					}
				}
			}
		}
		if (KartOptions.Instance.DicChatInfos.ContainsKey(this.friendUserId))
		{
			for (int l = 0; l < KartOptions.Instance.DicChatInfos[this.friendUserId].Count; l++)
			{
				// One list_message row is created for each stored message, so the row count equals
				// the message count.
				string path = string.Format("Prefabs/default/list/list_message", new object[0]);
				GameObject gameObject = (GameObject)Resources.Load(path);
				this.list.CreateItem(gameObject);
				// The message is read out, its isRead flag set and stored back at the same index,
				// so the flag is kept in the list even if MessageInfo is copied on read.
				MessageInfo value = KartOptions.Instance.DicChatInfos[this.friendUserId][l];
				value.isRead = true;
				KartOptions.Instance.DicChatInfos[this.friendUserId][l] = value;
			}
			// The friend list panel, when it exists, recounts unread messages now that these are
			// marked read; the null check lets the chat panel run without it.
			if (GameObject.Find("comp_friendList(Clone)/_script") != null)
			{
				GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
			}
			// Scrolls to the last row, the newest message; with 3 messages that is index 2.
			this.list.ScrollToItem(KartOptions.Instance.DicChatInfos[this.friendUserId].Count - 1, 0f);
		}
		// The kart preview is set from the friend's kart, character and four item values, each
		// narrowed to a byte.
		for (int m = 0; m < KartOptions.Instance.FriendsInfo.Count; m++)
		{
			if (KartOptions.Instance.FriendsInfo[m].UserID == this.friendUserId)
			{
				ChatKartView.Instance.ChangeKartCharacter((byte)KartOptions.Instance.FriendsInfo[m].kart, (byte)KartOptions.Instance.FriendsInfo[m].character, (byte)KartOptions.Instance.FriendsInfo[m].itemHand, (byte)KartOptions.Instance.FriendsInfo[m].itemHead, (byte)KartOptions.Instance.FriendsInfo[m].itemFace, (byte)KartOptions.Instance.FriendsInfo[m].itemKart);
				ChatKartView.Instance.Show();
			}
		}
	}

	private void Update()
	{
		// While the field is empty the prompt text is shown, and allText is cleared.
		if (this.textField.GetInputText(ref this.kbInfo) == string.Empty)
		{
			this.sendText.Text = SysTextManager.Inst.GetText("SEND_MSG_NEEDINPUT");
			this.allText = string.Empty;
		}
		else
		{
			// sendMessage reads allText, so it always reflects the field as of the last frame.
			this.allText = this.textField.GetInputText(ref this.kbInfo);
		}
	}

	/// <summary>
	/// Cuts str to at most len units, counting a char above 255 as 2 and any other as 1, but only
	/// when Encoding.Default reports more than len bytes. Once past that check, for "ab" followed
	/// by two chars above 255 with len 3, units run 1, 2, 4: the third char exceeds 3, cut stays 2
	/// and "ab" is returned. When the loop ends without exceeding len, cut equals str.Length and
	/// the whole string comes back.
	/// </summary>
	private string GetString(string str, int len)
	{
		string text = string.Empty;
		int byteCount = Encoding.Default.GetByteCount(str);
		int length = str.Length;
		int units = 0;
		int cut = 0;
		if (byteCount > len)
		{
			for (int i = 0; i < length; i++)
			{
				if (str[i] > 255)
				{
					units += 2;
				}
				else
				{
					units++;
				}
				// cut is left at the index of the char that overflowed, so that char is excluded.
				if (units > len)
				{
					cut = i;
					break;
				}
				cut = i + 1;
			}
			if (cut >= 0)
			{
				text = str.Substring(0, cut);
			}
		}
		else
		{
			text = str;
		}
		return text;
	}

	/// <summary>
	/// Sends only while the game server is connected and a game session exists; otherwise it shows
	/// a network error with a TryReconnect action and resets both login and game state.
	/// </summary>
	private void sendMessage()
	{
		if (RushServer.Inst.IsGameConn() && RushServerInfo.serverInfo.IsGetSession(RushServerType.TYPE_GAME))
		{
			// The 32 limit is on string.Length, so it counts chars, not bytes; a 33-char message
			// is refused with SEND_MESSAGE_LONG.
			if (this.allText.Length > 32)
			{
				popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("SEND_MESSAGE_LONG"));
			}
			else if (this.allText == string.Empty)
			{
				popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("SEND_MESSAGE_NO"));
			}
			else
			{
				MonoBehaviourMessage3Param<int, string, int> monoBehaviourMessage3Param = (MonoBehaviourMessage3Param<int, string, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.CHATMESSAGE_MESSAGE);
				// The message carries the friend's id, the text and the fixed value 71, and is
				// dispatched with the same 0 and 1024 arguments GiftFriendPower uses.
				monoBehaviourMessage3Param.Initialize(this.friendUserId, this.allText, 71);
				MonoBehaviourExCenter.Instance.SendMessage(0, 1024, monoBehaviourMessage3Param);
				// All text is cleared after sending; on the next frame Update finds the field
				// empty and shows the prompt again.
				this.sendInfo.text = string.Empty;
				this.sendText.Text = string.Empty;
				this.allText = string.Empty;
				this.textField.Text = string.Empty;
			}
		}
		else
		{
			popupManager.Instance.ShowMessageBox(2, string.Empty, SysTextManager.Inst.GetText("COMMON_ERROR_NETWORK"), "TryReconnect");
			RushServerInfo.serverInfo.ResetLogin();
			RushServerInfo.serverInfo.ResetGame();
		}
	}

	private void closeBtn()
	{
		// Destroying the parent removes the whole chat panel; Unity defers the destruction to the
		// end of the frame, so the rest of this method still runs.
		UnityEngine.Object.Destroy(base.gameObject.transform.parent.gameObject);
		if (comp_friend_chat.speedChampion)
		{
			comp_friend_chat.speedChampion = false;
			// The rank view is only reactivated and reinitialised when both references exist; the
			// flag is cleared either way.
			if (KartOptions.Instance.speedChampionRank != null && KartOptions.Instance.speedChampionRankScript != null)
			{
				KartOptions.Instance.speedChampionRank.SetActive(true);
				KartOptions.Instance.speedChampionRankScript.initPlayer();
			}
		}
	}

	private void changeUpBtn()
	{
		// Conversation keys are copied into a list so they can be indexed; their order is the
		// dictionary's enumeration order.
		List<int> list = new List<int>(KartOptions.Instance.DicChatInfos.Keys);
		if (list.Count == 0)
		{
			return;
		}
		int num = this.friendUserId;
		// The current conversation is found by the UserId of its first message rather than by key,
		// and the one before it is chosen, wrapping around: with keys 5, 8 and 12 and the current
		// friend at index 0, num becomes 12. If no conversation matches, num stays the current
		// friend.
		for (int i = 0; i < KartOptions.Instance.DicChatInfos.Count; i++)
		{
			if (KartOptions.Instance.DicChatInfos[list[i]][0].UserId == this.friendUserId)
			{
				if (i - 1 == -1)
				{
					num = list[list.Count - 1];
				}
				else
				{
					num = list[i - 1];
				}
			}
		}
		// Setting friendUserId here makes ShowMessage and sendMessage follow the new friend.
		this.friendUserId = num;
		for (int j = 0; j < KartOptions.Instance.FriendsInfo.Count; j++)
		{
			if (this.friendUserId == KartOptions.Instance.FriendsInfo[j].UserID)
			{
				this.friendname.Text = KartOptions.Instance.FriendsInfo[j].UserName;
				this.count.Text = KartOptions.Instance.FriendsInfo[j].point.ToString();
				long photeoid = KartOptions.Instance.FriendsInfo[j].photeoid;
				// Here any non-zero photo id loads a photo, and a zero id falls back to the
				// image/character/dao texture, so the previous friend's picture is replaced either
				// way.
				if (photeoid != 0L)
				{
					Texture2D texture2D = new Texture2D(16, 16);
					texture2D.LoadImage(KartOptions.Instance.GetPhoto(photeoid, false));
					this.s.renderer.material.SetTexture("_MainTex", texture2D);
					if (this.photoTexture != null)
					{
						UnityEngine.Object.Destroy(this.photoTexture);
					}
					this.photoTexture = texture2D;
				}
				else
				{
					string path = string.Format("image/character/dao", new object[0]);
					Texture tex = (Texture)Resources.Load(path);
					this.s.renderer.material.SetTexture("_MainTex", tex);
				}
				Texture tex2 = (Texture2D)Resources.Load(KartManager.GetMyGloveImagePath(KartOptions.Instance.FriendsInfo[j].rp), typeof(Texture2D));
				this.glove.renderer.material.SetTexture("_MainTex", tex2);
				ChatKartView.Instance.ChangeKartCharacter((byte)KartOptions.Instance.FriendsInfo[j].kart, (byte)KartOptions.Instance.FriendsInfo[j].character, (byte)KartOptions.Instance.FriendsInfo[j].itemHand, (byte)KartOptions.Instance.FriendsInfo[j].itemHead, (byte)KartOptions.Instance.FriendsInfo[j].itemFace, (byte)KartOptions.Instance.FriendsInfo[j].itemKart);
				ChatKartView.Instance.Show();
			}
		}
		// num is checked as a key first, since the dictionary indexer throws on a missing key
		// rather than returning null.
		if (KartOptions.Instance.DicChatInfos.ContainsKey(num) && KartOptions.Instance.DicChatInfos[num] != null)
		{
			// The list is emptied before rows for the new conversation are added, and each message
			// is marked read as in Start.
			this.list.ClearList(true);
			for (int k = 0; k < KartOptions.Instance.DicChatInfos[num].Count; k++)
			{
				string path2 = string.Format("Prefabs/default/list/list_message", new object[0]);
				GameObject gameObject = (GameObject)Resources.Load(path2);
				this.list.CreateItem(gameObject, num);
				MessageInfo value = KartOptions.Instance.DicChatInfos[num][k];
				value.isRead = true;
				KartOptions.Instance.DicChatInfos[num][k] = value;
			}
			if (GameObject.Find("comp_friendList(Clone)/_script") != null)
			{
				GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
			}
			this.list.ScrollToItem(KartOptions.Instance.DicChatInfos[num].Count - 1, 0f);
		}
	}

	/// <summary>
	/// Same steps as changeUpBtn, but it moves to the next conversation key instead of the previous
	/// one.
	/// </summary>
	private void changeDownBtn()
	{
		List<int> list = new List<int>(KartOptions.Instance.DicChatInfos.Keys);
		if (list.Count == 0)
		{
			return;
		}
		int num = this.friendUserId;
		for (int i = 0; i < KartOptions.Instance.DicChatInfos.Count; i++)
		{
			if (KartOptions.Instance.DicChatInfos[list[i]][0].UserId == this.friendUserId)
			{
				// Wraps to the first key: with keys 5, 8 and 12 and the current friend at index 2,
				// i + 1 is 3, not below the count, so num becomes 5.
				if (i + 1 >= list.Count)
				{
					num = list[0];
				}
				else
				{
					num = list[i + 1];
				}
			}
		}
		this.friendUserId = num;
		for (int j = 0; j < KartOptions.Instance.FriendsInfo.Count; j++)
		{
			if (this.friendUserId == KartOptions.Instance.FriendsInfo[j].UserID)
			{
				this.friendname.Text = KartOptions.Instance.FriendsInfo[j].UserName;
				this.count.Text = KartOptions.Instance.FriendsInfo[j].point.ToString();
				long photeoid = KartOptions.Instance.FriendsInfo[j].photeoid;
				if (photeoid != 0L)
				{
					Texture2D texture2D = new Texture2D(16, 16);
					texture2D.LoadImage(KartOptions.Instance.GetPhoto(photeoid, false));
					this.s.renderer.material.SetTexture("_MainTex", texture2D);
					if (this.photoTexture != null)
					{
						UnityEngine.Object.Destroy(this.photoTexture);
					}
					this.photoTexture = texture2D;
				}
				else
				{
					string path = string.Format("image/character/dao", new object[0]);
					Texture tex = (Texture)Resources.Load(path);
					this.s.renderer.material.SetTexture("_MainTex", tex);
				}
				Texture tex2 = (Texture2D)Resources.Load(KartManager.GetMyGloveImagePath(KartOptions.Instance.FriendsInfo[j].rp), typeof(Texture2D));
				this.glove.renderer.material.SetTexture("_MainTex", tex2);
				ChatKartView.Instance.ChangeKartCharacter((byte)KartOptions.Instance.FriendsInfo[j].kart, (byte)KartOptions.Instance.FriendsInfo[j].character, (byte)KartOptions.Instance.FriendsInfo[j].itemHand, (byte)KartOptions.Instance.FriendsInfo[j].itemHead, (byte)KartOptions.Instance.FriendsInfo[j].itemFace, (byte)KartOptions.Instance.FriendsInfo[j].itemKart);
				ChatKartView.Instance.Show();
			}
		}
		if (KartOptions.Instance.DicChatInfos.ContainsKey(num) && KartOptions.Instance.DicChatInfos[num] != null)
		{
			this.list.ClearList(true);
			for (int k = 0; k < KartOptions.Instance.DicChatInfos[num].Count; k++)
			{
				string path2 = string.Format("Prefabs/default/list/list_message", new object[0]);
				GameObject gameObject = (GameObject)Resources.Load(path2);
				this.list.CreateItem(gameObject, num);
				MessageInfo value = KartOptions.Instance.DicChatInfos[num][k];
				value.isRead = true;
				KartOptions.Instance.DicChatInfos[num][k] = value;
			}
			if (GameObject.Find("comp_friendList(Clone)/_script") != null)
			{
				GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
			}
			this.list.ScrollToItem(KartOptions.Instance.DicChatInfos[num].Count - 1, 0f);
		}
	}

	/// <summary>
	/// Handles a message update for getMsgUserID and ignores any user other than the friend shown.
	/// A showType of -3 rebuilds the whole list, -1 appends one row for the newest message, and any
	/// other value does nothing.
	/// </summary>
	public void ShowMessage(int showType, int getMsgUserID)
	{
		if (getMsgUserID != this.friendUserId)
		{
			return;
		}
		if (showType == -3)
		{
			this.list.ClearList(true);
			if (KartOptions.Instance.DicChatInfos.ContainsKey(this.friendUserId) && KartOptions.Instance.DicChatInfos[this.friendUserId].Count != 0)
			{
				for (int i = 0; i < KartOptions.Instance.DicChatInfos[this.friendUserId].Count; i++)
				{
					string path = string.Format("Prefabs/default/list/list_message", new object[0]);
					GameObject gameObject = (GameObject)Resources.Load(path);
					this.list.CreateItem(gameObject);
					MessageInfo value = KartOptions.Instance.DicChatInfos[this.friendUserId][i];
					value.isRead = true;
					KartOptions.Instance.DicChatInfos[this.friendUserId][i] = value;
				}
				if (GameObject.Find("comp_friendList(Clone)/_script") != null)
				{
					GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
				}
				this.list.ScrollToItem(KartOptions.Instance.DicChatInfos[this.friendUserId].Count - 1, 0f);
			}
			// When the player's own CharID also has a conversation entry, the friend's list is
			// rebuilt once more with the friend's count.
			if (KartOptions.Instance.DicChatInfos.ContainsKey(KartOptions.Instance.CharID) && KartOptions.Instance.DicChatInfos.ContainsKey(this.friendUserId))
			{
				this.list.ClearList(true);
				for (int j = 0; j < KartOptions.Instance.DicChatInfos[this.friendUserId].Count; j++)
				{
					string path2 = string.Format("Prefabs/default/list/list_message", new object[0]);
					GameObject gameObject2 = (GameObject)Resources.Load(path2);
					this.list.CreateItem(gameObject2);
				}
				this.list.ScrollToItem(KartOptions.Instance.DicChatInfos[this.friendUserId].Count - 1, 0f);
			}
		}
		if (showType == -1)
		{
			// Only the newest message is added and marked read, so earlier rows are left as they
			// are; with 4 stored messages index 3 is marked.
			if (KartOptions.Instance.DicChatInfos.ContainsKey(this.friendUserId) && KartOptions.Instance.DicChatInfos[this.friendUserId].Count != 0)
			{
				string path3 = string.Format("Prefabs/default/list/list_message", new object[0]);
				GameObject gameObject3 = (GameObject)Resources.Load(path3);
				this.list.CreateItem(gameObject3);
				MessageInfo value2 = KartOptions.Instance.DicChatInfos[this.friendUserId][KartOptions.Instance.DicChatInfos[this.friendUserId].Count - 1];
				value2.isRead = true;
				KartOptions.Instance.DicChatInfos[this.friendUserId][KartOptions.Instance.DicChatInfos[this.friendUserId].Count - 1] = value2;
				if (GameObject.Find("comp_friendList(Clone)/_script") != null)
				{
					GameObject.Find("comp_friendList(Clone)/_script").GetComponent<comp_friendList>().ShowMessageCount();
				}
				this.list.ScrollToItem(KartOptions.Instance.DicChatInfos[this.friendUserId].Count - 1, 0f);
			}
			else if (KartOptions.Instance.DicChatInfos.ContainsKey(KartOptions.Instance.CharID) && KartOptions.Instance.DicChatInfos.ContainsKey(this.friendUserId))
			{
				string path4 = string.Format("Prefabs/default/list/list_message", new object[0]);
				GameObject gameObject4 = (GameObject)Resources.Load(path4);
				this.list.CreateItem(gameObject4);
				this.list.ScrollToItem(KartOptions.Instance.DicChatInfos[this.friendUserId].Count - 1, 0f);
			}
		}
	}

	/// <summary>
	/// Returns inputString unchanged when it fits in length UTF-8 bytes, otherwise its first length
	/// chars, or all of them if there are fewer. With 20 ASCII chars and length 12 the byte count
	/// 20 exceeds 12, so the first 12 chars come back; ten chars of 3 UTF-8 bytes each with length
	/// 12 exceed on bytes but are returned whole, since only 10 chars exist.
	/// </summary>
	private string MessageSubString(string inputString, int length)
	{
		if (Encoding.UTF8.GetByteCount(inputString) <= length)
		{
			return inputString;
		}
		string text = string.Empty;
		for (int i = 0; i < ((length > inputString.Length) ? inputString.Length : length); i++)
		{
			text += inputString.Substring(i, 1);
		}
		return text;
	}

	/// <summary>
	/// Sends a RUSHCLIENT_MESSAGE carrying the friend's id and the fixed value 76; no reply is
	/// handled here.
	/// </summary>
	public void GiftFriendPower()
	{
		MonoBehaviourMessage2Param<int, int> monoBehaviourMessage2Param = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		monoBehaviourMessage2Param.Initialize(this.friendUserId, 76);
		MonoBehaviourExCenter.Instance.SendMessage(0, 1024, monoBehaviourMessage2Param);
	}

	/// <summary>
	/// Only shows the NOT_OPEN message box.
	/// </summary>
	private void attackTo()
	{
		popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("NOT_OPEN"));
	}
}
