/*
 * Drives a challenge menu panel that has two states, chosen by
 * KartOptions.Instance.launchchallenge: launching a new challenge with a random track and mode, or
 * answering a received one described by getAcceptChallengePacket. Start finds child SpriteText and
 * AutoSprite components by object name, fills them, and shows the labels for the current state,
 * and Update keeps the point and currency labels current every frame. cancel switches an accept
 * screen to launch mode, and btn draws a track and mode into ranTrackIndex, trackId and
 * ranChallengeMode. challengeStart reads those fields once the verify packet's haspower allows
 * play, and otherwise routes to addPower.
 */
using System;
using UnityEngine;

public class comp_menuChallenge : MonoBehaviour
{
    private GameObject go;
    private Component[] spriteTextArray;
    public SpriteText model_text;
    public SpriteText track_text;
    private SpriteText count_text;
    private SpriteText mainmenu_myInfo_myRp_text;
    private SpriteText myLucci_title;
    private SpriteText mainmenu_myInfo_diamond_text;
    public SpriteText btnText;
    public SpriteText needpowerTip;
    public SpriteText cancelText;
    public AutoSprite cancelLable;
    public AutoSprite challengeTip;
    public AutoSprite why;
    private SpriteText st;
    /// <summary>
    /// Index into the MissionAssetDefinitionManager asset list from the last draw in btn; trackId
    /// is the asset id found for that index.
    /// </summary>
    public int ranTrackIndex;
    public int trackId;
    /// <summary>
    /// -1 means no mode has been drawn yet; challengeStart tests for it, and cancel resets to it.
    /// </summary>
    public int ranChallengeMode = -1;

    void OnDestroy() {
        // Frees assets that are no longer referenced, such as the textures Start loads with
        // Resources.Load.
        Resources.UnloadUnusedAssets();
    }

    void Start()
    {
        this.go = base.transform.parent.gameObject;
        // Passing true includes inactive children, so hidden labels such as tip can still be
        // found; when two children share a name, the later one wins.
        this.spriteTextArray = this.go.GetComponentsInChildren(typeof(SpriteText), true);
        for (int i = 0; i < this.spriteTextArray.Length; i++) {
            if (this.spriteTextArray[i].name == "btn_text") {
                this.btnText = (SpriteText)this.spriteTextArray[i];
                // The button reads as issuing a challenge in launch mode and as accepting one
                // otherwise.
                if (KartOptions.Instance.launchchallenge) {
                    ((SpriteText)this.spriteTextArray[i]).Text = MenuTextManager.Inst.GetText("MENU_CHALLENGE");
                } else {
                    ((SpriteText)this.spriteTextArray[i]).Text = MenuTextManager.Inst.GetText("MENU_ACCEPT_CHALLENGE");
                }
            } else if (this.spriteTextArray[i].name == "modelname") {
                this.model_text = (SpriteText)this.spriteTextArray[i];
                // Model and track begin with the random placeholder text, which btn or the accept
                // packet replaces; challengeStart compares against this same text.
                this.model_text.Text = MenuTextManager.Inst.GetText("MENU_CHALLENGE_RADOM");
            } else if (this.spriteTextArray[i].name == "trackname") {
                this.track_text = (SpriteText)this.spriteTextArray[i];
                this.track_text.Text = MenuTextManager.Inst.GetText("MENU_CHALLENGE_RADOM");
            } else if (this.spriteTextArray[i].name == "challengename") {
                this.cancelText = (SpriteText)this.spriteTextArray[i];
            } else if (this.spriteTextArray[i].name == "tip") {
                this.needpowerTip = (SpriteText)this.spriteTextArray[i];
            } else if (this.spriteTextArray[i].name == "mainmenu_myInfo_myId_text") {
                ((SpriteText)this.spriteTextArray[i]).Text = KartOptions.Instance.DefaultUserName;
            } else if (this.spriteTextArray[i].name == "count") {
                this.count_text = (SpriteText)this.spriteTextArray[i];
                // The "POINT" text is joined with the weekly point count; Update rewrites this
                // label in the same way every frame.
                this.count_text.Text = SysTextManager.Inst.GetText("POINT") + KartOptions.Instance.current_weekly_challengepoint.ToString();
            } else if (this.spriteTextArray[i].name == "mainmenu_myInfo_myRp_text") {
                this.mainmenu_myInfo_myRp_text = (SpriteText)this.spriteTextArray[i];
                this.mainmenu_myInfo_myRp_text.Text = KartOptions.Instance.RushPoint.ToString();
            } else if (this.spriteTextArray[i].name == "myLucci_title") {
                this.myLucci_title = (SpriteText)this.spriteTextArray[i];
                this.myLucci_title.Text = KartOptions.Instance.Lucci.ToString();
            } else if (this.spriteTextArray[i].name == "mainmenu_myInfo_diamond_text") {
                this.mainmenu_myInfo_diamond_text = (SpriteText)this.spriteTextArray[i];
                this.mainmenu_myInfo_diamond_text.Text = KartOptions.Instance.Silver.ToString();
            }
        }

        Component[] sArray = this.go.GetComponentsInChildren(typeof(AutoSprite), true);
        for (int i = 0; i < sArray.Length; i++) {
            if (sArray[i].name == "cancellable") {
                this.cancelLable = (AutoSprite)sArray[i];
            } else if (sArray[i].name == "challengetip") {
                this.challengeTip = (AutoSprite)sArray[i];
            } else if (sArray[i].name == "head") {
                AutoSprite sprite = (AutoSprite)sArray[i];

                // A 16x16 texture is only a starting point: LoadImage replaces its size and pixels
                // with the decoded photo bytes.
                Texture2D texture = new Texture2D(16, 16);
                if (KartOptions.Instance.myPhotoString != null && KartOptions.Instance.myPhotoString.Length > 0) texture.LoadImage(KartOptions.Instance.myPhotoString);
                // A non-empty photo byte array puts the decoded photo on the head sprite; a null
                // or empty one uses the image loaded from Resources instead.
                if (KartOptions.Instance.myPhotoString != null && KartOptions.Instance.myPhotoString.Length > 0) {
                    sprite.renderer.material.SetTexture("_MainTex", texture);
                } else {
                    string texturePath = string.Format("image/character/dao");
                    Texture tex = (Texture)Resources.Load(texturePath);
                    sprite.renderer.material.SetTexture("_MainTex", tex);
                }
            } else if (sArray[i].name == "why") {
                this.why = (AutoSprite)sArray[i];
            } else if (sArray[i].name == "glove_img") {
                AutoSprite sprite = (AutoSprite)sArray[i];

                // The glove image path is chosen from the player's RushPoint by
                // KartManager.GetMyGloveImagePath.
                Texture2D tex = (Texture2D)Resources.Load(KartManager.GetMyGloveImagePath(KartOptions.Instance.RushPoint), typeof(Texture2D));
                sprite.renderer.material.SetTexture("_MainTex", tex);
            }
        }

        // Exactly one of the two is visible: cancelLable in accept mode, challengeTip in launch
        // mode.
        this.cancelLable.gameObject.SetActive(!KartOptions.Instance.launchchallenge);
        this.challengeTip.gameObject.SetActive(KartOptions.Instance.launchchallenge);

        // In accept mode the packet reads below can throw, for example when acceptInfos has no
        // first entry, so errors are logged rather than ending Start.
        try
        {
            if (KartOptions.Instance.launchchallenge == false)
            {
                this.needpowerTip.gameObject.SetActive(false);
                this.cancelText.Text = RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[0].UserName + SysTextManager.Inst.GetText("CHALLANGE_NAME");
                // gamemodel 0 shows the item-mode text, and any other value shows the speed-mode
                // text.
                this.model_text.Text = RushPacketFactory.Inst.getAcceptChallengePacket.gamemodel == 0 ? MenuTextManager.Inst.GetText("MENU_CHALLENGE_ITEM") : MenuTextManager.Inst.GetText("MENU_CHALLENGE_SPEED");
                int temp = RushPacketFactory.Inst.getAcceptChallengePacket.gametrackid;
                // The track name comes from text sheet 2, row gametrackid, column "Name".
                this.track_text.Text = TextManager.Instance.getValue(2, (int)RushPacketFactory.Inst.getAcceptChallengePacket.gametrackid, "Name");
                this.why.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("ERROR : " + e.ToString());
        }
    }

    /// <summary>
    /// Sends five strings to iOSEvent.ChargeRequest: two fixed strings, the notify address as
    /// "ip:port", then the user serial and user name.
    /// </summary>
    public void ChargeBtn()
    {
        String[] ssList = {"YOUR_RECEIPT_KEY", "YOUR_SENDER_ID", KartOptions.Instance.CharegeNotifyIP + ":" + KartOptions.Instance.ChargeNotifyPort, KartOptions.Instance.DefaultUserSN, KartOptions.Instance.DefaultUserName};

        iOSEvent.ChargeRequest(ssList);
    }

    /// <summary>
    /// Acts only in accept mode: it flips to launch mode, restores the launch-mode labels that
    /// Start would show, and clears any drawn mode.
    /// </summary>
    void cancel()
    {
        if (KartOptions.Instance.launchchallenge == false)
        {
            KartOptions.Instance.launchchallenge = true;
            this.btnText.Text = MenuTextManager.Inst.GetText("MENU_CHALLENGE");
            this.cancelLable.gameObject.SetActive(!KartOptions.Instance.launchchallenge);
            this.challengeTip.gameObject.SetActive(KartOptions.Instance.launchchallenge);
            this.needpowerTip.gameObject.SetActive(true);
            this.why.gameObject.SetActive(true);
            ranChallengeMode = -1;
            this.track_text.Text = MenuTextManager.Inst.GetText("MENU_CHALLENGE_RADOM");
            this.model_text.Text = MenuTextManager.Inst.GetText("MENU_CHALLENGE_RADOM");

            // With fewer than 5 friends, recommended friends are requested; otherwise the
            // recommendation list is cleared and the challenge-friend scroll view is filled with
            // the friend count.
            if (userData.Instance.getFriendCount((int)enLIST.Friend) < 5)
                MENUScript.Instance.InvokeChallengeRecommendFriend();
            else {
                RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs.Clear();
                int count = userData.Instance.getFriendCount((int)enLIST.Friend);
                MENUScript.listController((int)MENUScript.SCROLL_VIEW_TYPE.SV_CHALLENGE_FRIEND, count);
            }
        }
    }

    void click_btn()
    {
        // Without both a game connection and a game session, the method shows a network error box
        // with a TryReconnect callback, resets login and game state, and stops.
        if (RushServer.Inst.IsGameConn() == false ||
            RushServerInfo.serverInfo.IsGetSession(RushServerType.TYPE_GAME) == false)
        {
            popupManager.Instance.ShowMessageBox(2, string.Empty, SysTextManager.Inst.GetText("COMMON_ERROR_NETWORK"), "TryReconnect");
            RushServerInfo.serverInfo.ResetLogin();
            RushServerInfo.serverInfo.ResetGame();
            return;
        }

        if (KartOptions.Instance.launchchallenge == false)
        {
            // A result of 0 means the server has taken this challenge up already.
            if (RushPacketFactory.Inst.getAcceptChallengeResultPacket.result == 0)
            {
                // 듀얼제의 수락 실패!!
                popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ACCEPT_ERROR"));
            }
            else
            {
                // Accept path: the game is set to challenge type, the mode is cast from gamemodel,
                // and the track id goes to the item or speed slot by the same 0 test used in
                // Start.
                KartManager.Instance.parameter_.gameType_ = GameType.CHALLENGE;
                KartManager.Instance.parameter_.gameMode_ = (GameMode)RushPacketFactory.Inst.getAcceptChallengePacket.gamemodel;
                if (RushPacketFactory.Inst.getAcceptChallengePacket.gamemodel == 0)
                    KartOptions.Instance.SelectItemTrack = RushPacketFactory.Inst.getAcceptChallengePacket.gametrackid;
                else
                    KartOptions.Instance.SelectSpeedTrack = RushPacketFactory.Inst.getAcceptChallengePacket.gametrackid;
                StageController.Instance.ChangeStage(StageType.GAME);
            }
        }
        else
        {
            // Launch path: a null challenge result packet means nothing is selected, so only a
            // notice is shown.
            if (RushPacketFactory.Inst.getChallengeResultPacket.isNull())
            {
                popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("NOT_SELECT")); 
                return;
            }

            MonoBehaviourMessage2Param<int, int> mess = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);

            // The verify packet's fields are set before the message goes out, so they are in place
            // when it is handled.
            RushPacketFactory.Inst.getVerifyChallengePacket.gameType = 4;
            RushPacketFactory.Inst.getVerifyChallengePacket.type = 1;


            mess.Initialize((int)MonoBehaviourTarget.RushClient, 71);

            MonoBehaviourExCenter.Instance.SendMessage(
                (int)MonoBehaviourTarget.RushClient, // From
                (int)enMessageCenterTarget.RushClient,   // To
                mess);
        }
    }

    void click_btn_list()
    {
        // Opens the challenge list prefab and hides the kart viewer.
        Instantiate(Resources.Load("Prefabs/default/list/challengelist"));
        TmpKartViewer.Instance.Hide();
    }
      
    void btn()
    {
        // Draws only in launch mode; in accept mode the track and mode come from the packet.
        if (KartOptions.Instance.launchchallenge == false)
            return;

        while (true)
        {
            // Random.Range with ints excludes the upper bound, so 10 assets give indices 0 to 9,
            // and Range(0, 2) gives 0 for ITEM_MODE or 1 for SPEED_MODE.
            ranTrackIndex = UnityEngine.Random.Range(0, MissionAssetDefinitionManager.Instance.GetAssetCount());
            ranChallengeMode = UnityEngine.Random.Range(0, 2) == 0 ? (int)GameMode.ITEM_MODE : (int)GameMode.SPEED_MODE;

            // The index is mapped to an asset name and then to an asset id, and each pass redraws
            // both track and mode until IsTrackOpened accepts the id.
            string tempAssetName = MissionAssetDefinitionManager.Instance.GetXmlData("Asset", ranTrackIndex);
            trackId = MissionAssetDefinitionManager.Instance.GetAssetIdByAssetName(tempAssetName);

            if (Statistics.Instance.IsTrackOpened(trackId))
                break;
            else
                continue;
        }
    
        this.track_text.Text = TextManager.Instance.getValue(2, (int)trackId, "Name");
        // A mode value of 0 shows the item text, and any other value shows the speed text; hiding
        // why removes the random-draw hint.
        this.model_text.Text = ranChallengeMode == 0 ? MenuTextManager.Inst.GetText("MENU_CHALLENGE_ITEM") : MenuTextManager.Inst.GetText("MENU_CHALLENGE_SPEED");
        this.why.gameObject.SetActive(false);
    }

    void challengeStart()
    {
        // haspower 0 starts the game, POWER_LACK_NONBUYER opens the power purchase, and any other
        // value does nothing.
        if (RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 0)
        {
			// If the track label still shows the placeholder or no mode is set, a draw happens
			// first, so trackId and ranChallengeMode are filled before use.
			if ((this.track_text.Text == MenuTextManager.Inst.GetText("MENU_CHALLENGE_RADOM")) || (ranChallengeMode == -1))
				btn();
			
            KartManager.Instance.parameter_.gameType_ = GameType.CHALLENGE;
            KartManager.Instance.parameter_.gameMode_ = (GameMode)ranChallengeMode;

            // The mode is narrowed to byte and trackId to short for the result packet, and the
            // track id is also kept as a string in encSelList.
            RushPacketFactory.Inst.getChallengeResultPacket.mode = (byte)this.ranChallengeMode;
            RushPacketFactory.Inst.getChallengeResultPacket.trackId = (short)this.trackId;
            RushProtectData.Instance.encSelList = this.trackId.ToString();

            // Mode 0 stores the track as the item track, and anything else stores it as the speed
            // track.
            if (ranChallengeMode == 0)
                KartOptions.Instance.SelectItemTrack = this.trackId;
            else
                KartOptions.Instance.SelectSpeedTrack = this.trackId;
            StageController.Instance.ChangeStage(StageType.GAME);
        }
        else if (RushPacketFactory.Inst.getVerifyChallengePacket.haspower == (int)ePOWER.POWER_LACK_NONBUYER)
            addPower();
    }

    void Update()
    {
        // Rewritten every frame so that changes in KartOptions show without reopening the panel.
        this.count_text.Text = SysTextManager.Inst.GetText("POINT") + KartOptions.Instance.current_weekly_challengepoint.ToString();
        this.mainmenu_myInfo_myRp_text.Text = KartOptions.Instance.RushPoint.ToString();
        this.myLucci_title.Text = KartOptions.Instance.Lucci.ToString();
        this.mainmenu_myInfo_diamond_text.Text = KartOptions.Instance.Silver.ToString();
    }

    /// <summary>
    /// Maps purchase count to a product: buypowers 0 or 1 gives KDANG, 2 or 3 gives TWOKDANG, 4 or
    /// 5 gives THREEKDANG, and 6 or more gives FOURKDANG; for example, 3 gives TWOKDANG, and a
    /// negative count leaves productId at 0.
    /// </summary>
    public static void addPower()
    {
        int productId = 0;
        if (KartOptions.Instance.buypowers == 0)
            productId = (int)shopManager.ePRODUCT.PPU_KDANG_TEST;
        if (KartOptions.Instance.buypowers == 1)
            productId = (int)shopManager.ePRODUCT.PPU_KDANG_TEST;
        if (KartOptions.Instance.buypowers == 2)
            productId = (int)shopManager.ePRODUCT.PPU_TWOKDANG_TEST;
        if (KartOptions.Instance.buypowers == 3)
            productId = (int)shopManager.ePRODUCT.PPU_TWOKDANG_TEST;
        if (KartOptions.Instance.buypowers == 4)
            productId = (int)shopManager.ePRODUCT.PPU_THREEKDANG_TEST;
        if (KartOptions.Instance.buypowers == 5)
            productId = (int)shopManager.ePRODUCT.PPU_THREEKDANG_TEST;
        if (KartOptions.Instance.buypowers == 6)
            productId = (int)shopManager.ePRODUCT.PPU_FOURKDANG_TEST;
        if (KartOptions.Instance.buypowers >= 7)
            productId = (int)shopManager.ePRODUCT.PPU_FOURKDANG_TEST;

        RushProduct product = shopManager.Instance.productToProductID(productId);

        // With no product for the id, a NOT_POWER notice is shown instead of a purchase prompt.
        if (product == null)
        {
            popupManager.Instance.ShowMessageBox(1, SysTextManager.Inst.GetText("NOT_POWER"));
            return;
        }
		
		// The product price fills the purchase text, and the BuyPower callback is attached to the
		// confirmation box.
		string fullMessageStr = string.Format(SysTextManager.Inst.GetText("BUY_POWER_CHALLENGE"), product.Price);
        popupManager.Instance.ShowMessageBox(1, string.Empty, fullMessageStr, "BuyPower");
    }
}
