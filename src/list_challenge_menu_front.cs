/*
 * Fills one row of the challenge opponent list and tracks which rows are selected.
 * KartOptions.launchchallenge picks the source: when launching, row indexes run through friends
 * (KartOptions.FriendsInfo) and then recommended players (crfs), split at the friend count;
 * otherwise each row reads acceptInfos from the accept challenge packet. Start fills the head
 * photo, character icon, nickname and points, hides the add-friend button for existing friends,
 * and preselects leading rows into the challenge result packet. touchArea toggles a row's
 * selection, and add_btn sends a friend request whose success Update picks up through KartOptions.
 */
using System;
using UnityEngine;

public class list_challenge_menu_front : MonoBehaviour {
    IUIListObject newItem;
    public byte index;
    GameObject go;
    Component[] spriteArray;
    Component[] spriteTextArray;
    Component[] btnArray;
    public AutoSprite selectedLable;
    UIButton addBtn;
    SpriteText st;
    int userid;

    void Start() {
        go = this.transform.parent.gameObject;
        newItem = (IUIListObject)go.GetComponent(typeof(IUIListObject));
        // Cast to byte; every data lookup and the getDataType split use this value.
        index = (byte)newItem.Index;

        btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
        spriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);
        spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);

        for (int i = 0; i < spriteArray.Length; i++) {
            if (spriteArray[i].name == "lable") {
                selectedLable = (AutoSprite)spriteArray[i];
            } else if (spriteArray[i].name == "head") {
                AutoSprite temphead = (AutoSprite)spriteArray[i];
                // This 16x16 placeholder is filled by LoadImage only when photo bytes exist;
                // otherwise it is destroyed rather than left unused.
                Texture2D headTexture = new Texture2D(16, 16);
                bool isSet = false;
                if (KartOptions.Instance.launchchallenge) {
                    if (getDataType(index) == 0) {
                        GLoginPacket.SFriendsInfo tempdata = getFriendRoleData(index);
                        byte[] head = KartOptions.Instance.GetPhoto(tempdata.photeoid, false);
                        // userid is captured only in this head branch so add_btn can send it
                        // later; if no child is named head it stays 0.
                        userid = tempdata.UserID;
                        if (head != null && head.Length > 0) {
                            headTexture.LoadImage(head);
                            isSet = true;
                        }
                    } else if (getDataType(index) == 1) {
                        userid = getChallengeRecommendRoleData(index).id;
                        if (getChallengeRecommendRoleData(index).head != null) {
                            if (getChallengeRecommendRoleData(index).head.Length > 0) {
                                headTexture.LoadImage(getChallengeRecommendRoleData(index).head);
                                isSet = true;
                            }
                        }
                    }
                } else {
                    // Outside launch mode, acceptInfos is indexed directly by the row index.
                    userid = RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[index].UserID;
                    if (RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[index].FaceImg != null) {
                        if (RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[index].FaceImg.Length > 0) {
                            headTexture.LoadImage(RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[index].FaceImg);
                            isSet = true;
                        }
                    }
                }
                if (isSet)
                    temphead.renderer.material.SetTexture("_MainTex", headTexture);
                else
                    Destroy(headTexture);
            } else if (spriteArray[i].name == "character") {
                AutoSprite tempcharacter = (AutoSprite)spriteArray[i];
                Texture2D icharacterTexture = null;
                int tempid = 0;
                if (KartOptions.Instance.launchchallenge) {
                    if (getDataType(index) == 0)
                        tempid = getFriendRoleData(index).character;
                    else if (getDataType(index) == 1)
                        tempid = getChallengeRecommendRoleData(index).character;
                } else
                    tempid = RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[index].character;
                
                string tempDataString = CharacterAssetDefinitionManager.Instance.GetXmlDataById("Asset", tempid);
                // An unknown character id falls back to the asset name dao, giving the path
                // image/character/dao.
                if (tempDataString == null) {
                    tempDataString = "dao";
                }
                string iconPic = string.Format("image/{0}/{1}", "character", tempDataString);
                icharacterTexture = (Texture2D)Resources.Load(iconPic, typeof(Texture2D));
                tempcharacter.renderer.material.SetTexture("_MainTex", icharacterTexture);
            }
        }
        // Nickname and point labels use the same three-way source choice as the sprites above.
        for (int i = 0; i < spriteTextArray.Length; i++) {
            if (spriteTextArray[i].name == "nickname") {
                st = (SpriteText)spriteTextArray[i];
                if (KartOptions.Instance.launchchallenge) {
                    if (getDataType(index) == 0)
                        st.Text = getFriendRoleData(index).UserName;
                    else if (getDataType(index) == 1)
                        st.Text = getChallengeRecommendRoleData(index).name;
                } else
                    st.Text = RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[index].UserName;
            } else if (spriteTextArray[i].name == "point") {
                st = (SpriteText)spriteTextArray[i];
                if (KartOptions.Instance.launchchallenge) {
                    if (getDataType(index) == 0)
                        st.Text = SysTextManager.Inst.GetText("POINT") + getFriendRoleData(index).point;
                    else if (getDataType(index) == 1)
                        st.Text = SysTextManager.Inst.GetText("POINT") + getChallengeRecommendRoleData(index).point;
                } else
                    st.Text = SysTextManager.Inst.GetText("POINT") + RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[index].point;
            }
        }
        // Only the first button named addBtn is kept.
        for (int i = 0; i < btnArray.Length; i++) {
            if (btnArray[i].name == "addBtn") {
                addBtn = (UIButton)btnArray[i];
                break;
            }
        }
        // Friends in launch mode, and accept-mode players already in the friend relation, get no
        // add-friend button.
        if (KartOptions.Instance.launchchallenge) {
            // 好友关系 不出现加为好友
            if (getDataType(index) == 0)
                addBtn.gameObject.SetActive(false);
        } else if (userData.Instance.isFriendRelation(RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[index].UserID)) {
            addBtn.gameObject.SetActive(false);
        }

        
        if (KartOptions.Instance.launchchallenge) {
            // Preselection keeps the label on rows 0 to 4 when needselect is set, otherwise only
            // on row 0; for example, index 5 with needselect loses it.
            if ((index > 4 && KartOptions.Instance.needselect) || (index > 0 && !KartOptions.Instance.needselect)) {
                selectedLable.gameObject.SetActive(false);
            }

            // Every row still showing the label has its id added to the result packet, so the
            // visible selection and the packet start out matching.
            if (selectedLable.gameObject.activeSelf) {
                if (getDataType(index) == 0) {
                    GLoginPacket.SFriendsInfo tempdata = getFriendRoleData(index);
                    RushPacketFactory.Inst.getChallengeResultPacket.addId(tempdata.UserID);
                } else if (getDataType(index) == 1) {
                    ChallengeRecommendFriendPacket.ChallengeRecommendRoleData tempdata = getChallengeRecommendRoleData(index);
                    RushPacketFactory.Inst.getChallengeResultPacket.addId(tempdata.id);
                }
            }
        }

        
    }

    /// <summary>
    /// Any exception, such as an out-of-range index, is logged and a new default SFriendsInfo is
    /// returned instead.
    /// </summary>
    GLoginPacket.SFriendsInfo getFriendRoleData(byte index) {
        try {
            return KartOptions.Instance.FriendsInfo[index];
        } catch (Exception e) {
            Debug.LogError("GLoginPacket.SFriendsInfo getFriendRoleData" + e.ToString());
        }
        return new GLoginPacket.SFriendsInfo();
    }
    /// <summary>
    /// Recommended players follow friends in row order, so the row index is shifted by convertIndex
    /// before reading crfs; exceptions are logged and a new default entry is returned.
    /// </summary>
    ChallengeRecommendFriendPacket.ChallengeRecommendRoleData getChallengeRecommendRoleData(byte index) {
        try {
            return RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs[convertIndex(1, index)];
        } catch (Exception e) {
            Debug.LogError("ChallengeRecommendFriendPacket.ChallengeRecommendRoleData getChallengeRecommendRoleData" + e.ToString());
        }
        return new ChallengeRecommendFriendPacket.ChallengeRecommendRoleData();
    }

    byte getDataType(byte index) {
        // Rows at or beyond the friend count are recommended players; with 3 friends, rows 0 to 2
        // return 0 and row 3 returns 1.
        if (index >= userData.Instance.getFriendCount(0)) {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Type 0 keeps the index, type 1 subtracts the friend count (3 friends turn row 5 into 2), and
    /// any other type yields 0.
    /// </summary>
    byte convertIndex(byte type, byte index) {
        if (0 == type)
            return index;
        else if (1 == type)
            return (byte)(index - userData.Instance.getFriendCount(0));
        return 0;
    }

    void touchArea() {
        // Selection can only change while launching a challenge.
        if (!KartOptions.Instance.launchchallenge) return;
        // A selected row removes its id from the result packet and hides the label; the label's
        // visibility is what marks the selection.
        if (selectedLable.gameObject.activeSelf) {
            if (getDataType(index) == 0) {
                GLoginPacket.SFriendsInfo tempdata = getFriendRoleData(index);
                RushPacketFactory.Inst.getChallengeResultPacket.deletId(tempdata.UserID);
            } else if (getDataType(index) == 1) {
                ChallengeRecommendFriendPacket.ChallengeRecommendRoleData tempdata = getChallengeRecommendRoleData(index);
                RushPacketFactory.Inst.getChallengeResultPacket.deletId(tempdata.id);
            }
            this.selectedLable.gameObject.SetActive(false);
        } else {
            // An unselected row is ignored once the result packet reports enough ids; otherwise
            // its id is added and the label shown.
            if (RushPacketFactory.Inst.getChallengeResultPacket.isEnough()) {
                return;
            }
            if (getDataType(index) == 0) {
                GLoginPacket.SFriendsInfo tempdata = getFriendRoleData(index);
                RushPacketFactory.Inst.getChallengeResultPacket.addId(tempdata.UserID);
            } else if (getDataType(index) == 1) {
                ChallengeRecommendFriendPacket.ChallengeRecommendRoleData tempdata = getChallengeRecommendRoleData(index);
                RushPacketFactory.Inst.getChallengeResultPacket.addId(tempdata.id);
            }
            this.selectedLable.gameObject.SetActive(true);
        }
    }

    void Update() {
        // Polled every frame: only the row whose index matches addfriendIndex consumes the flag,
        // resets the index to -1 and hides its button.
        if (KartOptions.Instance.addfriendResult) {
            if (index == KartOptions.Instance.addfriendIndex) {
                KartOptions.Instance.addfriendResult = false;
                KartOptions.Instance.addfriendIndex = -1;
                addBtn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sends the row's userid with 66 through the client message path, and records the row index so
    /// Update can match the reported result.
    /// </summary>
    void add_btn() {
        MonoBehaviourMessage2Param<int, int> message = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
        message.Initialize(userid, 66);
        MonoBehaviourExCenter.Instance.SendMessage(0, 1024, message);
        KartOptions.Instance.addfriendIndex = index;
    }
    void OnDestroy() { }
}
