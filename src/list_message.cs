/*
 * Fills one row of a friend chat list from the message at
 * KartOptions.Instance.DicChatInfos[friendID][row index], where friendID is read from the open
 * chat window's comp_friend_chat component. Start does all the work once: it picks which of the
 * two buttons is active by message type, makes this script the target of "attackbtn", writes the
 * sender name and time, picks the main text, and splits the raw message into fixed slices over the
 * message2 to message5 text meshes. getpower and attack send requests through
 * MonoBehaviourExCenter, and attack relies on the group id fields that Start sets for type 1 rows.
 */
using UnityEngine;

/// <summary>
/// Drives one chat row: shows challenge or gift buttons by message type and splits long text across
/// lines.
/// </summary>
public class list_message : MonoBehaviour {
	/// <summary>
	/// Resolved from the parent object in Start; its Index picks this row's message within the
	/// friend's list.
	/// </summary>
	private IUIListObject newItem;

	/// <summary>
	/// Key into DicChatInfos; both getpower and attack reuse it, so they depend on Start having
	/// run.
	/// </summary>
	private int friendID;

	public GameObject attackBtn = null;
	public GameObject powerBtn = null;

	private SpriteText st1;
	private TextMesh st2;
	private TextMesh st3;
	private TextMesh st4;
	private TextMesh st5;
	/// <summary>
	/// Set only for type 1 rows; attack sends the integer in the accept packet and the string in
	/// the result packet.
	/// </summary>
	private int groupid;
	private string groupidString;
	// Use this for initialization
	void Start () {
	
		GameObject go = transform.parent.gameObject;
		newItem = (IUIListObject)go.GetComponent(typeof(IUIListObject));

		// The chat window is looked up by its clone name, so the row must start while that window
		// exists.
		friendID = GameObject.Find("comp_friend_chat(Clone)/_script").GetComponent<comp_friend_chat>().friendUserId;
		Debug.Log (friendID);
		// Type 0 and 4 show no buttons, 1 shows the challenge button, 2 and 3 show the gift
		// button.
		if(KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Type == 0 ||
			KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Type == 4)
		{
			powerBtn.SetActive(false);
			attackBtn.SetActive(false);
		}

		if(KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Type == 1)
		{
			powerBtn.SetActive(false);
			attackBtn.SetActive(true);
			// Type 1 messages carry the challenge group id in Par, which must parse as an integer.
			groupid = int.Parse(KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Par);
			groupidString =  KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Par;
		}
		if(KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Type == 2)
		{
			powerBtn.SetActive(true);
			attackBtn.SetActive(false);
		}
		if(KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Type == 3)
		{
			powerBtn.SetActive(true);
			attackBtn.SetActive(false);
		}
		// Buttons and the "msg" and message labels are searched under the parent object, while the
		// name and DataTime labels come from the list item's own object.
		Component[]	btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		
		Component[]	bundleSpriteTextArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren(typeof(SpriteText), true);
		Component[]	spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);		
		Component[]	spriteArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren(typeof(AutoSprite), true);
	
		// There is no break, so every child button named "attackbtn" gets this script as its
		// invoke target.
		for(int i=0;i<btnArray.Length;i++) {
			if(btnArray[i].name == "attackbtn") { 
				UIButton Btn = (UIButton)btnArray[i]; 
				Btn.scriptWithMethodToInvoke = this;	
			}
		}
		
		for(int i=0;i<bundleSpriteTextArray.Length;i++) {
			if(bundleSpriteTextArray[i].name == "name") {
				SpriteText st = (SpriteText)bundleSpriteTextArray[i];	
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, "shadow");
				st.Text = KartOptions.Instance.DicChatInfos[friendID][newItem.Index].UserName;
			}
			if(bundleSpriteTextArray[i].name == "DataTime") {
				SpriteText st = (SpriteText)bundleSpriteTextArray[i];	
				st.Text = KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Data;
			}
		}
		
		MessageInfo info = KartOptions.Instance.DicChatInfos[friendID][newItem.Index];
		
		// For types 1 to 3 the "msg" label shows a fixed system text; any other type shows the raw
		// message.
		for(int i=0;i<spriteTextArray.Length;i++) {
			if(spriteTextArray[i].name == "msg") {
				st1 = (SpriteText)spriteTextArray[i];
				if(KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Type == 1)
				{
					st1.Text = SysTextManager.Inst.GetText("ATTACK_TEXT");
				}
				else if(KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Type == 2)
				{
					st1.Text = SysTextManager.Inst.GetText("GIFT_POWER_TEXT");
				}
				else if(KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Type == 3)
				{
					st1.Text = SysTextManager.Inst.GetText("GIFT_POWER_SYSTEM");
				}
				else
				{
				st1.Text = info.Message;
				}
			} 
			
			if(spriteTextArray[i].name == "message2" && spriteTextArray[i].GetComponent<TextMesh>() != null) {
				// These labels write through the TextMesh on the same object as the found
				// SpriteText with these names.
				st2 = spriteTextArray[i].GetComponent<TextMesh>();

				// Line 2 holds characters 16 to 31; a 20-character message puts characters 16 to
				// 19 here.
				if(info.Message.Length < 16)
				{
					st2.text = "";
				}
				else if(info.Message.Length > 32 )
				{
					// A message longer than 32 gets exactly 16 characters here; at length 32 the
					// else branch also takes 16.
					st2.text = info.Message.Substring(16, 16);
				}
				else
				{
					st2.text = info.Message.Substring(16, info.Message.Length - 16);
				}
			}

			if(spriteTextArray[i].name == "message3" && spriteTextArray[i].GetComponent<TextMesh>() != null) {
				st3 = spriteTextArray[i].GetComponent<TextMesh>();
				// Line 3 holds characters 32 to 53, lines 4 and 5 hold 18 characters each from 54
				// and 72.
				if(info.Message.Length < 32)
				{
					st3.text = "";
				}
				else if(info.Message.Length > 54 )
				{
					st3.text = info.Message.Substring(32, 22);
				}
				else
				{
					st3.text = info.Message.Substring(32, info.Message.Length - 32);
				}
			}
			if(spriteTextArray[i].name == "message4" && spriteTextArray[i].GetComponent<TextMesh>() != null) {
				st4 = spriteTextArray[i].GetComponent<TextMesh>();
				if(info.Message.Length < 54)
				{
					st4.text = "";
				}
				else if(info.Message.Length > 72)
				{
					st4.text = info.Message.Substring(54, 18);
				}
				else
				{
					st4.text = info.Message.Substring(54, info.Message.Length - 54);
				}
			}
			if(spriteTextArray[i].name == "message5" && spriteTextArray[i].GetComponent<TextMesh>() != null) {
				st5 = spriteTextArray[i].GetComponent<TextMesh>();
				if(info.Message.Length < 72)
				{
					st5.text = "";
				}
				else if(info.Message.Length > 90)
				{
					st5.text = info.Message.Substring(72, 18);
				}
				else
				{
					st5.text = info.Message.Substring(72, info.Message.Length - 72);
				}
			}
		}			
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void getpower()
	{
		// The message comes from the shared factory and is initialized with the GET_GIFT_POWER
		// command before it is sent.
		MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		// The selected message index is stored for the gift request to read.
		KartOptions.Instance.messageIdx = KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Message_idx;

		msg.Initialize(0, (int)RushPacketInfo.COMMAND.GET_GIFT_POWER);
		MonoBehaviourExCenter.Instance.SendMessage(0, 1024, msg);
	}
	void attack()
	{
		// Only type 1 rows respond; on any other type the call does nothing.
		if(KartOptions.Instance.DicChatInfos[friendID][newItem.Index].Type == 1)
		{
			// The chat window is destroyed before the challenge accept packet is sent.
			Destroy(GameObject.Find("comp_friend_chat(Clone)"));

			// The accept packet takes the integer group id, while the result packet is keyed by
			// the friend id and the group id string and marked as a friend challenge.
			RushPacketFactory.Inst.getAcceptChallengePacket.inittializeData(0,0, groupid);
			RushPacketFactory.Inst.getAcceptChallengeResultPacket.keyId = friendID;
			RushPacketFactory.Inst.getAcceptChallengeResultPacket.keyGroupId = groupidString;
			RushPacketFactory.Inst.getAcceptChallengeResultPacket.type = AcceptChallengeResultPacket.FRIEND;
			MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		    msg.Initialize(0, (int)RushPacketInfo.COMMAND.REQ_ACCEPT_CHALLENGE);
		    MonoBehaviourExCenter.Instance.SendMessage(0, 1024, msg);
		}
	}
}
