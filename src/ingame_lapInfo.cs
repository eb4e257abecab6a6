/*
 * Shows the player's lap as "current/max" on a HUD label, rewritten every frame; lap 2 of 3 reads
 * "2/3".
 */
using UnityEngine;

public class ingame_lapInfo : MonoBehaviour {
	
	private GameObject go;
	private Component[] spriteTextArray;
	
	private SpriteText st;
	
	void Start () {
		go = transform.parent.gameObject;
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		
		for(int i=0; i<spriteTextArray.Length; i++){
			if(spriteTextArray[i].name == "ingame_labInfo_text"){
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, MENUScript.FONT_EFFECT);
				break;
			}
		}
	}
	
	/// <summary>
	/// Start must have found the label named ingame_labInfo_text, since st is used here without a
	/// null check.
	/// </summary>
	void Update () {
		int currentLap = KartManager.Instance.goCourse_.GetLap(KartManager.PLAYER_KART_IDX);
		int maxLap = KartManager.Instance.goCourse_.MaxLap;
	
		string lapInfomation = string.Format("{0}/{1}", currentLap, maxLap);
		st.Text = lapInfomation;
	}
}
