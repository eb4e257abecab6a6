/*
 * Handles the in-race pause menu: Start binds its back, main-menu and control-settings buttons to
 * this component, and the handlers resume the race, tear down the race HUD and load the main menu
 * scene, or swap to the control-settings panel that gamePanelPause2 drives.
 */
using UnityEngine;

public class gamePanelPause3 : MonoBehaviour {
	
	public UIButton Btn;
	
	private GameObject go;
	private Component[] btnArray;
	
	private string key1;
	private string key2;
	
	private bool bIsProcessing;
	
	void Start() {
		go = transform.parent.gameObject;
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		
		key1 = MenuAssetDefinitionManager.Instance.GetXmlData("ListPrefabFront", MENUScript.getCtlMenuIndex());
		key2 = MenuAssetDefinitionManager.Instance.GetXmlData("ListPrefabBack", MENUScript.getCtlMenuIndex());
		
		for(int i=0; i<btnArray.Length; i++){
			if(btnArray[i].name == "backBtn"){
				Btn = (UIButton)btnArray[i];
				Btn.scriptWithMethodToInvoke = this;
				Debug.Log("backBtn() > ");
				
			}else if(btnArray[i].name == "mainBtn"){
				Btn = (UIButton)btnArray[i];
				Btn.scriptWithMethodToInvoke = this;
				Debug.Log("mainBtn() > ");
			} else if (btnArray[i].name == "settingControlBtn") {
				// Btn is overwritten on each match and ends holding the last button found; only
				// the invoke target matters.
				Btn = (UIButton)btnArray[i];
				Btn.scriptWithMethodToInvoke = this;
				Debug.Log("settingControlBtn() > ");
			}
		}
	}
	
	void backBtn(){
		MENUScript.removePrefab(key1);
		MonoBehaviourExCenter.Instance.SendMessage(0, 2,
			((MonoBehaviourMessage1Param<GameStageCommand>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.GAMESTAGE_COMMAND))
			.Initialize(GameStageCommand.RESUME));
	}

	void mainBtn(){

		// The flag is set after LoadLevel and never cleared, so repeated taps before the scene
		// changes run the teardown only once.
		if(!this.bIsProcessing)
		{
			// Time.timeScale persists across scene loads, so it is set back to 1 before leaving.
			Time.timeScale = 1;
			MENUScript.removePrefab(key1);
		
			MENUScript.removePrefab("gamePanelControllerA");
			MENUScript.removePrefab("gamePanelControllerB");
			MENUScript.removePrefab("gamePanelControllerC");
			
			MENUScript.removePrefab("comp_itemSlot");
			MENUScript.removePrefab("comp_minimap");	
			MENUScript.removePrefab("comp_speedgun");	
			MENUScript.removePrefab("ingame_ranking");

			KartManager.Instance.parameter_.startPositions_ = null;
			
			MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>) MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			msg.Initialize(0, 17);
			MonoBehaviourExCenter.Instance.SendMessage(0, 1024, msg);
			
			Debug.Log("Back To Main Menu");
            KartManager.Instance.parameter_.Stage = StageType.MAIN;
			Application.LoadLevel("track_mainmenu");
			bIsProcessing = true;
		}
	}
	
	void settingControlBtn()
	{
		MENUScript.removePrefab(key1);
		MENUScript.playPrefab(key2);
	}
}
