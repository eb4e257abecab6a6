using UnityEngine;

/// <summary>
/// The main menu's friend list: one list_friend_List row per KartOptions.FriendsInfo entry, in the
/// child scroll list "friendList", an edit button for deleting friends and a button for the messages
/// of players who are not friends. It registers itself and its root with KartOptions.
/// </summary>
public class comp_friendList : MonoBehaviour
{
	public enum OPERA_TYPE { CREATE, ADD, DELETE }

	public bool isedit = false;
	UIScrollList list;

	void Awake()
	{
		GameObject go = transform.parent.gameObject;
		foreach (UIScrollList l in go.GetComponentsInChildren<UIScrollList>(true))
			if (l.name == "friendList") list = l;
		KartOptions.Instance.friendList = go;
		KartOptions.Instance.friendlist_scrpit = this;
	}

	void Start()
	{
		if (KartOptions.Instance.FriendsInfo != null) ShowMyFriend(OPERA_TYPE.CREATE, 0);
	}

	/// <summary>CREATE rebuilds every row, ADD inserts the row at location, DELETE removes it; both renumber.</summary>
	public void ShowMyFriend(OPERA_TYPE type, int location)
	{
		GameObject row = (GameObject)Resources.Load("Prefabs/default/list/list_friend_List");
		switch (type)
		{
			case OPERA_TYPE.CREATE:
				list.ClearList(true);
				for (int i = 0; i < KartOptions.Instance.FriendsInfo.Count; i++) list.CreateItem(row);
				break;
			case OPERA_TYPE.ADD:
				list.CreateItem(row, location);
				list.BroadcastMessage("ResetNum", SendMessageOptions.DontRequireReceiver);
				break;
			case OPERA_TYPE.DELETE:
				list.RemoveItem(location, true);
				list.BroadcastMessage("ResetNum", SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	/// <summary>Edit mode shows each row's delete button (list_friend_List.ShowDelete); leaving it hides them.</summary>
	void editBtn()
	{
		isedit = !isedit;
		list.BroadcastMessage(isedit ? "ShowDelete" : "HiddenDelete", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Opens the messages from players who are not friends (comp_stranger_chat), when there are any.</summary>
	void strangerBtn()
	{
		if (KartOptions.Instance.StrangerChatInfos.Count > 0) MENUScript.playPrefab("comp_stranger_chat");
	}

	/// <summary>Scrolls back to the first friend.</summary>
	public void ShowMyFriendUpper()
	{
		list.ScrollListTo(0f);
	}

	public void ShowMessageCount()
	{
		list.BroadcastMessage("ShowMessageCount", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Reloads the photo of the row of that user.</summary>
	public void ShowPhoto(int userId)
	{
		foreach (list_friend_List row in list.GetComponentsInChildren<list_friend_List>(true))
			if (row.userid == userId) row.ResetItem();
	}

	public static void sendAddLimit()
	{
		MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		msg.Initialize(0, (int)RUSH_CODE.ADD_FRIEND_LIMIT);
		MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourID.NO_TYPE, MonoBehaviourID.STAGE_CLIENT_SEND, msg);
	}
}
