/*
 * A popup message box. A caller first stores the layout type, a target object, the title, the
 * text, a timeout and two callback names through the static setMsg. When the box's script starts,
 * it finds its labels, buttons and gift sprite under its parent by name, fills them in and shows
 * or hides them by type. Type 0 closes itself after a delay, types 1 to 3 wait for a button, and
 * button handlers either run a fixed action for a known callback name or broadcast that name to
 * the stored object. All this state is static, so the next setMsg call overwrites what an open box
 * reads when a button fires.
 */
using UnityEngine;
public class msgBox : MonoBehaviour
{
    /// <summary>
    /// Every SpriteText, UIButton and AutoSprite under the parent, inactive ones included, gathered
    /// once in Start for the name lookups.
    /// </summary>
    Component[] spriteTextArray;
    Component[] buttonArray;
    Component[] spriteArray;

    private GameObject    go;
    private SpriteText    st;
    /// <summary>
    /// Set only when a child named itemImg_gift exists; the switch in Start deactivates or
    /// activates it for types 0 to 3 and the default layout.
    /// </summary>
    static AutoSprite giftSprite;
    MenuScene menuScene;
    /// <summary>
    /// Receives BroadcastMessage for the callbacks; setMsg casts its argument to Component, so only
    /// a Component or null may be passed.
    /// </summary>
    static private Component obj = new Component();
    /// <summary>
    /// callback1 serves the timed close and the first and third buttons; callback2 serves only the
    /// second button.
    /// </summary>
    static private string callback1= null;
    static private string callback2= null;
    private static MonoBehaviourEx _delegate;
    static private string strMsgBox_title = string.Empty;
    /// <summary>
    /// Seconds before a type 0 box closes itself; zero stands for the two-second default.
    /// </summary>
    static private float msgBox_time = 0;
    static public string strMsgBox_text = string.Empty;
    static private SpriteText msgBox_title = null;
    static private SpriteText msgBox_text = null;
    static private SpriteText msgBox_gift = null;
    /// <summary>
    /// Index 0, 1 and 2 hold msgBox_Btn1, 2 and 3 and their labels; the type switch calls Hide on
    /// these, so the prefab must contain every one the chosen type touches.
    /// </summary>
    static private SpriteText[] msgBtn_text = new SpriteText[3];

    static private UIButton[] Btn = new UIButton[3];
    /// <summary>
    /// 1 is yes/no, 2 ok only, 3 gift and 4 shows the first button; 0 and any unknown value give
    /// the plain title and text layout, and only 0 starts the timer.
    /// </summary>
    static private int type_ = 0;

	void OnDestroy()
	{
        // Frees assets left unreferenced once the box is destroyed, which can include the gift
        // texture loaded in Start.
        Resources.UnloadUnusedAssets();
	}
    
	/// <summary>
	/// Layout, texts and timer are fixed here from the static values, while obj and the callback
	/// names are read again when a button or the timer fires.
	/// </summary>
	void Start () {
		// The parent is the box root, so the searches also cover siblings of this object.
		go = transform.parent.gameObject;
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText),true);

		buttonArray = go.GetComponentsInChildren(typeof(UIButton),true);

        spriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);

        for (int i = 0; i < spriteArray.Length; i++)
        {
            if (spriteArray[i].name == "itemImg_gift")
            {
                giftSprite = (AutoSprite)spriteArray[i];
                // The title doubles as the texture name, e.g. a title of Coin loads image/Coin
                // from Resources; this runs for every type, not only gifts.
                string sTempPath = string.Format("image/{0}", strMsgBox_title);
                Texture2D TempSprite = (Texture2D)Resources.Load(sTempPath, typeof(Texture2D));
                // Writing through renderer.material gives this renderer its own material instance,
                // so sprites sharing the original material keep their texture.
                giftSprite.renderer.material.SetTexture("_MainTex", TempSprite);
                break;
            }
        }


        for (int i = 0; i < buttonArray.Length; i++)
        {
            if (buttonArray[i].name == "msgBox_Btn1")
            {
                Btn[0] = (UIButton)buttonArray[i];
                // Clicks are routed to this script, where the msgBox_Btn methods handle them.
                Btn[0].scriptWithMethodToInvoke = this;
            }
            if (buttonArray[i].name == "msgBox_Btn2")
            {
                Btn[1] = (UIButton)buttonArray[i];
                Btn[1].scriptWithMethodToInvoke = this;
            }
            if (buttonArray[i].name == "msgBox_Btn3")
            {
                Btn[2] = (UIButton)buttonArray[i];
                Btn[2].scriptWithMethodToInvoke = this;
            }
        }

		for (int i=0; i < spriteTextArray.Length; i++)
		{
			if (spriteTextArray[i].name == "msgBox_title")
			{
                msgBox_title = (SpriteText)spriteTextArray[i];
                // changeFont returns the label to use, so the field is reassigned before Text is
                // written.
                msgBox_title = fontManager.changeFont(msgBox_title, MENUScript.LANGUAGE, "normal");
				msgBox_title.Text = strMsgBox_title;
			}
			else if (spriteTextArray[i].name == "msgBox_text")
			{
				msgBox_text = (SpriteText)spriteTextArray[i];
                msgBox_text = fontManager.changeFont(msgBox_text, MENUScript.LANGUAGE, "normal");
				msgBox_text.Text = strMsgBox_text;
			}
			else if (spriteTextArray[i].name == "msgBox_gift")
			{
				msgBox_gift = (SpriteText)spriteTextArray[i];
                msgBox_gift = fontManager.changeFont(msgBox_gift, MENUScript.LANGUAGE, "normal");
				// The gift label shows the message text, not the title, since the title names the
				// gift image.
				msgBox_gift.Text = strMsgBox_text;
			}
            else if (spriteTextArray[i].name == "msgBox_Btn1_text")
			{
				msgBtn_text[0] = (SpriteText)spriteTextArray[i];
                msgBtn_text[0] = fontManager.changeFont(msgBtn_text[0], MENUScript.LANGUAGE, "shadow");
                // Button captions come from localized text keys for yes, no and ok, whatever the
                // type.
                msgBtn_text[0].Text = SysTextManager.Inst.GetText("COMMON_BUTTON_YES");
			}
			else if (spriteTextArray[i].name == "msgBox_Btn2_text")
			{
				msgBtn_text[1] = (SpriteText)spriteTextArray[i];
                msgBtn_text[1] = fontManager.changeFont(msgBtn_text[1], MENUScript.LANGUAGE, "shadow");
                msgBtn_text[1].Text = SysTextManager.Inst.GetText("COMMON_BUTTON_NO");
			}
			else if (spriteTextArray[i].name == "msgBox_Btn3_text")
			{
				msgBtn_text[2] = (SpriteText)spriteTextArray[i];
                msgBtn_text[2] = fontManager.changeFont(msgBtn_text[2], MENUScript.LANGUAGE, "shadow");
                msgBtn_text[2].Text = SysTextManager.Inst.GetText("COMMON_BUTTON_OK");
			}	
		}
			
		switch(type_)
		{
			case 0:
				Btn[0].Hide(true);
				Btn[1].Hide(true);
                Btn[2].Hide(true);
				msgBtn_text[0].Hide(true);
				msgBtn_text[1].Hide(true);
				msgBtn_text[2].Hide(true);
				msgBox_title.gameObject.SetActiveRecursively(true);
				msgBox_text.gameObject.SetActiveRecursively(true);
				msgBox_gift.gameObject.SetActiveRecursively(false);
				giftSprite.gameObject.SetActiveRecursively(false);

                // Zero falls back to two seconds: a time of 0 closes after 2 seconds, a time of
                // 3.5 after 3.5 seconds.
                if (msgBox_time == 0)
                {
                    Invoke("removeMsgBox", 2f);
                }
                else
                {
                    Invoke("removeMsgBox", msgBox_time);
                }
	            break;

	        // Keeps the first two buttons and their labels; only the third is hidden.
	        case 1:		// OK / NO
                Btn[2].Hide(true);
                msgBtn_text[2].Hide(true);
				msgBox_title.gameObject.SetActiveRecursively(true);
				msgBox_text.gameObject.SetActiveRecursively(true);
				msgBox_gift.gameObject.SetActiveRecursively(false);
				giftSprite.gameObject.SetActiveRecursively(false);

	            break;

	        // Keeps only the third button and its label.
	        case 2:		// only OK
				Btn[0].Hide(true);
				Btn[1].Hide(true);
				msgBtn_text[0].Hide(true);
				msgBtn_text[1].Hide(true);
				msgBox_title.gameObject.SetActiveRecursively(true);
				msgBox_text.gameObject.SetActiveRecursively(true);
				msgBox_gift.gameObject.SetActiveRecursively(false);
				giftSprite.gameObject.SetActiveRecursively(false);

	            break;

			// Swaps title and text for the gift label and image, with the third button to confirm.
			case 3:		// gift get!!
				Btn[0].Hide(true);
				Btn[1].Hide(true);
				msgBtn_text[0].Hide(true);
				msgBtn_text[1].Hide(true);
				msgBox_title.gameObject.SetActiveRecursively(false);
				msgBox_text.gameObject.SetActiveRecursively(false);
				msgBox_gift.gameObject.SetActiveRecursively(true);
				giftSprite.gameObject.SetActiveRecursively(true);

	            break;
            case 4:
                // Only unhides the first button and shows the text, leaving every other widget as
                // the prefab set it.
                Btn[0].Hide(false);
                msgBox_text.gameObject.SetActiveRecursively(true);
                break;
			default:
				Btn[0].Hide(true);
				Btn[1].Hide(true);
				Btn[2].Hide(true);
				msgBtn_text[0].Hide(true);
				msgBtn_text[1].Hide(true);
				msgBtn_text[2].Hide(true);
				msgBox_title.gameObject.SetActiveRecursively(true);
				msgBox_text.gameObject.SetActiveRecursively(true);
				msgBox_gift.gameObject.SetActiveRecursively(false);
				giftSprite.gameObject.SetActiveRecursively(false);

	            break;
		}		

	}
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Must run before the box starts; each argument replaces the previous value, so passing null
    /// clears a callback.
    /// </summary>
    public static void setMsg(int type, UnityEngine.Object o, string title, string text, float time, string cback1, string cback2 )
    {
        type_ = type;
        obj = (Component)o;
        strMsgBox_title = title;
        strMsgBox_text = text;
        msgBox_time = time;
        callback1 = cback1;
        callback2 = cback2;
    }

    void removeMsgBox()
	{
		// Timer end for type 0: callback1 is broadcast to obj before the box closes.
		Debug.LogError ("removeMsgBox begin");
        if ( obj != null && callback1 != null)
            obj.BroadcastMessage(callback1);
        // Drops any other pending removeMsgBox call on this script.
        CancelInvoke("removeMsgBox");
		// The index passed to close differs by path: 0 here, 1 after the yes and no buttons, 2
		// after the third button and 4 in msgBox_nxmpOK.
		popupManager.Instance.close (0);
		Debug.LogError ("removeMsgBox end");
	}

    void msgBox_Btn1() 
	{
		// Known names run a fixed action, and afterwards the name is still broadcast to obj in
		// every case.
		if( callback1 != null)
        {
			if( callback1.Equals("Purchase") )
			{
				// The two purchase branches confirm through the popup found by type and do not
				// close this box here.
				popupShopPurchase popPurchase = (popupShopPurchase)FindObjectOfType(typeof(popupShopPurchase));
				popPurchase.ReallyPurchaseOK();
            }
			else if( callback1.Equals( "PurchaseLucci" ) )
			{
				comp_buylucci popPurchaseLucci = (comp_buylucci)FindObjectOfType(typeof(comp_buylucci));
				popPurchaseLucci.ReallyPurchaseOK();
			}
			else if( callback1.Equals( "Purchaseneedlucci" ) )
			{
				// Spawns the buy prefab before closing this box.
				string beforePath = string.Format("Prefabs/default/controller/comp_buylucci");
				GameObject go = ((GameObject)Resources.Load(beforePath));
				Instantiate(go);
				popupManager.Instance.close(1);
			}
			else if( callback1.Equals("Nobalance") )
            {
                Debug.LogError("######### PID : ");

                // Charge parameters in order: app id, app key, notify host and port joined by a
                // colon, user serial and user name.
                string[] strParams = new string[5] {"<APP_ID>",
                                                    "<APP_KEY>",
                                                    KartOptions.Instance.CharegeNotifyIP + ":" + KartOptions.Instance.ChargeNotifyPort,
                                                    KartOptions.Instance.DefaultUserSN,
                                                    KartOptions.Instance.DefaultUserName
                };
                iOSEvent.ChargeRequest(strParams);
                popupManager.Instance.close(1);
            }
            else if (callback1.Equals("SetName"))
            {
                comp_ridername.SetName();
                popupManager.Instance.close(1);
            }
			else if (callback1.Equals("AddLimit"))
            {
                comp_friendList.sendAddLimit();
                popupManager.Instance.close(1);
            }
            else if (callback1.Equals("BuyPower"))
            {
                // Unlike the neighbouring branches, the box closes before the action runs.
                popupManager.Instance.close(1);
                comp_mainmenu_myInfo.BuyPower();
            }
            else if (callback1.Equals("DeleteFriend"))
            {
                list_friend_List.DeleteFriend();
                popupManager.Instance.close(1);
            }
        }
        if( obj != null && callback1 != null)
            obj.BroadcastMessage(callback1);
    }

	void msgBox_Btn2()
	{
        // Second button only broadcasts callback2 and closes; it runs no fixed actions.
        if (obj != null && callback2 != null)
            obj.BroadcastMessage(callback2);
		popupManager.Instance.close (1);
	}
	void msgBox_Btn3()
	{
        Debug.LogError("msgBox_Btn3" + callback1);
		// Third button closes before acting and, unlike the first, never broadcasts callback1.
		popupManager.Instance.close (2);
		

		// Shows a pending present whenever the queue has entries, whatever the callback.
		if(KartOptions.Instance.PresentQueue.Count > 0)
			MENUScript.Present();

		if(callback1 != null)
        {
			if( callback1.Equals("MPNotice") )
			{
                // Asks the game to return to the main menu through the message center instead of a
                // direct call.
                MonoBehaviourMessage1Param<int> msg = (MonoBehaviourMessage1Param<int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.MPNETWORK_MESSAGE);
                msg.Initialize((int)MessageEventCommand.INPGAME_MSGBOX_GOTOMAIN);
                MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourMessageType.MPNETWORK_MESSAGE,
                                                                          (int)MsgResponseMsg.RESPONSE_MPMISSION_MESSAGE,
                                                                           msg);

			}
			else if(callback1.Equals("MPBtnClicked"))
            {
                menuScene = (MenuScene)FindObjectOfType(typeof(MenuScene));
                menuScene.SendMessage("CyletixButtonClicked");
			}
            else if (callback1.Equals("TryReconnect"))
            {
                // Reconnect tears down in this order: connection, session, login state, then the
                // packet queue. After that it returns to the main menu and logs in again to the
                // chosen server, as the server picker's button does.
                RushServer.inst_.AllClose();
                RushServerInfo.serverInfo.ResetSession();
                RushNetworkController.Instance.DoneLoginTry();
                RushNetworkManager.Inst.RestPacketQueue();
                MENUScript.GoBackToMainMenu();
                GameObject.Find("stage").SendMessage("ServerLoginFinish", 1);
            }
			else if(callback1.Equals("GoBackMainMenu"))
			{
				MENUScript.GoBackToMainMenu();
			}
			else if(callback1.Equals("GoBackToMenu"))
			{
				MENUScript.GoBackToMenu();
			}
			else if(callback1.Equals("Client_NeadUpdate"))
			{
				Application.Quit();
			}
            else if (callback1.Equals("Present"))
            {
            }
            else if (callback1.Equals("showChampionRnakList"))
            {
                // Only flags the ranking for refresh; the next ranking request is expected to
                // reload it.
                RushPacketFactory.Inst.getSpeedChampionRankingPacket.needRefreshRank = true;
            }
        }

        // A GAME stage outside mission mode reloads the main menu scene and resets the menu
        // selection; a GAME_WIFI stage, or a MULTI_SINGLE game in a non-GAME stage, removes the
        // in-game prefabs and switches stage without loading a scene.
        if (KartManager.Instance.parameter_.Stage == StageType.GAME)
        {
            if (KartManager.instance_.parameter_.gameType_ != GameType.MISSION)
            {
                Debug.Log("Back To Main Menu");
                Debug.Log("3333");
                MENUScript.currentMenuPos = 0;
                KartOptions.Instance.SelectedMenu = 0;
                KartManager.Instance.parameter_.Stage = StageType.MAIN;
                Application.LoadLevel("track_mainmenu");
            }
        }
        else if (KartManager.Instance.parameter_.Stage == StageType.GAME_WIFI ||
                 KartManager.Instance.parameter_.gameType_ == GameType.MULTI_SINGLE)
        {
            // These in-game panels are removed by name before the stage returns to MAIN.
            MENUScript.removePrefab("popup_result");
            MENUScript.removePrefab("gamePanelControllerA");
            MENUScript.removePrefab("gamePanelControllerB");
            MENUScript.removePrefab("gamePanelControllerC");
            MENUScript.removePrefab("comp_itemSlot");
            MENUScript.removePrefab("comp_minimap");
            MENUScript.removePrefab("comp_speedgun");
            MENUScript.removePrefab("ingame_ranking");
            KartManager.Instance.parameter_.Stage = StageType.MAIN;
            StageController.Instance.ChangeStage( StageType.MAIN);
        }
		
	}

    void msgBox_nxmpOK()
    {
        // Closes slot 4 without running any callback.
        popupManager.Instance.close(4);
    }
}
