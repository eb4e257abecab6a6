/*
 * Fills one row of a challenge list from the challenge list packet entry at the row's list index.
 * Start finds child labels and buttons by name, toggles them by whether the entry is self-created,
 * and fills the map, mode, remaining-time and finished-state labels. click_btn passes the index to
 * the challengelist script to request details, and acc_challenge fills the accept packet from the
 * same entry and posts a client message. Every method reads listInfos[index], so the list packet
 * must already hold that entry.
 */
using System;

using UnityEngine;

public class list_challenge_list : MonoBehaviour {
    public byte index;
    GameObject go;
    IUIListObject newItem;
    Component[] spriteArray;
    Component[] btnArray;
    SpriteText labletext;
    void Start() {
        go = this.transform.parent.gameObject;
        newItem = (IUIListObject)go.GetComponent(typeof(IUIListObject));
        // The parent's list index is cast to byte, keeping only its low eight bits.
        index = (byte)newItem.Index;

        // Passing true includes inactive children, so labels hidden in the prefab are still found
        // and can be toggled.
        spriteArray = go.GetComponentsInChildren(typeof(SpriteText), true);
        btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
        // Self-created entries hide name1 and the accept button and show the group name in
        // firstname.
        if (RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isSelfCreate()) {
            for (int i = 0; i < spriteArray.Length; i++) {

                if (spriteArray[i].name == "name1") {
                    spriteArray[i].gameObject.SetActive(false);
                } else if (spriteArray[i].name == "firstname") {
                    ((SpriteText)spriteArray[i]).Text = RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].grougName;
                }
            }
            for (int i = 0; i < btnArray.Length; i++) {
                if (btnArray[i].name == "acceptChallenge") {
                    btnArray[i].gameObject.SetActive(false);
                }
            }
        } else {
            for (int i = 0; i < spriteArray.Length; i++) {
                if (spriteArray[i].name == "addname1") {
                    // Kept in a field because the next loop positions firstname1 from this label's
                    // width, so this loop must run first.
                    labletext = (SpriteText)spriteArray[i];
                    labletext.Text = RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].grougName;
                }
            }
            for (int i = 0; i < spriteArray.Length; i++) {
                if (spriteArray[i].name == "name") {
                    spriteArray[i].gameObject.SetActive(false);
                } else if (spriteArray[i].name == "firstname1") {
                    // firstname1 is moved to sit right of addname1: its x becomes addname1's x
                    // plus the text width plus a fixed gap, and y and z stay. If addname1 was not
                    // found, labletext is null and the resulting exception is only logged.
                    SpriteText sp = (SpriteText)spriteArray[i];
                    float tempY = sp.transform.position.y;
                    float tempZ = sp.transform.position.z;
                    try {
                        float tempWidth =labletext.GetWidth(labletext.Text);
                        sp.transform.position = new Vector3(labletext.transform.position.x+tempWidth+0.1830053f, tempY, tempZ);
                    } catch(Exception e) {
                        Debug.LogError("firstname1 "+e.ToString());
                    }
                }
            }
            for (int i = 0; i < btnArray.Length; i++) {
                if (btnArray[i].name == "arrow") {
                    
                    btnArray[i].gameObject.SetActive(false);
                     Debug.LogError("SetActive false ");
                }
            }
        }

        for (int i = 0; i < spriteArray.Length; i++) {
            if (spriteArray[i].name == "mapdetail") {
                // The map name is resolved in three steps: mapID to asset name, asset name to
                // asset id, asset id to the localized track name.
                string temp = MissionAssetDefinitionManager.Instance.GetXmlData("Asset", RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].mapID);
                int assetid = MissionAssetDefinitionManager.Instance.GetAssetIdByAssetName(temp);
                ((SpriteText)spriteArray[i]).Text = TextManager.Instance.getValue((int)AssetType.TRACK, assetid, "Name");
            } else if (spriteArray[i].name == "modeldetail") {
                ((SpriteText)spriteArray[i]).Text = RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].model == 0 ? MenuTextManager.Inst.GetText("MENU_CHALLENGE_ITEM") : MenuTextManager.Inst.GetText("MENU_CHALLENGE_SPEED");
            } else if (spriteArray[i].name == "timedetail") {
                // remaindTime is in seconds; 5430 gives hour 1 and min 30, so both parts appear,
                // while zero parts are left out and a value under 60 yields an empty label.
                int temp = RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].remaindTime;
                int hour = temp / 3600;
                int min = (temp - hour * 3600) / 60;
                ((SpriteText)spriteArray[i]).Text = (hour > 0 ? (hour + SysTextManager.Inst.GetText("HOURS")) : string.Empty) + (min > 0 ? (min + SysTextManager.Inst.GetText("MINUTES")) : string.Empty);
            } else if (spriteArray[i].name == "overtip1") {
                // overtip1 is hidden for finished entries and overtip2 for unfinished ones, so
                // only the one matching isover stays visible.
                if ( RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isover) {
                    ((SpriteText)spriteArray[i]).gameObject.SetActive(false);
                    continue;
                }
            } else if (spriteArray[i].name == "overtip2") {
                if (!RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isover) {

                    ((SpriteText)spriteArray[i]).gameObject.SetActive(false);
                    continue;
                }
            }
        }
    }

    void Update() {
    }

    void click_btn() {
        // The detail index is stored before reqDetail is called, so it is in place when reqDetail
        // runs.
        RushPacketFactory.Inst.getChallengeListDetailPacket.detailindex = index;
        // Find returns null unless a challengelist(Clone) object with a _script child is in the
        // scene.
        GameObject.Find("challengelist(Clone)/_script").GetComponent<challengelist>().reqDetail();
    }
    void acc_challenge() {
        int datatempID = RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].mapID;
        string temp = MissionAssetDefinitionManager.Instance.GetXmlData("Asset", RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].mapID);
        int assetid = MissionAssetDefinitionManager.Instance.GetAssetIdByAssetName(temp);
        // The map is turned into an asset id the same way as for the mapdetail label, then passed
        // with the entry's model and group id.
        RushPacketFactory.Inst.getAcceptChallengePacket.inittializeData(RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].model, assetid, RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].grougId);
        MonoBehaviourMessage2Param<int, int> message = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
        message.Initialize(0, 78);
        MonoBehaviourExCenter.Instance.SendMessage(0, 1024, message);
    }
}
