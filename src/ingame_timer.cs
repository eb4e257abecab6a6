/*
 * Counts down the track's time limit on a HUD label each frame: yellow at 40 seconds left, red and
 * blinking at 10, red and held at zero.
 */
using UnityEngine;

public class ingame_timer : MonoBehaviour {
	
	private GameObject go;
	private Component[] spriteTextArray;
	
	private SpriteText st;
	
	private float missionTime;
	private float CountTime;
	
	void Start () {
		missionTime = 0f;
		
		int count = KartManager.Instance.parameter_.track_;

		float time = float.Parse (MissionAssetDefinitionManager.Instance.GetXmlData("Timelimit", count), System.Globalization.CultureInfo.InvariantCulture);
		
		// The limit comes from the mission XML data for the current track index; float.Parse
		// throws if that entry is not a number.
		missionTime = System.Math.Abs(time);
		
		int menu = MENUScript.currentMenuPos + 1;
		
		go = transform.parent.gameObject;
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		
		for(int i=0; i<spriteTextArray.Length; i++){
			if(spriteTextArray[i].name == "ingame_timer_text"){
				st = (SpriteText)spriteTextArray[i];
				st = fontManager.changeFont(st, MENUScript.LANGUAGE, "MAIN");
				break;
			}
		}
	}

	void Update () {
		float t = KartManager.Instance.GetPlayTime();
	
		float now = missionTime - t;		

		if(now <= 0f) {
			now = 0f;
			st.renderer.enabled = true;
			st.SetColor(Color.red);
		} else if(now <= 10f) {
		
			// CountTime counts frames, so the blink toggles once every 21 frames and its speed
			// follows the frame rate.
			CountTime++;
			
			if(CountTime > 20) {
				st.renderer.enabled = st.renderer.enabled ? false : true;
				CountTime = 0;
			}
			
			st.SetColor(Color.red);
		} else if(now <= 40f) {
			st.SetColor(Color.yellow);
		}
		
		int min = (int)now / 60;
		int sec = (int)now % 60;
		// The third field is hundredths of a second: now = 65.5 gives 1, 5 and 50, shown as
		// "1:05:50".
		int mil = (int)((now - (int)now) * 100);
		
		string result = string.Format("{0}:{1:00}:{2:00}", min ,sec , mil);
		st.Text = result;
	}
}
