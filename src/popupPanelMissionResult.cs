/*
 * Builds the mission result popup when it starts. It reads the current mission id and picks that
 * mission's reward list: Reward2 if the mission is already cleared, otherwise Reward1. On success
 * it grants that reward, then chooses the title and message. Next it scans the components under
 * the parent object by name to hook up the buttons, set the reward images and fill the texts. The
 * shared fields s and st carry the current sprite and text into ShowRewardImage and PrepareText,
 * so each must be assigned before those helpers or st.Text are used.
 */
using UnityEngine;
using System;

public class popupPanelMissionResult : MonoBehaviour
{
	public UIButton Btn;
	public UIStateToggleBtn toggleBtn;
	GameObject go;
	Component[] spriteArray;
	Component[] spriteTextArray;
	Component[] btnArray;
	AutoSprite s;
	SpriteText st;
	Texture2D texture;
	string path;
	string type_;
	string allreward;

	// Use this for initialization
	void Start()
	{
		int missionId = KartManager.Instance.parameter_.track_;
		Debug.Log ("missionId " + missionId + "KartOptions.Instance.TotalClearedMission" + KartOptions.Instance.TotalClearedMission);

		// Reward2 is the list for an already cleared mission and Reward1 for a first clear; the
		// same test in the success branch picks which list is added to the garage.
		if (Statistics.Instance.IsMissionCleared (missionId)) {
			allreward = MissionAssetDefinitionManager.Instance.GetXmlData("Reward2", missionId);
		} else {
			allreward = MissionAssetDefinitionManager.Instance.GetXmlData("Reward1", missionId);
		}

		string titleStr;
		string messageStr;
		if (Statistics.Instance.IsMissionSuccessful()) {
			if (Statistics.Instance.IsMissionCleared (missionId)) {
				GarageManager.Instance.AddMissionReward2ToGarage (missionId);
			} else {
				GarageManager.Instance.AddMissionReward1ToGarage (missionId);
				Debug.Log ("Saving KartOptions.Instance.TotalClearedMission " + KartOptions.Instance.TotalClearedMission);
			}

			titleStr = MenuTextManager.Inst.GetText("MAIN_MISSION_SUCCESS");
			messageStr =  MenuTextManager.Inst.GetText("MAIN_MISSION_RESULT_CLEAR");
			
			Debug.Log("Mission "+missionId+"  has been cleared");
		} else {
			titleStr = MenuTextManager.Inst.GetText("MAIN_MISSION_FAIL");
			// On failure the message is this text followed directly by the mission's Condition
			// string, with no separator added between them.
			string infoStr = MenuTextManager.Inst.GetText("MAIN_MISSION_RESULT_FAIL");
			string conditionStr = TextManager.Instance.getValue(( int )AssetType.MISSION, missionId, "Condition");
			messageStr = infoStr + conditionStr;
			
			Debug.Log("Mission "+missionId+"  has been failed");
		}

		// The reward list is positional: 0 is the RP amount, 1 the lucci amount, 2 a track asset
		// name and 3 a kart or character asset name; for example "100,50,trackA" has three
		// entries, so item4 is skipped and text4 is blanked.
		string[] rewards = allreward.Split(',');

		go = transform.parent.gameObject;
		// The true argument includes inactive children, so hidden parts of the popup are found as
		// well.
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		spriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);

		//button
		for (int i = 0; i < btnArray.Length; i++)
		{
			string btnName = btnArray[i].name;
			if (btnName == "pop_backBtn" || btnName == "pop_startBtn")
			{
				Btn = (UIButton)btnArray[i];
				// Both buttons get this script as their invoke target; Btn ends up holding
				// whichever of them was found last.
				Btn.scriptWithMethodToInvoke = this;
			}
		}

		//pic
		for (int i = 0; i < spriteArray.Length; i++)
		{
			string spriteName = spriteArray[i].name;
			if (spriteName == "item1" || spriteName == "item2")
			{
				s = (AutoSprite)spriteArray[i];
				// item1 and item2 always show fixed icons, the price image and the lucci image,
				// whatever the reward list holds.
				path = string.Format("image/common/{0}", spriteName == "item1" ? "price_img" : "lucci_img");
				texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
				s.renderer.material.SetTexture("_MainTex", texture);
			}
			else if (spriteName == "item3" && rewards.Length >= 3)
			{
				s = (AutoSprite)spriteArray[i];
				ShowRewardImage(string.Format("image/track/{0}", rewards[2]));
			}
			else if (spriteName == "item4" && rewards.Length >= 4)
			{
				s = (AutoSprite)spriteArray[i];
				// An index other than 255 counts as a match, and kart is tried before character.
				if (KartAssetDefinitionManager.Instance.GetAssetIndex(rewards[3]) != 255)
					type_ = "kart";
				else if (CharacterAssetDefinitionManager.Instance.GetAssetIndex(rewards[3]) != 255)
					type_ = "character";
				ShowRewardImage(string.Format("image/{0}/{1}", type_, rewards[3]));
			}
		}

		//text
		bool successful = Statistics.Instance.IsMissionSuccessful();
		for (int i = 0; i < spriteTextArray.Length; i++)
		{
			string textName = spriteTextArray[i].name;
			if (textName == "textTitle")
			{
				PrepareText(spriteTextArray[i], "shadow");
				st.Text = titleStr;
			}
			else if (textName == "resultMsg")
			{
				PrepareText(spriteTextArray[i], MENUScript.FONT_EFFECT);
				st.Text = messageStr;
			}
			else if (textName == "text1")
			{
				PrepareText(spriteTextArray[i], MENUScript.FONT_EFFECT);
				// On success the amounts come from the user data reward fields, otherwise the
				// planned amounts from the reward list are shown; the cast to object lets both
				// branches share one type.
				object rp = successful ? (object)userData.instance_.RewardRP : rewards[0];
				st.Text = string.Format("{0} {1}", MenuTextManager.Inst.GetText("MAIN_RP_TEXT"), rp);
			}
			else if (textName == "text2")
			{
				PrepareText(spriteTextArray[i], MENUScript.FONT_EFFECT);
				object lucci = successful ? (object)userData.instance_.RewardLucci : rewards[1];
				st.Text = string.Format("{0} {1}", lucci, MenuTextManager.Inst.GetText("MAIN_LUCCI_TEXT"));
			}
			else if (textName == "text3")
			{
				// With no third entry the text is set to empty; with an entry whose name is not a
				// track, the text is left as it was.
				if (rewards.Length >= 3)
				{
					PrepareText(spriteTextArray[i], "normal");
					if (TrackAssetDefinitionManager.Instance.GetAssetIndex(rewards[2]) != 255)
					{
						int trackId = TrackAssetDefinitionManager.Instance.GetAssetIdByAssetName(rewards[2]);
						st.Text = TextManager.Instance.getValue(( int )AssetType.TRACK, trackId, "Name");
					}
				}
				else
				{
					PrepareText(spriteTextArray[i], MENUScript.FONT_EFFECT);
					st.Text = string.Empty;
				}
			}
			else if (textName == "text4")
			{
				if (rewards.Length >= 4)
				{
					PrepareText(spriteTextArray[i], "normal");
					if (KartAssetDefinitionManager.Instance.GetAssetIndex(rewards[3]) != 255)
					{
						int kartId = KartAssetDefinitionManager.Instance.GetAssetIdByAssetName(rewards[3]);
						st.Text = TextManager.Instance.getValue(( int )AssetType.KART, kartId, "Name");
					}
					else if (CharacterAssetDefinitionManager.Instance.GetAssetIndex(rewards[3]) != 255)
					{
						int characterId = CharacterAssetDefinitionManager.Instance.GetAssetIdByAssetName(rewards[3]);
						st.Text = TextManager.Instance.getValue(( int )AssetType.CHARACTER, characterId, "Name");
					}
				}
				else
				{
					PrepareText(spriteTextArray[i], MENUScript.FONT_EFFECT);
					st.Text = string.Empty;
				}
			}
		}

		// Runs last, after the reward and the texts are done, copying the total cleared count into
		// LastClearedMission.
		KartOptions.Instance.LastClearedMission = KartOptions.Instance.TotalClearedMission;
	}

	/// <summary>
	/// Loads the texture for the sprite held in s; when the resource is missing, the sprite is
	/// hidden rather than keeping its old texture.
	/// </summary>
	void ShowRewardImage(string imagePath)
	{
		path = imagePath;
		texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
		if (texture == null)
			s.renderer.enabled = false;
		else
			s.renderer.material.SetTexture("_MainTex", texture);
	}

	/// <summary>
	/// Stores the restyled SpriteText returned by fontManager in st, which callers then write to.
	/// </summary>
	void PrepareText(Component text, string effect)
	{
		st = (SpriteText)text;
		st = fontManager.changeFont(st, MENUScript.LANGUAGE, effect);
	}

	/// <summary>
	/// Removes this popup and each in-game HUD prefab before switching to the game stage.
	/// </summary>
	private void pop_backBtn()
	{
		UnityEngine.Debug.Log("restartGame");
		MENUScript.removePrefab("popupPanelMissionResult");
		
		MENUScript.removePrefab("gamePanelControllerA");
		MENUScript.removePrefab("gamePanelControllerB");
		MENUScript.removePrefab("gamePanelControllerC");
		
		MENUScript.removePrefab("comp_itemSlot");
		MENUScript.removePrefab("comp_minimap");
		MENUScript.removePrefab("comp_speedgun");
		
		MENUScript.removePrefab("ingame_ranking");

		//플레이 한 맵으로 바로 리스타트 되도록
		StageController.Instance.ChangeStage(StageType.GAME);
	}

	private void pop_startBtn()
	{
		UnityEngine.Debug.Log("gomenu");
		MENUScript.removePrefab("popupPanelMissionResult");
		
		MENUScript.removePrefab("gamePanelControllerA");
		MENUScript.removePrefab("gamePanelControllerB");
		MENUScript.removePrefab("gamePanelControllerC");
		
		MENUScript.removePrefab("comp_itemSlot");
		MENUScript.removePrefab("comp_minimap");
		MENUScript.removePrefab("comp_speedgun");
		
		MENUScript.removePrefab("ingame_ranking");

		// The stage is written to the kart parameters before ChangeStage, and then the main menu
		// scene is loaded.
		KartManager.Instance.parameter_.Stage = StageType.MAIN;

		StageController.Instance.ChangeStage(StageType.MAIN);
		Application.LoadLevel( "track_mainmenu");
	}
}
