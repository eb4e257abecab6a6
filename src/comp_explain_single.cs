/*
 * Drives a single-player track info panel. It binds the track title, the start button and six
 * ranking rows to their fonts and localized text, then asks for the selected track's ranking and
 * fills the rows from userData's ranking dictionary. Start must run first, because it sets
 * bIsInitialized, which UpdateList and RefreshList check before touching any text field. The start
 * button sends a verify-challenge request. gameStart then acts on the reply stored in the same
 * packet: it either starts the selected item or speed track, or calls comp_menuChallenge.addPower.
 */
using System;
using UnityEngine;

public class comp_explain_single : MonoBehaviour {
	void OnDestroy() {
		// Lets Unity free assets that nothing references anymore once this panel is destroyed.
		Resources.UnloadUnusedAssets();
	}
	
	private SpriteText trackTitle;
	private SpriteText rankingTitle;
		
	/// <summary>
	/// Indexed by row: row 0 is the player's own entry and rows 1 to 5 are the top entries; Start
	/// fills each row from the children of ranking1 to ranking6.
	/// </summary>
	private SpriteText[] rank_text = new SpriteText[RANK_COUNT];
	private SpriteText[] user_text = new SpriteText[RANK_COUNT];
	private SpriteText[] record_text = new SpriteText[RANK_COUNT]; 
	
	SpriteText single_btn_text;
	
	GameObject go;
    Component[] spriteTextArray;
	Component[] btnArray;
	Texture2D texture;
	bool bIsInitialized = false;
	string path;
	int trackId;
	AutoSprite s;
	SpriteText st;
	int gameMode;
	/// <summary>
	/// Must equal the length of userListName, or Start indexes past the end of that array.
	/// </summary>
	static int RANK_COUNT = 6;
	int rankKey;
	/// <summary>
	/// Starts at -1 so the first RefreshList call requests data, unless getListIndex also returns
	/// -1.
	/// </summary>
	private int nCurrentIndex = -1;
	private string fontEffect = "normal";
	private string language = MENUScript.LANGUAGE;
	
	string[] userListName = {"ranking1", "ranking2", "ranking3", "ranking4", "ranking5", "ranking6"};
	
	
	void Start() {
		go = transform.parent.gameObject;
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		
		for (int i=0; i<RANK_COUNT; i++)
		{
			// GameObject.Find searches the whole scene, not just this panel; if a row object is
			// missing, it is skipped and its three array slots stay null.
			GameObject l = GameObject.Find(userListName[i]) as GameObject;
			if (l)
			{
				Component[] list_spriteTextArray = l.GetComponentsInChildren(typeof(SpriteText), true);
				for(int j=0; j<list_spriteTextArray.Length; j++) {
					// Child names carry the 1-based row number, so row i=0 expects the names _no1,
					// _id1 and _time1.
					if (list_spriteTextArray[j].name == string.Format("_no{0}",i+1))
					{
						rank_text[i] = (SpriteText)list_spriteTextArray[j];
						// The value returned by changeFont is stored back, so later code uses
						// whatever object it returns.
						rank_text[i] = fontManager.changeFont(rank_text[i], language, fontEffect);
					}
					else if (list_spriteTextArray[j].name == string.Format("_id{0}",i+1))
					{
						user_text[i] = (SpriteText)list_spriteTextArray[j];
						user_text[i] = fontManager.changeFont(user_text[i], language, fontEffect);
					}
					else if (list_spriteTextArray[j].name == string.Format("_time{0}",i+1))
					{
						record_text[i] = (SpriteText)list_spriteTextArray[j];
						record_text[i] = fontManager.changeFont(record_text[i], language, fontEffect);
					}
				}
			}
		}
		

		for(int i=0; i<spriteTextArray.Length; i++) {
			if (spriteTextArray[i].name == "trackTitle")
			{ 
				trackTitle = (SpriteText)spriteTextArray[i];
				trackTitle = fontManager.changeFont(trackTitle, language, "shadow");
			}
			if (spriteTextArray[i].name == "rankingTitle")
			{ 
				rankingTitle = (SpriteText)spriteTextArray[i];
				rankingTitle = fontManager.changeFont(rankingTitle, language, "normal");
				rankingTitle.Text = MenuTextManager.Inst.GetText("MAIN_ITEMSPEED_RANKING");
				
			}
			
			if (spriteTextArray[i].name == "explain_single_btn_text")
		    {
				single_btn_text = (SpriteText)spriteTextArray[i];
				single_btn_text = fontManager.changeFont(single_btn_text, language, "shadow");
            }
		}
		
		
		for(int i=0; i<btnArray.Length; i++) {
            if (btnArray[i].name == "btn") {
                UIButton btn = (UIButton)btnArray[i];
				// Points the button's invoke target at this component, so its click handler runs
				// here.
				btn.scriptWithMethodToInvoke = this;
            }
        }
		
		
		// This requires a child named explain_single_btn_text to have been found above; otherwise
		// single_btn_text is null here.
		single_btn_text.Text = MenuTextManager.Inst.GetText("MAIN_ALL_START");
		
		// Menu position 3 gives mode 0 and position 4 gives mode 1; any other position keeps 0.
		// UpdateList uses gameMode to build rankKey.
		if (MENUScript.currentMenuPos == 3)
		{
			gameMode = 0;
		}
		else if (MENUScript.currentMenuPos == 4)
		{
			gameMode = 1;
		}
		
		bIsInitialized = true;
		// The flag is set before this call because RefreshList does nothing while it is false.
		RefreshList();
	}
	
	/// <summary>
	/// Returns a localized format string, not the final text. Callers pass the rank to
	/// string.Format, so ranks 1 to 3 get their own wording and every other rank gets the generic
	/// one.
	/// </summary>
	string SetRankText(int rank)
	{
		string text="";
		switch(rank)
		{  
		   case 1:  
    			text = MenuTextManager.Inst.GetText("MAIN_RANK_TEXT1");
    			break;  
		   case 2:  
		   		text = MenuTextManager.Inst.GetText("MAIN_RANK_TEXT2");
		   		break;  
			   case 3:  
			   		text = MenuTextManager.Inst.GetText("MAIN_RANK_TEXT3");
			   		break;  
		   default:  
	    			text = MenuTextManager.Inst.GetText("MAIN_RANK_TEXT");
	    			break;    
		}
		
		return text;
	}
	

	
	void click_btn(){
		// Fills the shared verify-challenge packet before sending, so the request goes out with
		// game type 0 and type 1; gameStart later reads haspower from the same packet.
		MonoBehaviourMessage2Param<int, int> objMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		
		RushPacketFactory.Inst.getVerifyChallengePacket.gameType = 0;
		RushPacketFactory.Inst.getVerifyChallengePacket.type = 1;
		objMessage.Initialize(0, 71);
		MonoBehaviourExCenter.Instance.SendMessage(0, 1024, (MonoBehaviourMessage)objMessage);
	}

	void gameStart() {
		// haspower 0 lets the race start, 1062 calls addPower, and any other value does nothing.
		if (RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 0) {
			
			RushProtectData.Instance.encSelList = MENUScript.getListIndex().ToString();
			
			string strValue = MissionAssetDefinitionManager.Instance.GetXmlData("Asset", MENUScript.getListIndex());
			int assetID = MissionAssetDefinitionManager.Instance.GetAssetIdByAssetName(strValue);
			
			if(Statistics.Instance.IsTrackOpened(assetID))
			{
				KartManager.Instance.parameter_.gameType_ = GameType.SINGLE;
				
				// Unlike Start, only position 3 means item mode here; every other position starts
				// speed mode.
				if (MENUScript.currentMenuPos == 3)
				{
					KartManager.Instance.parameter_.gameMode_ = GameMode.ITEM_MODE;
                    KartOptions.Instance.SelectItemTrack = assetID;
				}
				else
				{
					KartManager.Instance.parameter_.gameMode_ = GameMode.SPEED_MODE;
                    KartOptions.Instance.SelectSpeedTrack = assetID;
				}
                StageController.Instance.ChangeStage(StageType.GAME);
			}
			else
			{
				// A track that is not open shows an error box instead of starting.
				popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("COMMON_ERROR_TRACK"));
			}
		}
		else if (RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 1062) {
			comp_menuChallenge.addPower();
		}
	}


	/// <summary>
	/// t/10000 is read as minutes*100 + seconds, with hundredths in the fraction. Example:
	/// t=1234500 gives 123.45, which splits into 1, 23 and 45, producing "1:23:45".
	/// </summary>
	string convRaceTime(int t) {
		float timeF = (float)t/10000;
		
		// The cast applies to timeF before dividing, so this is integer division of the whole
		// part.
		int minutesPart = (int)timeF/100;
		int secondsPart = (int)timeF % 100;
		int milliSecondsPart;

		milliSecondsPart = System.Convert.ToInt32(((timeF*100)%100));
		// Convert.ToInt32 rounds, so a fraction such as .996 becomes 100; this block carries it
		// into the seconds and, when seconds reach 60, into the minutes.
		if (milliSecondsPart >= 100)
		{
			milliSecondsPart -= 100;
			secondsPart++;
			if (secondsPart >= 60)
			{
				secondsPart -= 60;
				minutesPart++;
			}
		}
		string time = string.Format("{0}:{1:00}:{2:00}", minutesPart, secondsPart, milliSecondsPart);
		return time;
	}
	
	/// <summary>
	/// First resets every row to placeholder dashes. Then it writes the player's own row and the
	/// top entries from the ranking stored under rankKey; when no entry exists for that key, the
	/// rows stay as placeholders.
	/// </summary>
	void UpdateList() {
		
		if (bIsInitialized)
		{
			trackId = TrackAssetDefinitionManager.Instance.GetAssetId(MENUScript.getListIndex());
			trackTitle.Text = TextManager.Instance.getValue(2, trackId, "Name");
			
			// Example: track id 12 in mode 1 gives the key 121.
			rankKey = trackId*10 + gameMode;
			for (int i=0; i<RANK_COUNT; i++)
			{
				rank_text[i].Text = "-";
				user_text[i].Text = "--------";
				record_text[i].Text = "--------";
			}
			rank_text[0].Text = MenuTextManager.Inst.GetText("MAIN_RANKING_TXT");
          	
			trackId = TrackAssetDefinitionManager.Instance.GetAssetId(MENUScript.getListIndex());
			
			rankKey = trackId*10 + gameMode;
			trackTitle.Text = TextManager.Instance.getValue(2, trackId, "Name");
			
			if (userData.Instance.mRankingDataDict.ContainsKey(rankKey))
			{
				// A ranking of zero or less means no record, so row 0 shows the no-record message
				// instead.
				if (userData.Instance.mRankingDataDict[rankKey].myRanking > 0)
				{
					user_text[0].Text = string.Format(SetRankText(userData.Instance.mRankingDataDict[rankKey].myRanking), userData.Instance.mRankingDataDict[rankKey].myRanking);
					record_text[0].Text = string.Format("{0}", convRaceTime(userData.Instance.mRankingDataDict[rankKey].myRecord));
				}
				else
				{
					rank_text[0].Text = "-";
					record_text[0].Text = MenuTextManager.Inst.GetText("MAIN_ITEMSPEED_NO_RECORD");
				}
				Debug.Log("My Ranking - "+userData.Instance.mRankingDataDict[rankKey].myRanking);
				Debug.Log("My Ranking - "+rank_text[0].Text);
				
				
				for (int i=1; i<RANK_COUNT; i++)
				{
					// Row i reads entry i-1, so rows 1 to 5 show entries 0 to 4; a record of zero
					// or less leaves that row as dashes.
					if (userData.Instance.mRankingDataDict[rankKey].UserRecord[i-1]>0)
					{
						rank_text[i].Text = string.Format(SetRankText(i), i);
						user_text[i].Text = userData.Instance.mRankingDataDict[rankKey].UserName[i-1];
						int rec =  userData.Instance.mRankingDataDict[rankKey].UserRecord[i-1];
						string temp = convRaceTime(userData.Instance.mRankingDataDict[rankKey].UserRecord[i-1]);
						record_text[i].Text = string.Format("{0}", convRaceTime(userData.Instance.mRankingDataDict[rankKey].UserRecord[i-1]));
					}
					else
					{
						rank_text[i].Text = "-";
						user_text[i].Text = "--------";
						record_text[i].Text = "--------";
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Requests the ranking only when the selected list index differs from the last one requested,
	/// so repeated calls on the same track send nothing.
	/// </summary>
	void RefreshList() {
		if (bIsInitialized &&
			nCurrentIndex != MENUScript.getListIndex()) {
			this.nCurrentIndex = MENUScript.getListIndex();
			MENUScript.InvokeTrackRanking(nCurrentIndex);
		}
	}
}
