using UnityEngine;

/// <summary>
/// Fills one track entry, with image and name, from the row's index.
/// </summary>
public class list_setting_menu_front : MonoBehaviour {

	// Local Properties
	private Component[] spriteArray;
	private Component[] spriteTextArray;
	private IUIListObject newItem;    // User interface list objects manager is empty
	private GameObject go;
	private AutoSprite s;
	private SpriteText st;
	private Texture2D texture;
	private string path;

	private string assetName;
	private string fontEffect;
	private string language;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		Debug.Log("Start() > edit script/list/list_item_menu_front.cs");
		
		go = transform.parent.gameObject;
		
		// User interface list objects manager getting
		newItem = (IUIListObject)go.GetComponent(typeof(IUIListObject));	

		// A field assignment
		fontEffect = MENUScript.FONT_EFFECT;
		language = MENUScript.LANGUAGE;

		// The list index is used directly as the key for the track asset and its name text.
		assetName = TrackAssetDefinitionManager.Instance.GetXmlData("Asset", newItem.Index);
		
		// Child sprite manager get
		spriteArray = newItem.gameObject.GetComponentsInChildren(typeof(AutoSprite), true);
		
		// Child sprite text manager get
		spriteTextArray = newItem.gameObject.GetComponentsInChildren(typeof(SpriteText), true);
		
		// Loop on the child sprites
		for (int i = 0; i < spriteArray.Length; i ++){
			if (spriteArray[i].name ==  "trackImg"){
				s = (AutoSprite)spriteArray[i];
				break;
			}
		}

		path = string.Format("image/track/{0}", assetName);
		texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
		// s stays null when there is no "trackImg" child, and this line would then throw.
		s.renderer.material.SetTexture("_MainTex", texture);
		
		// Loop on the child sprite texts
		for (int i = 0; i < spriteTextArray.Length; i ++){
			if (spriteTextArray[i].name == "mainModeTitle"){
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = TextManager.Instance.getValue(2, (newItem.Index), "Name");
			}else if (spriteTextArray[i].name == "recodeTitle"){
				st = (SpriteText)spriteTextArray[i];
				// The record title and time are fixed strings, not loaded data.
				st.Text = "High Speed";
			}
			else if (spriteTextArray[i].name == "highRecode"){
				st = (SpriteText)spriteTextArray[i];
				st.Text = "01:11:12";
			}
		}
	}

	void RefreshList () {
	}
}
