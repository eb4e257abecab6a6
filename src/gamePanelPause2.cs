/*
 * Lets the player pick one of three steering control schemes on a panel opened from the pause
 * menu. Start binds the panel's buttons to this component, localizes its labels, reads prefab
 * names for the current control-menu index, and shows the scheme KartOptions already holds. Each
 * scheme handler saves the index, sets analog steering, swaps the on-screen controller prefabs and
 * then calls SetController to sync the buttons, the controller objects and the title.
 */
using UnityEngine;

public class gamePanelPause2 : MonoBehaviour {
	
	public UIButton Btn;
	
	public UIButton BtnA;
	public UIButton BtnB;
	public UIButton BtnC;
	public GameObject controllerA;
	public GameObject controllerB;
	public GameObject controllerC;
	
	public GameObject Panel2; 
	
	private string key1;
	private string key2;
	
	private string ctl1;
	private string ctl2;
	private string ctl3;
	
	private SpriteText key_title;
	
	void Start() {
		GameObject go = transform.parent.gameObject;
		// The true argument includes inactive children, so hidden buttons and labels are still
		// found; matching is by exact GameObject name.
		Component[] btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		Component[] spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		
		// FindWithTag returns only active objects, so all three controller objects must be active
		// when Start runs; SetController deactivates two of them afterwards.
		controllerA = GameObject.FindWithTag("ControlA");
		controllerB = GameObject.FindWithTag("ControlB");
		controllerC = GameObject.FindWithTag("ControlC");
		
		// key1 and key2 are the front and back prefab names for this control-menu index;
		// gamePanelPause3 removes key1 and plays key2 to open this panel, and backBtn reverses
		// that swap.
		key1 = MenuAssetDefinitionManager.Instance.GetXmlData("ListPrefabFront", MENUScript.getCtlMenuIndex());
		key2 = MenuAssetDefinitionManager.Instance.GetXmlData("ListPrefabBack", MENUScript.getCtlMenuIndex());
		
		// Prefab names for the three controller layouts; ctl1, ctl2 and ctl3 pair with Controller
		// values 0, 1 and 2 in the handlers below.
		ctl1 = MenuAssetDefinitionManager.Instance.GetXmlData("ControllerA", MENUScript.getCtlMenuIndex());
		ctl2 = MenuAssetDefinitionManager.Instance.GetXmlData("ControllerB", MENUScript.getCtlMenuIndex());
		ctl3 = MenuAssetDefinitionManager.Instance.GetXmlData("ControllerC", MENUScript.getCtlMenuIndex());
		
		string language = MENUScript.LANGUAGE;
		
		for(int i=0; i<btnArray.Length; i++){
			if(btnArray[i].name == "backBtn"){
				Btn = (UIButton)btnArray[i];
				// Recognized buttons get this component as their invoke target; the handler
				// methods below share the button names.
				Btn.scriptWithMethodToInvoke = this;
			}else if(btnArray[i].name == "controlABtn"){
				BtnA = (UIButton)btnArray[i];
				BtnA.scriptWithMethodToInvoke = this;
			}else if(btnArray[i].name == "controlBBtn"){
				BtnB = (UIButton)btnArray[i];
				BtnB.scriptWithMethodToInvoke = this;
			}else if(btnArray[i].name == "controlCBtn"){
				BtnC = (UIButton)btnArray[i];
				BtnC.scriptWithMethodToInvoke = this;
			}
		}
		
		for(int j=0; j<spriteTextArray.Length; j++){
			if(spriteTextArray[j].name == "key_title"){
				key_title = (SpriteText)spriteTextArray[j];
				// setFont returns the label it was given, so the result is kept; key_title only
				// gets its font here because SetController writes its text.
				key_title = fontManager.setFont(key_title, language, "normal");
			}else if(spriteTextArray[j].name == "text_break"){
				SpriteText text_break = (SpriteText)spriteTextArray[j];
				text_break = fontManager.setFont(text_break, language, "normal");
				text_break.Text = MenuTextManager.Inst.GetText("MAIN_INGAME_CONTROL_BRAKE");
			}else if(spriteTextArray[j].name == "text_drift" 
				|| spriteTextArray[j].name == "text_driftL"
				|| spriteTextArray[j].name == "text_driftR"){
				SpriteText text_drift = (SpriteText)spriteTextArray[j];
				text_drift = fontManager.setFont(text_drift, language, "normal");
				text_drift.Text = MenuTextManager.Inst.GetText("MAIN_INGAME_CONTROL_DRIFT");
			}else if(spriteTextArray[j].name == "text_gyro"){
				SpriteText text_gyro = (SpriteText)spriteTextArray[j];
				text_gyro = fontManager.setFont(text_gyro, language, "normal");
				text_gyro.Text = MenuTextManager.Inst.GetText("MAIN_INGAME_CONTROL_GYROSCOPES");
			}else if(spriteTextArray[j].name == "text_left" 
					|| spriteTextArray[j].name == "text_right"){
				SpriteText text_eft = (SpriteText)spriteTextArray[j];
				text_eft = fontManager.setFont(text_eft, language, "normal");
				text_eft.Text = MenuTextManager.Inst.GetText("MAIN_INGAME_CONTROL_ARROW");
			}
		}
		
		// Runs last so the buttons, labels and controller objects above are already found; it
		// reflects the saved scheme without touching the played prefabs.
		SetController(KartOptions.Instance.Controller);
	}
	
	void backBtn(){
		MENUScript.removePrefab(key2);
		MENUScript.playPrefab(key1);
	}
	
	void controlABtn() {
		KartOptions.Instance.Controller = 0;
		KartOptions.Instance.SaveRegistry();
		
		// Unity references to destroyed objects compare equal to null, so a controller destroyed
		// since Start is looked up again by tag; SetController needs all three to be non-null.
		if( this.controllerA == null )
			this.controllerA = GameObject.FindWithTag("ControlA");
		
		if( this.controllerB == null )
			this.controllerB = GameObject.FindWithTag("ControlB");
		
		if( this.controllerC == null )
			this.controllerC = GameObject.FindWithTag("ControlC");
		
		// Only scheme A (index 0) turns analog steering on; B and C turn it off.
		InputController.Instance.AnalogSteer = true;
		
		// The other two layouts are removed before the chosen one is played, so only the chosen
		// layout is left played by this panel.
		MENUScript.removePrefab(this.ctl2);
		MENUScript.removePrefab(this.ctl3);
		MENUScript.playPrefab(this.ctl1);

		SetController(0);
	}

	void controlBBtn() {
		KartOptions.Instance.Controller = 1;
		KartOptions.Instance.SaveRegistry();
		
		if( this.controllerA == null )
			this.controllerA = GameObject.FindWithTag("ControlA");
		
		if( this.controllerB == null )
			this.controllerB = GameObject.FindWithTag("ControlB");
		
		if( this.controllerC == null )
			this.controllerC = GameObject.FindWithTag("ControlC");
		

		InputController.Instance.AnalogSteer = false;

		MENUScript.removePrefab(this.ctl1);
		MENUScript.removePrefab(this.ctl3);
		MENUScript.playPrefab(this.ctl2);
		
		SetController(1);
	}

	void controlCBtn() {
		KartOptions.Instance.Controller = 2;
		KartOptions.Instance.SaveRegistry();
		
		if( this.controllerA == null )
			this.controllerA = GameObject.FindWithTag("ControlA");
		
		if( this.controllerB == null )
			this.controllerB = GameObject.FindWithTag("ControlB");
		
		if( this.controllerC == null )
			this.controllerC = GameObject.FindWithTag("ControlC");

		InputController.Instance.AnalogSteer = false;
		
		MENUScript.removePrefab(this.ctl1);
		MENUScript.removePrefab(this.ctl2);
		MENUScript.playPrefab(this.ctl3);
		
		SetController(2);
	}
	
	/// <summary>
	/// Mirrors index 0, 1 or 2 in the UI: the chosen button gets state 1 and the others 0, only the
	/// matching controller object stays active, and key_title gets that scheme's help text. For
	/// example, control 1 activates controllerB and shows MAIN_HELP_CONTROL_B; any other value
	/// matches no case and changes nothing.
	/// </summary>
	void SetController(int control) {
		switch(control) {
		case 0:
			this.BtnA.SetState(1);
			this.BtnB.SetState(0);
			this.BtnC.SetState(0);
			
			this.controllerA.SetActive(true);
			this.controllerB.SetActive(false);
			this.controllerC.SetActive(false);			
			
			this.key_title.Text = MenuTextManager.Inst.GetText("MAIN_HELP_CONTROL_A");
			break;
			
		case 1:
			this.BtnA.SetState(0);
			this.BtnB.SetState(1);
			this.BtnC.SetState(0);
			
			this.controllerA.SetActive(false);
			this.controllerB.SetActive(true);
			this.controllerC.SetActive(false);
			
			this.key_title.Text = MenuTextManager.Inst.GetText("MAIN_HELP_CONTROL_B");
			break;
			
		case 2:
			this.BtnA.SetState(0);
			this.BtnB.SetState(0);
			this.BtnC.SetState(1);
			
			this.controllerA.SetActive(false);
			this.controllerB.SetActive(false);
			this.controllerC.SetActive(true);
			
			this.key_title.Text = MenuTextManager.Inst.GetText("MAIN_HELP_CONTROL_C");
			break;
		}
		
		Debug.Log("title Text - " + this.key_title.Text);
	}
}
