/*
 * Fills one row of a stranger chat list from the message stored for the friend shown in the open
 * chat window, and points the row's attack button at this component. Start reads the row's index
 * from the parent list item and the friend id from the chat window's script. It then uses that
 * pair to index KartOptions.Instance.StrangerChatInfos for every field. The message Type picks
 * which of the two buttons is visible and what the first text line says. getpower and attack send
 * server messages for the same entry, so they depend on Start having run first.
 */
using UnityEngine;

public class list_message_get : MonoBehaviour {

	
	/// <summary>
	/// List item on the parent object; its Index selects the message within the friend's list.
	/// </summary>
	private IUIListObject newItem;
	/// <summary>
	/// Copied once in Start, so later changes to the chat window's friend are not seen by getpower
	/// or attack.
	/// </summary>
	private int friendID;

	void Start () {


		GameObject parentObj = transform.parent.gameObject;
		newItem = (IUIListObject)parentObj.GetComponent( typeof( IUIListObject ) );

		// Find looks the chat window up by its clone name, so the window must already be in the
		// scene when this row starts, or GetComponent is called on null.
		friendID = GameObject.Find ("comp_stranger_chat(Clone)/_script").GetComponent<comp_stranger_chat> ().friendUserId;
			
		Debug.Log (friendID);

		//------------------------------거절 답장 버튼------------------------------
		if (KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Type == 0
			|| KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Type == 4) {
			powerBtn.SetActive(false);
			attackBtn.SetActive(false);
		}
//-------------------------------------Attack---------------------------
		if(KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Type == 1){
			powerBtn.SetActive(false);
			attackBtn.SetActive(true);//수락
			// Par is kept both parsed and as text: attack sends the number in the accept packet
			// and the string in the result packet. int.Parse throws if Par is not an integer,
			// which stops the rest of Start.
			groupid = int.Parse(KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Par);

			groupidString = KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Par;

		}
	//------------------------------파워받기 버튼------------------------------
		if (KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Type == 2) {
			powerBtn.SetActive(true);
			attackBtn.SetActive(false);

		}

		if (KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Type == 3) {
			powerBtn.SetActive(true);
			attackBtn.SetActive(false);

		}
		// Buttons and the sliced message lines are searched under the parent object, while name
		// and date are searched under the list item's own object.
		Component[] buttonArray = parentObj.GetComponentsInChildren( typeof( UIButton ), true ); // 버튼
		Component[] spriteTextArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren( typeof( SpriteText ), true );
		Component[] SpritetextViewer = parentObj.GetComponentsInChildren( typeof( SpriteText ), true );

		Component[] spriteArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren( typeof( AutoSprite ), true );
		

		
				
		// Only buttons named attackbtn are pointed at this script; other buttons keep their own
		// target.
		for ( int i = 0 ; i < buttonArray.Length ; ++ i )
		{
			if( buttonArray[ i ].name == "attackbtn" )
			{
				UIButton newButton = (UIButton)buttonArray[ i ];
				newButton.scriptWithMethodToInvoke = this;
			}
		}

		for ( int i = 0 ; i < spriteTextArray.Length ; ++ i )
		{

			if( spriteTextArray[ i ].name == "name" )
			{
				SpriteText mapText = (SpriteText)spriteTextArray[ i ];
				mapText = fontManager.changeFont( mapText, MENUScript.LANGUAGE, "shadow" );
				mapText.Text = KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].UserName;

			
			}
			if( spriteTextArray[ i ].name == "DataTime" )
			{
				SpriteText mapText = (SpriteText)spriteTextArray[ i ];
				mapText.Text = KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Data;
			
			}

		}
		// Fetched once here for the line slicing below; the msg branch still indexes the table on
		// each test.
		MessageInfo messageInfo = KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index];//대화창 단어 분할
		for ( int i = 0 ; i < SpritetextViewer.Length ; ++ i ) {
			
			if( SpritetextViewer[ i ].name == "msg")
			{
				// The msg line gets a fixed text for types 1, 2 and 3, and the whole message
				// otherwise, not only its first 16 characters.
				st1 = (SpriteText)SpritetextViewer[ i ];
				if(KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Type == 1)
				{
					st1.Text = SysTextManager.Inst.GetText("ATTACK_TEXT");
				}
				else if(KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Type == 2)
				{
					st1.Text = SysTextManager.Inst.GetText("GIFT_POWER_TEXT");
				}
				else if(KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Type == 3)
				{
					st1.Text = SysTextManager.Inst.GetText("GIFT_POWER_SYSTEM");
				}
				else
				{
					st1.Text = messageInfo.Message;
				}
			}
			if( SpritetextViewer[ i ].name == "message2" && SpritetextViewer[ i ].GetComponent<TextMesh>() != null)
			{
				st2 = SpritetextViewer[ i ].GetComponent<TextMesh>();
				// The lines take fixed slices of the message: 16..31, 32..53, 54..71 and 72..89. A
				// 40-character message fills line 2 with characters 16..31 and line 3 with 32..39.
				if(messageInfo.Message.Length<16)
				{
					st2.text = "";
				}
				else if(messageInfo.Message.Length>32)
				{
					// A length of exactly 32 goes to the else branch instead, whose Substring(16,
					// 16) gives the same slice.
					st2.text = messageInfo.Message.Substring(16,16);
				}
				else
				{
					st2.text = messageInfo.Message.Substring(16,messageInfo.Message.Length-16);
				}
			}
			if( SpritetextViewer[ i ].name == "message3" && SpritetextViewer[ i ].GetComponent<TextMesh>() != null)
			{
				st3 = SpritetextViewer[ i ].GetComponent<TextMesh>();
				if(messageInfo.Message.Length<32)
				{
					st3.text = "";
				}
				else if(messageInfo.Message.Length>54)
				{
					st3.text = messageInfo.Message.Substring(32,22);
				}
				else
				{
					st3.text = messageInfo.Message.Substring(32,messageInfo.Message.Length-32);
				}
			}
			if( SpritetextViewer[ i ].name == "message4" && SpritetextViewer[ i ].GetComponent<TextMesh>() != null)
			{
				st4 = SpritetextViewer[ i ].GetComponent<TextMesh>();
				if(messageInfo.Message.Length<54)
				{
					st4.text = "";
				}
				else if(messageInfo.Message.Length>72)
				{
					st4.text = messageInfo.Message.Substring(54,18);
				}
				else
				{
					st4.text = messageInfo.Message.Substring(54,messageInfo.Message.Length-54);
				}
			}
			if( SpritetextViewer[ i ].name == "message5" && SpritetextViewer[ i ].GetComponent<TextMesh>() != null)
			{
				st5 = SpritetextViewer[ i ].GetComponent<TextMesh>();
				if(messageInfo.Message.Length<72)
				{
					st5.text = "";
				}
				else if(messageInfo.Message.Length>90)
				{
					// Messages longer than 90 characters show only up to character 89; the rest is
					// not put on any line.
					st5.text = messageInfo.Message.Substring(72,18);
				}
				else
				{
					st5.text = messageInfo.Message.Substring(72,messageInfo.Message.Length-72);
				}
			}
		}
		
	}

	

	void Update () {
	
	}


	private SpriteText st1;
		private TextMesh st2;
		private TextMesh st3;
		private TextMesh st4;
		private TextMesh st5;



		private int groupid;
		private string groupidString;


		void getpower()
		{
			
			
			MonoBehaviourMessage2Param<int, int> newBasicMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage( MonoBehaviourMessageType.RUSHCLIENT_MESSAGE );
			// The entry's Message_idx is written to the shared KartOptions.Instance.messageIdx
			// before sending. The PLAYERGETPOWER message itself is initialized with only the
			// packet type.
			KartOptions.Instance.messageIdx = KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Message_idx;
			newBasicMessage.Initialize( 0, (int)RushToServerPacketType.PLAYERGETPOWER );
			MonoBehaviourExCenter.Instance.SendMessage( 0, 1024, newBasicMessage ); // 인풋 없이
		}

public GameObject attackBtn;
public GameObject powerBtn;
		void attack()
		{
			// The type is checked again, so calling attack on a row of another type does nothing.
			if (KartOptions.Instance.StrangerChatInfos [friendID] [newItem.Index].Type == 1) {
				// Unity destroys the object at the end of the frame, so the packet setup below
				// still runs after this call.
				Destroy(GameObject.Find("comp_stranger_chat(Clone)"));

				// The shared packet objects in RushPacketFactory are filled before the
				// ACCEPTCHALLENGE message is sent, because the message carries only the packet
				// type.
				RushPacketFactory.Inst.getAcceptChallengePacket.inittializeData( 0, 0, groupid );
				RushPacketFactory.Inst.getAcceptChallengeResultPacket.keyId = friendID;
				RushPacketFactory.Inst.getAcceptChallengeResultPacket.keyGroupId = groupidString;
				RushPacketFactory.Inst.getAcceptChallengeResultPacket.type = AcceptChallengeResultPacket.STRANGER;
				MonoBehaviourMessage2Param<int, int> newBasicMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage( MonoBehaviourMessageType.RUSHCLIENT_MESSAGE );
				newBasicMessage.Initialize( 0, (int)RushToServerPacketType.ACCEPTCHALLENGE );
				MonoBehaviourExCenter.Instance.SendMessage( 0, 1024, newBasicMessage ); // 인풋 없이
				Debug.LogError("send message ACCEPTCHALLENGE");
			}
		}

}
