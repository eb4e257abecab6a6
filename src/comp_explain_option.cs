/*
 * Builds the option panel on the parent object. It finds the panel's sprites, texts, slider and
 * radio buttons by child name, localizes the labels, and sets the controls from KartOptions.
 * Language and controller choices are written to KartOptions.Instance and saved with SaveRegistry
 * as soon as they are read from the radio buttons, and a controller choice also swaps the key
 * image. The BGM slider acts as a two-position switch: value changes are only recorded, and the
 * setting is applied and saved when the pointer is released. Start must run first, because every
 * other method uses the references it fills in.
 */
using UnityEngine;

public class comp_explain_option : MonoBehaviour {
	
	GameObject			go;
	
	Component[] 		btnArray;
	Component[] 		spriteArray;
	Component[] 		spriteTextArray;
	Component[] 		radioArray;
	Component[] 		sliderArray;

	AutoSprite			s;
	
	SpriteText			sound_text;
	SpriteText			language_text;
	SpriteText			control_text;
	
	UISlider			slider;
	
	UIRadioBtn			langBtn1;
	UIRadioBtn			langBtn2;
	UIRadioBtn			langBtn3;
	UIRadioBtn			langBtn4;

	UIRadioBtn			ctlBtn1;
	UIRadioBtn			ctlBtn2;
	UIRadioBtn			ctlBtn3;

	float				sliderValue;
	
	Texture2D			texture;

	string				path;
	string				targetMode_;
	string				language;

	void Start() {
		
		language = MENUScript.LANGUAGE;
		
		// Searches start at the parent, so siblings of this component's object are included, and
		// the true argument also collects inactive children.
		go = base.transform.parent.gameObject;
		
		btnArray = go.gameObject.GetComponentsInChildren(typeof(UIButton), true);
		spriteArray = go.gameObject.GetComponentsInChildren(typeof(AutoSprite), true);
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		radioArray = go.GetComponentsInChildren(typeof(UIRadioBtn), true);
		sliderArray = go.GetComponentsInChildren(typeof(UISlider), true);

		for(int i=0; i<spriteArray.Length; i++) {
			if(spriteArray[i].name == "control_img") {
				s = (AutoSprite) spriteArray[i];   
				// Picks the key-layout image by controller number. For example, Controller 2 loads
				// the texture at image/option/key_2 from a Resources folder.
				path = string.Format("image/option/key_{0}", KartOptions.Instance.Controller);
				texture = (Texture2D) Resources.Load(path, typeof(Texture2D));
				s.renderer.material.SetTexture("_MainTex", texture);
			}
		}


		for(int i=0; i<spriteTextArray.Length; i++) {
			if(spriteTextArray[i].name == "sound_text") {
				sound_text = (SpriteText) spriteTextArray[i];  
				// changeFont returns the text object to use from here on, so its result replaces
				// the field before the localized text is set.
				sound_text = fontManager.changeFont(sound_text, language, "shadow");
				sound_text.Text = MenuTextManager.Inst.GetText("MAIN_OPTION_SOUND");
			}else if(spriteTextArray[i].name == "language_text") {
				language_text = (SpriteText) spriteTextArray[i];  
				language_text = fontManager.changeFont(language_text, language, "shadow");
				language_text.Text = MenuTextManager.Inst.GetText("MAIN_OPTION_LANG");
			}else if(spriteTextArray[i].name == "control_text") {
				control_text = (SpriteText) spriteTextArray[i];  
				control_text = fontManager.changeFont(control_text, language, "shadow");
				control_text.Text = MenuTextManager.Inst.GetText("MAIN_OPTION_CONTROL");
			}
		}


		for(int i=0; i<sliderArray.Length; i++) {
			if(sliderArray[i].name == "slider") {
				slider = (UISlider) sliderArray[i];   
				slider.AddValueChangedDelegate(new EZValueChangedDelegate(sliderValueChangedDelegate));
				slider.AddInputDelegate(new EZInputDelegate(inputDelegate));
			}
		}



		for(int i=0; i<radioArray.Length; i++) {
			
			if(radioArray[i].name == "selectType1") {
				langBtn1 = (UIRadioBtn) radioArray[i];   
				langBtn1.scriptWithMethodToInvoke = this;
			}else if(radioArray[i].name == "selectType2") {
				langBtn2 = (UIRadioBtn) radioArray[i];   
				langBtn2.scriptWithMethodToInvoke = this;
			}else if(radioArray[i].name == "selectType3") {
				langBtn3 = (UIRadioBtn) radioArray[i];   
				langBtn3.scriptWithMethodToInvoke = this;
			}else if(radioArray[i].name == "selectType4") {
				langBtn4 = (UIRadioBtn) radioArray[i]; 
				langBtn4.scriptWithMethodToInvoke = this;
			//for controller
			}else if(radioArray[i].name == "selectCtl1") {
				ctlBtn1 = (UIRadioBtn) radioArray[i];   
				ctlBtn1.scriptWithMethodToInvoke = this;
			}else if(radioArray[i].name == "selectCtl2") {
				ctlBtn2 = (UIRadioBtn) radioArray[i];   
				ctlBtn2.scriptWithMethodToInvoke = this;
			}else if(radioArray[i].name == "selectCtl3") {
				ctlBtn3 = (UIRadioBtn) radioArray[i];   
				ctlBtn3.scriptWithMethodToInvoke = this;
			}

		}
		
		// All language buttons go to state 1 first, then the one matching the saved language goes
		// to state 0. A language outside these four leaves every button in state 1. These calls
		// need each named button to exist, or they throw.
		langBtn1.SetState(1);
		langBtn2.SetState(1);
		langBtn3.SetState(1);
		langBtn4.SetState(1);
		
		if( KartOptions.Instance.DefaultLanguage == "ko")
			langBtn1.SetState(0);
		else if( KartOptions.Instance.DefaultLanguage == "ja")
			langBtn2.SetState(0);
		else if( KartOptions.Instance.DefaultLanguage == "zh_CN")
			langBtn3.SetState(0);
		else if( KartOptions.Instance.DefaultLanguage == "en")
			langBtn4.SetState(0);

		ctlBtn1.SetState(1);
		ctlBtn2.SetState(1);
		ctlBtn3.SetState(1);
		
		if( KartOptions.Instance.Controller == 0)
			ctlBtn1.SetState(0);
		else if( KartOptions.Instance.Controller == 1)
			ctlBtn2.SetState(0);
		else if ( KartOptions.Instance.Controller == 2)
			ctlBtn3.SetState(0);


		// The slider position is inverted relative to the flag: 0 means BGM on and 1 means BGM
		// off.
		if(KartOptions.Instance.Bgm) {
			slider.Value = 0f;
		}else if(!KartOptions.Instance.Bgm) {
			slider.Value = 1f;
		}
	}

	/// <summary>
	/// Reads the radio buttons in order, so if more than one reports Value true, the last one
	/// checked wins. MENUScript.LANGUAGE is updated after saving, and labels already localized in
	/// Start are not redone here.
	/// </summary>
	void selectLanguage() {
		if(langBtn1.Value) {
			KartOptions.Instance.DefaultLanguage = "ko";
		}
		if(langBtn2.Value) {
			KartOptions.Instance.DefaultLanguage = "ja";
		}
		if(langBtn3.Value) {
			KartOptions.Instance.DefaultLanguage = "zh_CN";
		}
		if( langBtn4.Value) {
			KartOptions.Instance.DefaultLanguage = "en";		
		}
		Debug.Log ("KartOptions.Instance.DefaultLanguage ::" + KartOptions.Instance.DefaultLanguage);
		KartOptions.Instance.SaveRegistry();
		MENUScript.LANGUAGE = KartOptions.Instance.DefaultLanguage;
	}

	void selectControls() {
		if(ctlBtn1.Value) {
			KartOptions.Instance.Controller = 0;
		}
		if(ctlBtn2.Value) {
			KartOptions.Instance.Controller = 1;
		}
		if(ctlBtn3.Value) {
			KartOptions.Instance.Controller = 2;
		}


		KartOptions.Instance.SaveRegistry();

		// Uses the same path rule as Start, so the key image follows the newly saved controller.
		path = string.Format("image/option/key_{0}", KartOptions.Instance.Controller);
		texture = (Texture2D) Resources.Load(path, typeof(Texture2D));
		s.renderer.material.SetTexture("_MainTex", texture);
	}

	/// <summary>
	/// Only records the latest position. Nothing is applied or saved until the pointer is released
	/// in inputDelegate.
	/// </summary>
	void sliderValueChangedDelegate(IUIObject obj) {
		if( obj == this.slider) {
			sliderValue = this.slider.Value;
		}
	}

	void inputDelegate(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
			// Snaps to the nearer end. A release at 0.7 turns BGM off and sets the slider to 1,
			// while 0.5 or less turns it on and sets the slider to 0.
			if( sliderValue > .5f) {
				KartOptions.Instance.Bgm = false;
				slider.Value = 1f;

			}else {
				KartOptions.Instance.Bgm = true;
				slider.Value = 0f;
			}
			// The BGM change is saved here; the language and the controller are saved where they are chosen.
			KartOptions.Instance.SaveRegistry();
			Debug.Log("KartOptions.Instance.Bgm::" + KartOptions.Instance.Bgm);
		}
	}
}
