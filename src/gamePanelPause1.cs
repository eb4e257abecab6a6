/*
 * Handles the four buttons of the in-game pause view, which Start finds among the parent's
 * children and points at this script. Back removes the key1 prefab and sends RESUME. Restart
 * removes key1 and the in-game prefabs and sends RESTART. Main removes the same prefabs, resets
 * race parameters and changes to the MAIN stage. Settings swaps key1 for key2.
 */
using UnityEngine;

/// <summary>
/// Unity adds a MeshRenderer and a MeshFilter to the object when this component is added, if they
/// are missing.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class gamePanelPause1 : MonoBehaviourEx
{
    GameObject go;
    Component[] btnArray;
    public UIButton Btn;

    public static GameObject test;
    private string key1;
    private string key2;

    // Use this for initialization
    void Start()
    {
        go = transform.parent.gameObject;
        btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
        // key1 and key2 come from the ListPrefabFront and ListPrefabBack entries for the same
        // control menu index. key1 is the same lookup the game panel controllers play on pause, so
        // removing it undoes their playPrefab call.
        key1 = MenuAssetDefinitionManager.Instance.GetXmlData("ListPrefabFront", MENUScript.getCtlMenuIndex());
        key2 = MenuAssetDefinitionManager.Instance.GetXmlData("ListPrefabBack", MENUScript.getCtlMenuIndex());

        for (int i = 0; i < btnArray.Length; ++i)
        {
            // In this else-if chain each button takes only the first name it matches, and Btn
            // keeps the last button matched.
            if ((btnArray[i] as UIButton).name == "backBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Debug.Log("backBtn() > ");
            }
            else if ((btnArray[i] as UIButton).name == "restartBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Debug.Log("restartBtn() > ");
            }
            else if ((btnArray[i] as UIButton).name == "mainBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Debug.Log("mainBtn() > ");
            }
            else if ((btnArray[i] as UIButton).name == "settingControlBtn")
            {
                Btn = (UIButton)btnArray[i];
                Btn.scriptWithMethodToInvoke = this;
                Debug.Log("settingControlBtn() > ");
            }

        }

    }

    private void backBtn()
    {
        MENUScript.removePrefab(key1);
        MonoBehaviourExCenter.Instance.SendMessage(0, 2, ((MonoBehaviourMessage1Param<GameStageCommand>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.GAMESTAGE_COMMAND)).Initialize(GameStageCommand.RESUME));        
    }

    private void restartBtn()
    {                
        MENUScript.removePrefab(key1);
        MENUScript.removePrefab("gamePanelControllerA");
        MENUScript.removePrefab("gamePanelControllerB");
        MENUScript.removePrefab("gamePanelControllerC");
        MENUScript.removePrefab("comp_itemSlot");
        MENUScript.removePrefab("comp_minimap");
        MENUScript.removePrefab("comp_speedgun");
        MENUScript.removePrefab("ingame_ranking");
        MonoBehaviourExCenter.Instance.SendMessage(0, 2, ((MonoBehaviourMessage1Param<GameStageCommand>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.GAMESTAGE_COMMAND)).Initialize(GameStageCommand.RESTART));
    }

    /// <summary>
    /// Of the four buttons, only this one sets Time.timeScale, putting it back to 1 before the
    /// stage changes.
    /// </summary>
    private void mainBtn()
    {
        Time.timeScale = 1f;
        MENUScript.removePrefab(key1);
        MENUScript.removePrefab("gamePanelControllerA");
        MENUScript.removePrefab("gamePanelControllerB");
        MENUScript.removePrefab("gamePanelControllerC");
        MENUScript.removePrefab("comp_itemSlot");
        MENUScript.removePrefab("comp_minimap");
        MENUScript.removePrefab("comp_speedgun");
        MENUScript.removePrefab("ingame_ranking");
        // These race parameters are reset before ChangeStage runs, so they are already in place
        // when the MAIN stage is entered.
        KartManager.Instance.parameter_.startPositions_ = null;
        KartOptions.Instance.IsResetItem = true;
        KartManager.Instance.parameter_.Stage = StageType.MAIN;
        StageController.Instance.ChangeStage(StageType.MAIN);

    }

    /// <summary>
    /// Removes the pause view and plays the key2 prefab. No stage command is sent, so the stage
    /// state is left as it was.
    /// </summary>
    private void settingControlBtn()
    {
        MENUScript.removePrefab(key1);
        MENUScript.playPrefab(key2);        
    }
}
