/*
 * Fills a six-row ranking table once, in Start. It finds every SpriteText under the parent list
 * item, inactive ones included, and matches each by its child name. Each match gets the menu's
 * language and font effect before its text is set. The first row holds the player's rank, name and
 * record; rows two to six show the ranks "1" to "5" beside the user and record fields. Only texts
 * are changed; sprites and buttons are left as they are.
 */
using UnityEngine;

/// <summary>
/// Fills a fixed six-row ranking table by child text names. Row 1 is the player; rows 2 to 6 hold
/// other entries.
/// </summary>
public class list_ranking_menu : MonoBehaviour {

	// Local Properties
	private Component[] spriteArray;
	/// <summary>
	/// Filled once in Start from the parent item's children and walked by a single loop.
	/// </summary>
	private Component[] spriteTextArray = null;
	private IUIListObject newItem;    // User interface list objects manager is empty
	private GameObject go;
	private AutoSprite s = null;
	/// <summary>
	/// Scratch reference reused for each matched text; as a field it still points at the last text
	/// written after Start returns.
	/// </summary>
	private SpriteText st = null;
	private Texture2D texture;
	private string path;

	/// <summary>
	/// Both values are read once in Start, so a later change of the menu's font effect or language
	/// does not restyle this table.
	/// </summary>
	private string fontEffect;
	private string language;

	/// <summary>
	/// These strings are never assigned in this class, so the texts that use them are set to null.
	/// </summary>
	private string myRanking;
	private string myRecord;
	private string user1;
	private string user2;
	private string user3;
	private string user4;
	private string user5;
	private string record1;
	private string record2;
	private string record3;
	private string record4;
	private string record5;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		Debug.Log("Start() > edit script/list/list_ranking_menu.cs");
		
		// The list item component sits on the parent, so the lookup starts one level up; if it is
		// missing, newItem is null and the child search below throws.
		go = transform.parent.gameObject;
		
		// User interface list objects manager getting
		newItem = (IUIListObject)go.GetComponent(typeof(IUIListObject));

		// A field assignment
		fontEffect = MENUScript.FONT_EFFECT;
		language = MENUScript.LANGUAGE;
		
		// Child properties manager get
		spriteTextArray = newItem.gameObject.GetComponentsInChildren(typeof(SpriteText), true);
		
		// Loop on the list of child properties
		for (int i = 0; i < spriteTextArray.Length; i ++)
		{
			// Each row's three names form one if/else-if chain, and the six chains are separate
			// ifs, so every child is tested against all rows but matches at most one branch.
			if (spriteTextArray[i].name == "_no1")
			{
				st = (SpriteText)spriteTextArray[i];
				// changeFont's return value is the text that gets written, so st is replaced
				// before its Text is set.
				st = fontManager.changeFont(st, language, fontEffect);

				st.Text = myRanking;
			}
			else if (spriteTextArray[i].name == "_id1")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				
				// The player's name comes from KartOptions, not from a field of this class.
				st.Text = KartOptions.Instance.DefaultUserName;
			}
			else if (spriteTextArray[i].name == "_time1")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = myRecord;
			}
			
			if (spriteTextArray[i].name == "_no2")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				// Rank labels are fixed strings, one less than the row number: "_no2" shows "1"
				// and "_no6" shows "5".
				st.Text = "1";
			}
			else if (spriteTextArray[i].name == "_id2")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = user1;
			}
			else if (spriteTextArray[i].name == "_time2")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = record1;
			}
			
			if (spriteTextArray[i].name == "_no3")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = "2";
			}
			else if (spriteTextArray[i].name == "_id3")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = user2;
			}
			else if (spriteTextArray[i].name == "_time3")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = record2;
			}
			
			if (spriteTextArray[i].name == "_no4")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = "3";
			}
			else if (spriteTextArray[i].name == "_id4")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = user3;
			}
			else if (spriteTextArray[i].name == "_time4")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = record3;
			}
			
			if (spriteTextArray[i].name == "_no5")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = "4";
			}
			else if (spriteTextArray[i].name == "_id5")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = user4;
			}
			else if (spriteTextArray[i].name == "_time5")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = record4;
			}
			
			// Row 6 follows the same pattern as rows 2 to 5.
			if (spriteTextArray[i].name == "_no6")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = "5";
			}
			else if (spriteTextArray[i].name == "_id6")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = user5;
			}
			else if (spriteTextArray[i].name == "_time6")
			{
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, language, fontEffect);
				st.Text = record5;
			}
		}
		
	}
}
