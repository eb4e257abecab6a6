/*
 * Shows the details of the mission chosen in the menu and starts it. Start finds the labels and
 * the button under the parent object, applies fonts, captions the button, sets bIsInitialized, and
 * then RefreshList fills the title, condition and explanation from text table 4. click_btn marks
 * the challenge-verification packet and posts a client message. gameStart reads the same packet's
 * haspower value and either launches the mission track, reports a locked track or calls
 * comp_menuChallenge.addPower.
 */
using UnityEngine;
using System.Xml.XPath;

public class comp_explain_mission : MonoBehaviour
{
    private GameObject go;
    private Component[] spriteTextArray;
    private Component[] btnArray;
    private UIButton Btn;
    private AutoSprite s;
    private SpriteText st;
    private SpriteText btn_text;
    private SpriteText missionExplain;
    private SpriteText missionCondition;
    private SpriteText missionTitle;

    /// <summary>
    /// Keeps RefreshList from running until Start has found the labels it writes to.
    /// </summary>
    private bool bIsInitialized = false;
    private string path;
    private string assetName;
    private void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }
    void Start()
    {
        go = this.transform.parent.gameObject;
        btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
        spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);


        for (int i = 0; i < spriteTextArray.Length; i++)
        {

            // This check is a plain if rather than part of the else-if chain below, so it is
            // tested on its own for every label.
            if (spriteTextArray[i].name == "explain_mission_btn_text")
            {
                btn_text = (SpriteText)spriteTextArray[i];
                btn_text = fontManager.changeFont(btn_text, MENUScript.LANGUAGE, "shadow");
            }

            if (spriteTextArray[i].name == "mainModeTitle")
            {
                missionTitle = (SpriteText)spriteTextArray[i];
                missionTitle = fontManager.changeFont(missionTitle, MENUScript.LANGUAGE, "shadow");
            }
            else if (spriteTextArray[i].name == "missionConditionTitle_text")
            {
                st = (SpriteText)spriteTextArray[i];
                st = fontManager.changeFont(st, MENUScript.LANGUAGE, "shadow");

                st.Text = MenuTextManager.Inst.GetText("MAIN_MISSION_CONDITION");
            }

            else if (spriteTextArray[i].name == "missionExplain")
            {
                missionExplain = (SpriteText)spriteTextArray[i];
                // Explanation and condition use the global font effect from MENUScript instead of
                // a fixed style.
                missionExplain = fontManager.changeFont(missionExplain, MENUScript.LANGUAGE, MENUScript.FONT_EFFECT);
            }
            else if (spriteTextArray[i].name == "missionCondition")
            {
                missionCondition = (SpriteText)spriteTextArray[i];
                missionCondition = fontManager.changeFont(missionCondition, MENUScript.LANGUAGE, MENUScript.FONT_EFFECT);
            }
        }
        for (int i = 0; i < btnArray.Length; i++)
        {
            if (btnArray[i].name == "btn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
            }
        }
        // Runs after both loops and needs the first loop to have found the button label.
        btn_text.Text = MenuTextManager.Inst.GetText("MAIN_ALL_START");
        bIsInitialized = true;

        RefreshList();
    }
    private void click_btn()
    {
        // Takes the message instance from the factory; the cast expects a message with two int
        // parameters.
        MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);

        // Both packet fields are set before the message goes out, and gameStart later reads
        // haspower from this same packet object.
        RushPacketFactory.Inst.getVerifyChallengePacket.gameType = 1;
        RushPacketFactory.Inst.getVerifyChallengePacket.type = 1;
        msg.Initialize(0, 71);
        MonoBehaviourExCenter.Instance.SendMessage(0, 1024, msg);
    }
    private void gameStart()
    {
        // With haspower 0 the mission is launched, with 1062 addPower is called, and any other
        // value leaves the method with no action.
        if (RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 0)
        {
            RushProtectData.Instance.encSelList = MENUScript.getListIndex().ToString();
            // The selected list index picks both the asset name and the mode from the mission
            // definitions. This local assetName hides the field of the same name, and int.Parse
            // throws if the Mode entry is not an integer.
            string assetName = MissionAssetDefinitionManager.Instance.GetXmlData("Asset", MENUScript.getListIndex());
            int selectedTrackNum = MissionAssetDefinitionManager.Instance.GetAssetIdByAssetName(assetName);
            int modeNum = int.Parse(MissionAssetDefinitionManager.Instance.GetXmlData("Mode", MENUScript.getListIndex()));

            // Only an opened track is launched; the mode and the MISSION type go into the kart
            // parameters before the stage changes to GAME.
            if (Statistics.Instance.IsTrackOpened(selectedTrackNum))
            {
                KartManager.Instance.parameter_.gameMode_ = (GameMode)modeNum;
                KartManager.Instance.parameter_.gameType_ = GameType.MISSION;

                KartOptions.Instance.SelectMissionTrack = selectedTrackNum;
                StageController.Instance.ChangeStage(StageType.GAME);
            }
            else
            {
                // For a locked track, shows the track error text and leaves the stage unchanged.
                popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("COMMON_ERROR_TRACK"));
                return;
            }
        }
        else if (RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 1062)
        {
            comp_menuChallenge.addPower();
        }
    }

    private void RefreshList()
    {
        if (bIsInitialized == true)
        {
            assetName = MissionAssetDefinitionManager.Instance.GetXmlData("Asset", MENUScript.getListIndex());
            // The asset's own index, not the list index, selects the row in table 4.
            int assetIndex = MissionAssetDefinitionManager.Instance.GetAssetIndex(assetName);

            missionTitle.Text = TextManager.Instance.getValue(4, assetIndex, "Name");
            missionCondition.Text = TextManager.Instance.getValue(4, assetIndex, "Condition");
            missionExplain.Text = TextManager.Instance.getValue(4, assetIndex, "Explain");
        }
    }
}
