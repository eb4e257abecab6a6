/*
 * Builds the end-of-race result popup. It finds its texts, buttons and reward icons under the
 * parent object by name, shows or hides them for the current game type, and fills up to six
 * ranking rows from either the race result or the per-user multiplayer data. Start calls Init,
 * which wires the button delegates and then hands off to one of five row-filling methods; these
 * share the per-row text arrays and toggleBtn. Accept and back presses remove the race UI prefabs
 * and change stage, and in multiplayer a repeating timer does the same with no input. The Facebook
 * toggle either publishes the player's time or logs in first and then resumes the pending action
 * stored in FBState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class popup_result : MonoBehaviour
{
	/// <summary>
	/// Per-row text handles, indexed by rank row 0 to RANK_COUNT-1. Each row-filling method stores
	/// the matching SpriteText here as it styles it.
	/// </summary>
	private SpriteText[] st_best = new SpriteText[RANK_COUNT];
	private SpriteText[] st_user = new SpriteText[RANK_COUNT];
	private SpriteText[] st_time = new SpriteText[RANK_COUNT];
	private SpriteText[] st_lucci = new SpriteText[RANK_COUNT];
	private SpriteText[] st_RP = new SpriteText[RANK_COUNT];

	/// <summary>
	/// Scratch handle that Init reuses for each reward text it touches, so afterwards it refers
	/// only to the last one matched.
	/// </summary>
	private SpriteText st;
	private Texture2D texture;

	/// <summary>
	/// Names of the six row objects looked up with GameObject.Find. Entry i is row i, so this array
	/// needs at least RANK_COUNT entries for the row loops to stay in bounds.
	/// </summary>
	private string[] resultBtn = new string[] {"result1","result2","result3","result4","result5","result6"};	
	/// <summary>
	/// Facebook client chosen in Init: the mock instance on desktop, the real instance everywhere
	/// else.
	/// </summary>
	private Facebook fb_;
	/// <summary>
	/// Static fields are initialised before any instance is created, so the arrays above already
	/// get size 6 even though this declaration comes after them.
	/// </summary>
	static int RANK_COUNT = 6;
	/// <summary>
	/// Pending Facebook action kept across a login: 1 means publish and 2 means photo upload.
	/// FacebookLoginSuccess reads it, runs that action and then resets it to 0.
	/// </summary>
	public int FBState = 0;
	/// <summary>
	/// Reassigned for each named button Init matches, so afterwards it holds whichever button was
	/// matched last.
	/// </summary>
	public UIButton Btn;
	public UIStateToggleBtn toggleBtn;

	/// <summary>
	/// Read once when the component is created; every font change in this popup uses this captured
	/// value.
	/// </summary>
	private string lang_ = MENUScript.LANGUAGE;

	/// <summary>
	/// Countdown for the multiplayer auto-close. InvokeClose shows how the starting value of 3
	/// gives about four seconds.
	/// </summary>
	private short m_nCloseCnt = 3;
	
	/// <summary>
	/// Must run before any row-filling method, because it finds toggleBtn and those methods
	/// dereference it. Game type decides visibility in three passes (reward icons, reward texts,
	/// buttons), and only then are the rows filled.
	/// </summary>
	public void Init()
	{
		// prefab 이름을 Find 하기 위해 root 를 얻는다.
		GameObject root = transform.parent.gameObject;
		
		// Passing true also returns components on inactive children, so objects that start hidden
		// can still be found and shown or hidden here.
		UnityEngine.Object[] spriteList = root.GetComponentsInChildren(typeof(SpriteText), true);
		UnityEngine.Object[] buttonList = root.GetComponentsInChildren(typeof(UIButton), true);
		UnityEngine.Object[] staeBtnList = root.GetComponentsInChildren(typeof(UIStateToggleBtn), true);

		UnityEngine.Object[] pAutoSpriteList = root.GetComponentsInChildren(typeof(AutoSprite), true);
		
		// reward_SCORE stays visible only in a CHALLENGE game with launchchallenge set, and
		// reward_POWER only in a CHALLENGE game without it. Every other game type hides both
		// icons.
		for (int i = 0; i < pAutoSpriteList.Length; i++)
		{
			if (pAutoSpriteList[i].name == "reward_SCORE")
			{
				if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
				{
					if (KartOptions.Instance.launchchallenge == false)
						((AutoSprite)pAutoSpriteList[i]).gameObject.SetActive(false);
				}
				else
				{
					((AutoSprite)pAutoSpriteList[i]).gameObject.SetActive(false);
				}
			}
			else if (pAutoSpriteList[i].name == "reward_POWER")
			{
				if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
				{
					if (KartOptions.Instance.launchchallenge == true)
						((AutoSprite)pAutoSpriteList[i]).gameObject.SetActive(false);
				}
				else
				{
					((AutoSprite)pAutoSpriteList[i]).gameObject.SetActive(false);
				}
			}
		}

		// The lucci and RP texts first take the values stored in userData. CHALLENGE and
		// SPEED_CHAMPION games then overwrite them with the figures from their own result packet.
		for (int i = 0; i < spriteList.Length; i++)
		{
			if (spriteList[i].name == "reward_lucciText")
			{
				st = (SpriteText) spriteList[i];
				// changeFont returns the SpriteText to use from here on, so the result is
				// reassigned before its text is set.
				st = fontManager.changeFont(st , lang_, "shadow");
				st.Text = string.Format("{0}", userData.Instance.RewardLucci);

				if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
				{
					st.Text = RushPacketFactory.Inst.getChallengeResultPacket.awardlucci.ToString();
				}
				else if (KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
				{
					st.Text = RushPacketFactory.Inst.getSpeedChampionGameResultPacket.coin.ToString();
				}
			}
			else if (spriteList[i].name == "reward_RPText")
			{
				st = (SpriteText) spriteList[i];
				st = fontManager.changeFont(st , lang_, "shadow");
				st.Text = string.Format("{0}", userData.Instance.RewardRP);

				if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
				{
					st.Text = RushPacketFactory.Inst.getChallengeResultPacket.awardrp.ToString();
				}
				else if (KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
				{
					st.Text = RushPacketFactory.Inst.getSpeedChampionGameResultPacket.rp.ToString();
				}
			}
			else if (spriteList[i].name == "reward_SCOREText")
			{
				// reward_SCOREText shows the challenge points only in a CHALLENGE game with
				// launchchallenge true. In every other case the text object is deactivated,
				// matching its icon above.
				st = (SpriteText) spriteList[i];
				st = fontManager.changeFont(st , lang_, "shadow");
				st.Text = string.Format("{0}", userData.Instance.RewardRP);

				if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
				{
					if (KartOptions.Instance.launchchallenge == true)
					{
						st.Text = RushPacketFactory.Inst.getChallengeResultPacket.challengepoint.ToString();
					}
					else
					{
						st.gameObject.SetActive(false);
					}
				}
				else
				{
					st.gameObject.SetActive(false);
				}
			}
			else if (spriteList[i].name == "reward_POWERText")
			{
				// reward_POWERText follows the reward_POWER icon: it shows a fixed "2" in a
				// challenge without launchchallenge and is deactivated in every other case.
				st = (SpriteText) spriteList[i];
				st = fontManager.changeFont(st , lang_, "shadow");
				st.Text = string.Format("{0}", userData.Instance.RewardRP);

				if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
				{
					if (KartOptions.Instance.launchchallenge == false)
					{
						st.Text = "2";
					}
					else
					{
						st.gameObject.SetActive(false);
					}
				}
				else
				{
					st.gameObject.SetActive(false);
				}
			}
		}

		// Buttons are matched by object name. Each branch registers its delegate where needed and
		// then sets visibility from the game type; SetActiveRecursively also affects the button's
		// children.
		for (int i = 0 ; i < buttonList.Length ; i++)
		{
			if (buttonList[i].name == "popup_result_accepBtn")
			{
				// Stays visible only for SINGLE and the fallback game types, where a press goes
				// straight to the GAME stage through acceptDelegate.
				Btn = (UIButton)buttonList[i];
				Btn.AddInputDelegate(acceptDelegate);

				//Synchronized race :: No Negative. No Hit.
				if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI || 
					KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE || 
					KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
				{
					Btn.gameObject.SetActiveRecursively(false);
				}
			}
			else if (buttonList[i].name == "popup_result_backBtn")
			{
				// Hidden for MULTI and CHALLENGE. MULTI closes through InvokeClose, and CHALLENGE
				// has its own back button handled in the next branch.
				Btn = (UIButton)buttonList[i];
				Btn.AddInputDelegate(backDelegate);

				if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI ||
					KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
				{
					Btn.gameObject.SetActiveRecursively(false);
				}
			}
			else if (buttonList[i].name == "popup_challenge_result_backBtn")
			{
				// The challenge back button uses the same backDelegate but is shown only in a
				// CHALLENGE game.
				Btn = (UIButton)buttonList[i];
				Btn.AddInputDelegate(backDelegate);

				if (KartManager.Instance.parameter_.gameType_ != GameType.CHALLENGE)
				{
					Btn.gameObject.SetActiveRecursively(false);
				}
			}
			else if (buttonList[i].name == "reward_error")
			{
				Btn = (UIButton)buttonList[i];
				// The reward_error marker is shown when this mode's connection is down: the relay
				// connection for MULTI, the game connection for every other type.
				if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI)
					Btn.gameObject.SetActiveRecursively(!RushServer.inst_.IsRelayConn());
				else
					Btn.gameObject.SetActiveRecursively(!RushServer.inst_.IsGameConn());
			}
			else if (buttonList[i].name == "RP" || buttonList[i].name == "lucci" || buttonList[i].name == "error")
			{
				// The top-level RP, lucci and error buttons are hidden for SINGLE, CHALLENGE and
				// SPEED_CHAMPION and left untouched for the other game types.
				if (KartManager.Instance.parameter_.gameType_ == GameType.SINGLE ||
					KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE ||
					KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
				{
					Btn = (UIButton)buttonList[i];
					Btn.gameObject.SetActiveRecursively(false);
				}
			}
			else if (buttonList[i].name == "error")
			{
				Btn = (UIButton)buttonList[i];
				if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI)
					Btn.gameObject.SetActiveRecursively(!RushServer.inst_.IsRelayConn());
				else
					Btn.gameObject.SetActiveRecursively(!RushServer.inst_.IsGameConn());
			}
		}

		for (int i = 0; i < staeBtnList.Length; i++)
		{
			if (staeBtnList[i].name == "result_facebook")
			{
				// The Facebook toggle is kept as toggleBtn with hideAtStart cleared. Each
				// row-filling method then decides whether its renderer stays enabled.
				toggleBtn = (UIStateToggleBtn)staeBtnList[i];
				toggleBtn.AddInputDelegate(facebookPublishDelegate);
				toggleBtn.hideAtStart = false;
			}
		}

		// Desktop builds get the mock client, so the login and publish paths below run against it
		// instead of the real service.
		fb_ = Env.IsDesktop ? (Facebook)MockFacebook.Inst : Facebook.Inst;

		// Exactly one row-filling method runs per game type. Any type not listed here falls
		// through to SetSingleMultiResult.
		if (KartManager.Instance.parameter_.gameType_ == GameType.SINGLE)
		{
			SetSingleResult();
		}
		else if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI)
		{
			SetMultiResult();
		}
		else if (KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
		{
			SetSpeedChampionResult();
		}
		else if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
		{
			SetChallengeResult();
		}
		else
		{
			SetSingleMultiResult();
		}
	}

	/// <summary>
	/// Unity entry point: builds the popup through Init and, in multiplayer only, starts the
	/// auto-close timer.
	/// </summary>
	public void Start()
	{
		Init();

		if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI)
		{
			// First call comes one second from now, then one every second until InvokeClose
			// cancels itself.
			InvokeRepeating("InvokeClose", 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// Timer callback that closes the multiplayer result screen without any input, using the same
	/// teardown as backDelegate.
	/// </summary>
	private void InvokeClose()
	{
		// Post-decrement means the ticks see 3, 2, 1 and then 0. The fourth tick passes the test,
		// so the popup closes about four seconds after Start.
		if (m_nCloseCnt-- <= 0)
		{
			// Restores the starting count so that a later InvokeRepeating on this component counts
			// down from 3 again.
			m_nCloseCnt = 3;
			
			CancelInvoke("InvokeClose");
			
			// Same teardown list as both button delegates: the popup and the in-race HUD prefabs
			// are removed before the stage change.
			MENUScript.removePrefab("popup_result");
			MENUScript.removePrefab("gamePanelControllerA");
			MENUScript.removePrefab("gamePanelControllerB");
			MENUScript.removePrefab("gamePanelControllerC");
			MENUScript.removePrefab("comp_itemSlot");
			MENUScript.removePrefab("comp_minimap");
			MENUScript.removePrefab("comp_speedgun");
			MENUScript.removePrefab("ingame_ranking");

			// The stage is recorded in the race parameters as well as changed on the controller,
			// matching backDelegate.
			KartManager.Instance.parameter_.Stage = StageType.MAIN;
			StageController.Instance.ChangeStage(StageType.MAIN);
		}
	}

	/// <summary>
	/// Fills the six rows from KartManager's race result, with row i showing elems_[i]. The per-row
	/// RP and lucci texts and the row error buttons are deactivated, and the Facebook toggle is
	/// hidden at the end.
	/// </summary>
	private void SetChallengeResult()
	{
		RaceResult result = KartManager.Instance.result_;

		for (int result_index = 0 ; result_index < RANK_COUNT ; ++result_index)
		{
			GameObject gameObj = GameObject.Find(resultBtn[result_index]);
			if (gameObj)
			{
				Component[] spriteText = gameObj.GetComponentsInChildren(typeof(SpriteText), true);
				Component[] uiButton = gameObj.GetComponentsInChildren(typeof(UIButton), true);
				
				// A row past the end of elems_, or one whose entry is null, hides every text and
				// button under it. For example, a four-racer result leaves rows 4 and 5 blank.
				if (result_index >= result.elems_.Length || result.elems_[result_index] == null)
				{
					HideAllSpriteText(spriteText);
					HideAllUIButton(uiButton);
				}
				else
				{
					string name = string.Empty;
					string RP = string.Empty;
					string lucci = string.Empty;

					for (int i = 0 ; i < spriteText.Length ; i++)
					{
						if (result.elems_[result_index] == null)
						{
							continue;
						}

						// With launchchallenge set, the name is taken only from a gameData entry
						// in the challenge packet whose name matches. If no entry matches, name
						// stays empty and the row shows no name.
						if (KartOptions.Instance.launchchallenge == true)
						{
							for (int k = 0; k < RushPacketFactory.Inst.getChallengeResultPacket.gameData.Count; ++k)
							{
								if (result.elems_[result_index].name_ == RushPacketFactory.Inst.getChallengeResultPacket.gameData[k].name)
								{
									name = RushPacketFactory.Inst.getChallengeResultPacket.gameData[k].name;
									break;
								}
							}
						}
						else
						{
							name = result.elems_[result_index].name_;
						}

						if (spriteText[i].name == "best")
						{
							st_best[result_index] = (SpriteText)spriteText[i];
							
							//No text display
							st_best[result_index].Text = string.Empty;
						}
						else if (spriteText[i].name == "name")
						{
							st_user[result_index] = (SpriteText)spriteText[i];
							st_user[result_index] = fontManager.changeFont(st_user[result_index], lang_ , "normal");
							// The local player's row is drawn in yellow and every other row in
							// white.
							if (result.elems_[result_index].kartIndex_ == KartManager.PLAYER_KART_IDX)
								st_user[result_index].color = Color.yellow;
							else
								st_user[result_index].color = Color.white;
							
							st_user[result_index].Text = name;
						}
						else if (spriteText[i].name == "RP_text")
						{
							st_RP[result_index] = (SpriteText)spriteText[i];
							st_RP[result_index] = fontManager.changeFont(st_RP[result_index], lang_ , "shadow");
							st_RP[result_index].gameObject.SetActiveRecursively(false);
						}
						else if (spriteText[i].name == "lucci_text")
						{
							st_lucci[result_index] = (SpriteText)spriteText[i];
							st_lucci[result_index] = fontManager.changeFont(st_lucci[result_index], lang_ , "shadow");
							st_lucci[result_index].gameObject.SetActiveRecursively(false);
						}
						
						if (result.elems_[result_index].kartIndex_ == KartManager.PLAYER_KART_IDX)
						{
							if (spriteText[i].name == "time")
							{
								st_time[result_index] = (SpriteText)spriteText[i];
								st_time[result_index] = fontManager.changeFont(st_time[result_index], lang_ , "gradation2");
								
								// A retired racer, or a time of zero or less, shows dashes instead
								// of a time.
								if (result.elems_[result_index].IsRetire() || result.elems_[result_index].raceTime_ <= 0)
								{
									st_time[result_index].Text = "--:--:--";
								}
								else
								{
									// Example: 83.456 seconds gives min 1, sec 23 and 45
									// hundredths, shown as "1:23:45". The third field is
									// hundredths, truncated rather than rounded.
									float t = result.elems_[result_index].raceTime_;
									int min = (int)t / 60;
									int sec = (int)t % 60;
									int ms = (int)((t - (int)t) * 100);
									
									st_time[result_index].Text = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
								}
							}
						}
						else
						{
							if (spriteText[i].name == "time")
							{
								st_time[result_index] = (SpriteText)spriteText[i];
								st_time[result_index] = fontManager.changeFont(st_time[result_index], lang_ , "gradation2");
								
								if (result.elems_[result_index].IsRetire() || result.elems_[result_index].raceTime_ <= 0)
								{
									st_time[result_index].Text = "--:--:--";
								}
								else
								{
									float t = result.elems_[result_index].raceTime_;
									int min = (int)t / 60;
									int sec = (int)t % 60;
									int ms = (int)((t - (int)t) * 100);
									
									st_time[result_index].Text = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
								}
							}
						}
					}

					for (int i = 0; i < uiButton.Length; i++)
					{
						if (uiButton[i].name == "error")
						{
							UIButton cbtn = (UIButton)uiButton[i];
							cbtn.gameObject.SetActiveRecursively(false);
						}
					}
				}
			}
		}
		// Challenge results never offer the Facebook toggle. This line requires Init to have found
		// result_facebook.
		toggleBtn.renderer.enabled = false;
	}

	/// <summary>
	/// Uses the same row layout as the challenge version, but the name always comes straight from
	/// the result element, and the RP and lucci texts are hidden without a font change.
	/// </summary>
	private void SetSpeedChampionResult()
	{
		RaceResult result = KartManager.Instance.result_;

		for (int result_index = 0 ; result_index < RANK_COUNT ; ++result_index)
		{
			GameObject gameObj = GameObject.Find(resultBtn[result_index]);
			if (gameObj)
			{
				Component[] spriteText = gameObj.GetComponentsInChildren(typeof(SpriteText), true);
				Component[] uiButton = gameObj.GetComponentsInChildren(typeof(UIButton), true);
				
				// Rows with no matching result element are hidden entirely, as in the challenge
				// method.
				if (result_index >= result.elems_.Length || result.elems_[result_index] == null)
				{
					HideAllSpriteText(spriteText);
					HideAllUIButton(uiButton);
				}
				else
				{
					string name = string.Empty;
					string RP = string.Empty;
					string lucci = string.Empty;
					
					for (int i = 0 ; i < spriteText.Length ; i++)
					{
						if (result.elems_[result_index] == null)
						{
							continue;
						}

						name = result.elems_[result_index].name_;

						if (spriteText[i].name == "best")
						{
							st_best[result_index] = (SpriteText)spriteText[i];
							
							//No text display
							st_best[result_index].Text = string.Empty;
						}
						else if (spriteText[i].name == "name")
						{
							st_user[result_index] = (SpriteText)spriteText[i];
							st_user[result_index] = fontManager.changeFont(st_user[result_index], lang_ , "normal");
							if (result.elems_[result_index].kartIndex_ == KartManager.PLAYER_KART_IDX)
								st_user[result_index].color = Color.yellow;
							else
								st_user[result_index].color = Color.white;
							
							st_user[result_index].Text = name;
						}
						else if (spriteText[i].name == "RP_text")
						{
							st_RP[result_index] = (SpriteText)spriteText[i];
							st_RP[result_index].gameObject.SetActiveRecursively(false);
						}
						else if (spriteText[i].name == "lucci_text")
						{
							st_lucci[result_index] = (SpriteText)spriteText[i];
							st_lucci[result_index].gameObject.SetActiveRecursively(false);
						}
						
						if (result.elems_[result_index].kartIndex_ == KartManager.PLAYER_KART_IDX)
						{
							if (spriteText[i].name == "time")
							{
								st_time[result_index] = (SpriteText)spriteText[i];
								st_time[result_index] = fontManager.changeFont(st_time[result_index], lang_ , "gradation2");
								
								if (result.elems_[result_index].IsRetire() || result.elems_[result_index].raceTime_ <= 0)
								{
									st_time[result_index].Text = "--:--:--";
								}
								else
								{
									// Same minute:second:hundredths format as the challenge rows,
									// built by truncating the float time.
									float t = result.elems_[result_index].raceTime_;
									int min = (int)t / 60;
									int sec = (int)t % 60;
									int ms = (int)((t - (int)t) * 100);
									
									st_time[result_index].Text = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
								}
							}
						}
						else
						{
							if (spriteText[i].name == "time")
							{
								st_time[result_index] = (SpriteText)spriteText[i];
								st_time[result_index] = fontManager.changeFont(st_time[result_index], lang_ , "gradation2");
								
								if (result.elems_[result_index].IsRetire() || result.elems_[result_index].raceTime_ <= 0)
								{
									st_time[result_index].Text = "--:--:--";
								}
								else
								{
									float t = result.elems_[result_index].raceTime_;
									int min = (int)t / 60;
									int sec = (int)t % 60;
									int ms = (int)((t - (int)t) * 100);
									
									st_time[result_index].Text = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
								}
							}
						}
					}

					for (int i = 0; i < uiButton.Length; i++)
					{
						if (uiButton[i].name == "error")
						{
							UIButton cbtn = (UIButton)uiButton[i];
							cbtn.gameObject.SetActiveRecursively(false);
						}
					}
				}
			}
		}
		// Speed champion results also hide the Facebook toggle.
		toggleBtn.renderer.enabled = false;
	}

	/// <summary>
	/// Fallback filler for game types that have no method of their own. For each filled row it
	/// takes name, RP and lucci from the multiplayer user whose Slot equals that element's kart
	/// index, and it shows the RP and lucci texts on every filled row.
	/// </summary>
	private void SetSingleMultiResult()
	{
		RaceResult result = KartManager.Instance.result_;

		for (int result_index = 0 ; result_index < RANK_COUNT ; ++result_index)
		{
			GameObject gameObj = GameObject.Find(resultBtn[result_index]);
			if (gameObj)
			{
				Component[] spriteText = gameObj.GetComponentsInChildren(typeof(SpriteText), true);
				Component[] uiButton = gameObj.GetComponentsInChildren(typeof(UIButton), true);
				
				//Check The Rank
				if (result_index >= result.elems_.Length || result.elems_[result_index] == null)
				{
					// Rows with no result element lose all their texts and buttons.
					HideAllSpriteText(spriteText);
					HideAllUIButton(uiButton);
				}
				else
				{
					string name = string.Empty;
					string RP = string.Empty;
					string lucci = string.Empty;
					bool disconnect = false;
					for (int i = 0 ; i < spriteText.Length ; i++)
					{
						if (result.elems_[result_index] == null)
						{
							continue;
						}
						
						// This lookup repeats for each sprite text in the row and always finds the
						// same entry. If no Slot matches, name, RP and lucci stay empty.
						foreach (KeyValuePair<int, MultiUserData> kvp in userData.Instance.mUserDataDict)
						{
							if (result.elems_[result_index].kartIndex_ == kvp.Value.Slot)
							{
								name = kvp.Value.Name;
								RP = kvp.Value.RushPoint.ToString();
								lucci = kvp.Value.Lucci.ToString();
								disconnect = kvp.Value.IsDisconnect;
								break;
							}
						}
						
						// The player's row takes its name from the user entry, while other rows
						// use the name stored in the race result. Only the player's row clears the
						// best label.
						if (result.elems_[result_index].kartIndex_ == KartManager.PLAYER_KART_IDX)
						{
							if (spriteText[i].name == "best")
							{
								st_best[result_index] = (SpriteText)spriteText[i];
								
								//No text display
								st_best[result_index].Text = string.Empty;
							}
							else if (spriteText[i].name == "name")
							{
								st_user[result_index] = (SpriteText)spriteText[i];
								st_user[result_index] = fontManager.changeFont(st_user[result_index], lang_ , "normal");
								st_user[result_index].color = Color.yellow;
								st_user[result_index].Text = name;
							}
							else if (spriteText[i].name == "time")
							{
								st_time[result_index] = (SpriteText)spriteText[i];
								st_time[result_index] = fontManager.changeFont(st_time[result_index], lang_ , "gradation2");
								
								if (result.elems_[result_index].IsRetire() || result.elems_[result_index].raceTime_ <= 0)
								{
									st_time[result_index].Text = "--:--:--";
								}
								else
								{
									float t = result.elems_[result_index].raceTime_;
									int min = (int)t / 60;
									int sec = (int)t % 60;
									int ms = (int)((t - (int)t) * 100);
									
									st_time[result_index].Text = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
								}
							}
							else if (spriteText[i].name == "RP_text")
							{
								st_RP[result_index] = (SpriteText)spriteText[i];
								st_RP[result_index] = fontManager.changeFont(st_RP[result_index], lang_ , "shadow");
								
								// Every row, the player's or not, shows the RP and lucci
								// looked up for its own kart above.
								st_RP[result_index].Text = RP;
								st_RP[result_index].gameObject.SetActiveRecursively(true);
							}
							else if (spriteText[i].name == "lucci_text")
							{
								st_lucci[result_index] = (SpriteText)spriteText[i];
								st_lucci[result_index] = fontManager.changeFont(st_lucci[result_index], lang_ , "shadow");
								
								st_lucci[result_index].Text = lucci;
								st_lucci[result_index].gameObject.SetActiveRecursively(true);
							}
						}
						else
						{
							if (spriteText[i].name == "name")
							{
								st_user[result_index] = (SpriteText)spriteText[i];
								st_user[result_index] = fontManager.changeFont(st_user[result_index], lang_ , "normal");
								st_user[result_index].color = Color.white;
								st_user[result_index].Text = result.elems_[result_index].name_;
							}
							else if (spriteText[i].name == "time")
							{
								st_time[result_index] = (SpriteText)spriteText[i];
								st_time[result_index] = fontManager.changeFont(st_time[result_index], lang_ , "gradation2");
								
								if (result.elems_[result_index].IsRetire() || result.elems_[result_index].raceTime_ <= 0)
								{
									st_time[result_index].Text = "--:--:--";
								}
								else
								{
									float t = result.elems_[result_index].raceTime_;
									int min = (int)t / 60;
									int sec = (int)t % 60;
									int ms = (int)((t - (int)t) * 100);
									
									st_time[result_index].Text = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
								}
							}
							else if (spriteText[i].name == "RP_text")
							{
								st_RP[result_index] = (SpriteText)spriteText[i];
								st_RP[result_index] = fontManager.changeFont(st_RP[result_index], lang_ , "shadow");
								
								st_RP[result_index].Text = RP;
								st_RP[result_index].gameObject.SetActiveRecursively(true);
							}
							else if (spriteText[i].name == "lucci_text")
							{
								st_lucci[result_index] = (SpriteText)spriteText[i];
								st_lucci[result_index] = fontManager.changeFont(st_lucci[result_index], lang_ , "shadow");
								
								st_lucci[result_index].Text = lucci;
								st_lucci[result_index].gameObject.SetActiveRecursively(true);
							}
						}
					}
					
					for (int i = 0; i < uiButton.Length; i++)
					{
						//Error Button
						if (uiButton[i].name == "error")
						{
							UIButton cbtn = (UIButton)uiButton[i];
							cbtn.gameObject.SetActiveRecursively(false);
						}
					}
				}
			}
		}
		toggleBtn.renderer.enabled = false;
	}

	/// <summary>
	/// Single-race filler. Before filling any rows it sends a message to the exchange center, and
	/// it leaves the Facebook toggle visible only when the result is a best record.
	/// </summary>
	private void SetSingleResult()
	{
		RaceResult results = KartManager.Instance.result_;
		Debug.Log("best Record Update !!");
		// The factory has to return a two-int message for RUSHCLIENT_MESSAGE, because the cast
		// throws otherwise.
		var msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		msg.Initialize (0, 28);
		
		MonoBehaviourExCenter.Instance.SendMessage (0, 1024, msg);
		
		// A null result, or one that is not a best record, hides the toggle renderer. Publishing a
		// time is therefore offered only for a new best.
		if (results == null || !(results.IsBestRecord))
			toggleBtn.renderer.enabled = false;

		for (int result_index = 0 ; result_index < RANK_COUNT ; ++result_index)
		{
			GameObject gameObj = GameObject.Find(resultBtn[result_index]);
			//Recode to Result Board.
			if (gameObj)
			{
				Component[] spriteText = gameObj.GetComponentsInChildren(typeof(SpriteText), true);
				Component[] uiButton = gameObj.GetComponentsInChildren(typeof(UIButton), true);
				
				// Rows with no element are hidden. The row loop also reads results.elems_, so it
				// relies on a result being present.
				if (result_index >= results.elems_.Length || results.elems_[result_index] == null)
				{
					HideAllSpriteText(spriteText);
					HideAllUIButton(uiButton);
				}
				else
				{
					Debug.Log("[popup_result]Setting Result " + " Rank - " + result_index);
					
					string name = string.Empty;
					string RP = string.Empty;
					string lucci = string.Empty;
					bool disconnect = false;
					for (int i = 0 ; i < spriteText.Length ; i++)
					{
						if (results.elems_[result_index] == null)
						{
							continue;
						}
						
						if (results.elems_[result_index].kartIndex_ == KartManager.PLAYER_KART_IDX)
						{
							if (spriteText[i].name == "best")
							{
								// The best label gets the gradation font only on a best record,
								// but its text is emptied in both cases.
								if (KartManager.Instance.result_.IsBestRecord)
								{
									st_best[result_index] = (SpriteText)spriteText[i];
									st_best[result_index] = fontManager.changeFont(st_best[result_index], lang_ , "gradation2");
									st_best[result_index].Text = string.Empty;
								}
								else
								{
									st_best[result_index] = (SpriteText)spriteText[i];
									st_best[result_index].Text = string.Empty;
								}
							}
							else if (spriteText[i].name == "name")
							{
								st_user[result_index] = (SpriteText)spriteText[i];
								st_user[result_index] = fontManager.changeFont(st_user[result_index], lang_ , "normal");
								st_user[result_index].color = Color.yellow;
								st_user[result_index].Text = results.elems_[result_index].name_;
							}
							else if (spriteText[i].name == "time")
							{
								st_time[result_index] = (SpriteText)spriteText[i];
								st_time[result_index] = fontManager.changeFont(st_time[result_index], lang_ , "gradation2");
								
								if (results.elems_[result_index].IsRetire() || results.elems_[result_index].raceTime_ <= 0)
								{
									st_time[result_index].Text = "--:--:--";
								}
								else
								{
									float t = results.elems_[result_index].raceTime_;
									int min = (int)t / 60;
									int sec = (int)t % 60;
									int ms = (int)((t - (int)t) * 100);
									
									st_time[result_index].Text = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
								}
								// Moves the time label to world x 7.5 and keeps its y and z. In
								// this mode the row's RP and lucci texts are deactivated.
								st_time[result_index].gameObject.transform.position = new Vector3(7.5f, st_time[result_index].gameObject.transform.position.y, st_time[result_index].gameObject.transform.position.z);
							}
							else if (spriteText[i].name == "RP_text")
							{
								st_RP[result_index] = (SpriteText)spriteText[i];
								st_RP[result_index].gameObject.SetActiveRecursively(false);
							}
							else if (spriteText[i].name == "lucci_text")
							{
								st_lucci[result_index] = (SpriteText)spriteText[i];
								st_lucci[result_index].gameObject.SetActiveRecursively(false);
							}
						}
						else
						{
							if (spriteText[i].name == "name")
							{
								st_user[result_index] = (SpriteText)spriteText[i];
								st_user[result_index] = fontManager.changeFont(st_user[result_index], lang_ , "normal");
								st_user[result_index].color = Color.white;
								st_user[result_index].Text = results.elems_[result_index].name_;
							}
							else if (spriteText[i].name == "time")
							{
								st_time[result_index] = (SpriteText)spriteText[i];
								st_time[result_index] = fontManager.changeFont(st_time[result_index], lang_ , "gradation2");
								
								if (results.elems_[result_index].IsRetire() || results.elems_[result_index].raceTime_ <= 0)
								{
									st_time[result_index].Text = "--:--:--";
								}
								else
								{
									float t = results.elems_[result_index].raceTime_;
									int min = (int)t / 60;
									int sec = (int)t % 60;
									int ms = (int)((t - (int)t) * 100);
									
									st_time[result_index].Text = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
								}
								// Non-player rows receive the same x shift, so all time labels
								// line up.
								st_time[result_index].gameObject.transform.position = new Vector3(7.5f, st_time[result_index].gameObject.transform.position.y, st_time[result_index].gameObject.transform.position.z);
							}
							else if (spriteText[i].name == "RP_text")
							{
								st_RP[result_index] = (SpriteText)spriteText[i];
								st_RP[result_index].gameObject.SetActiveRecursively(false);
							}
							else if (spriteText[i].name == "lucci_text")
							{
								st_lucci[result_index] = (SpriteText)spriteText[i];
								st_lucci[result_index].gameObject.SetActiveRecursively(false);
							}
						}
					}
					
					// Row error buttons are always hidden in single-player results.
					for (int i = 0; i < uiButton.Length; i++)
					{
						if (uiButton[i].name == "error")
						{
							UIButton cbtn = (UIButton)uiButton[i];
							cbtn.gameObject.SetActiveRecursively(false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Multiplayer filler driven by userData rather than the race result. Row i shows the user
	/// whose 1-based Rank equals i + 1, searched over dictionary keys 0 to MAX_MULTIKART-1. Rows
	/// with no match, and rows at or past MAX_KART, are hidden together with the row object's
	/// renderer.
	/// </summary>
	private void SetMultiResult()
	{
		// Multiplayer results never show the Facebook toggle.
		toggleBtn.renderer.enabled = false;
		
		for (int result_index = 0 ; result_index < RANK_COUNT ; ++result_index)
		{
			GameObject gameObj = GameObject.Find(resultBtn[result_index]);
			if (gameObj)
			{
				Component[] spriteText = gameObj.GetComponentsInChildren(typeof(SpriteText), true);
				Component[] uiButton = gameObj.GetComponentsInChildren(typeof(UIButton), true);
				
				MultiUserData foundData = null;
				
				for (int i = 0 ; i < KartManager.MAX_MULTIKART ; ++i)
				{
					// ContainsKey is checked before the indexer, which throws on a missing key.
					// Rank 1 maps to row 0.
					if (userData.Instance.mUserDataDict.ContainsKey(i) && userData.Instance.mUserDataDict[i].Rank - 1 == result_index)
					{
						foundData = userData.Instance.mUserDataDict[i];
						break;
					}
				}

				if(foundData==null || result_index > KartManager.MAX_KART-1)
				{
					gameObj.renderer.enabled = false;
					HideAllSpriteText(spriteText);
					HideAllUIButton(uiButton);
				}
				else
				{
					Debug.Log("[Rank - "+result_index+"]" + foundData.UserID + " " + foundData.Name + " " + foundData.Rank + " " + foundData.RaceTime + " " + foundData.RushPoint + " " + foundData.Lucci);
					
					string name = string.Empty;
					string RP = string.Empty;
					string lucci = string.Empty;
					bool disconnect = false;
					for (int i = 0 ; i < spriteText.Length ; i++)
					{
						if (spriteText[i].name == "best")
						{
							st_best[result_index] = (SpriteText)spriteText[i];
							st_best[result_index].Text = string.Empty;
						}
						else if (spriteText[i].name == "name")
						{
							st_user[result_index] = (SpriteText)spriteText[i];
							st_user[result_index] = fontManager.changeFont(st_user[result_index], lang_ , "normal");
							// The local user is recognised by UserID equal to DefaultUserSN, not
							// by kart index as in the other modes.
							if (foundData.UserID == KartOptions.Instance.DefaultUserSN)
								st_user[result_index].color = Color.yellow;
							else
								st_user[result_index].color = Color.white;
							
							st_user[result_index].Text = foundData.Name;
						}
						else if (spriteText[i].name == "time")
						{
							st_time[result_index] = (SpriteText)spriteText[i];
							st_time[result_index] = fontManager.changeFont(st_time[result_index], lang_ , "gradation2");
							
							// RaceTime here counts hundredths of a second; a value of zero or less
							// shows dashes.
							if (foundData.RaceTime <= 0)
							{
								st_time[result_index].Text = "--:--:--";
							}
							else
							{
								//form RaceTime to text
								float t = foundData.RaceTime / 100;
								int min = (int)t / 60;
								int sec = (int)t % 60;
								int ms = (int)(foundData.RaceTime - ((int)t * 100));
								
								st_time[result_index].Text = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
							}
						}
						else if (spriteText[i].name == "RP_text")
						{
							st_RP[result_index] = (SpriteText)spriteText[i];
							st_RP[result_index] = fontManager.changeFont(st_RP[result_index], lang_ , "shadow");
							st_RP[result_index].Text = foundData.RushPoint.ToString();
						}
						else if (spriteText[i].name == "lucci_text")
						{
							st_lucci[result_index] = (SpriteText)spriteText[i];
							st_lucci[result_index] = fontManager.changeFont(st_lucci[result_index], lang_ , "shadow");
							
							st_lucci[result_index].Text = foundData.Lucci.ToString();
						}
					}
					
					for (int i = 0; i < uiButton.Length; i++)
					{
						if (uiButton[i].name == "error")
						{
							UIButton cbtn = (UIButton)uiButton[i];
							// The row's error button is shown exactly when that user is marked
							// disconnected.
							cbtn.gameObject.SetActiveRecursively(foundData.IsDisconnect);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Acts on PRESS only. It tears down the popup and the in-race prefabs, then changes to the
	/// GAME stage without updating parameter_.Stage.
	/// </summary>
	private void acceptDelegate (ref POINTER_INFO ptr)
	{
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			Debug.Log("PRESS() > acceptDelegate");
			MENUScript.removePrefab("popup_result");
			MENUScript.removePrefab("gamePanelControllerA");
			MENUScript.removePrefab("gamePanelControllerB");
			MENUScript.removePrefab("gamePanelControllerC");
			MENUScript.removePrefab("comp_itemSlot");
			MENUScript.removePrefab("comp_minimap");
			MENUScript.removePrefab("comp_speedgun");
			MENUScript.removePrefab("ingame_ranking");
				
			StageController.Instance.ChangeStage(StageType.GAME);
		}
	}
	
	/// <summary>
	/// Acts on PRESS only. When the menu position is MULTI_CAFE_RESULT, it resets the menu position
	/// and selection to NONE and flags the speed champion ranking for refresh. It then does the
	/// common teardown and switches to MAIN.
	/// </summary>
	private void backDelegate (ref POINTER_INFO ptr)
	{
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			Debug.Log("PRESS() > backDelegate");
			if (MENUScript.currentMenuPos == (int)MENUScript.MayMenu.MULTI_CAFE_RESULT)
			{
				MENUScript.currentMenuPos=(int)MENUScript.MayMenu.NONE;
				KartOptions.Instance.SelectedMenu = (int)MENUScript.MayMenu.NONE;
				RushPacketFactory.Inst.getSpeedChampionRankingPacket.needRefreshRank = true;
			}
			
			MENUScript.removePrefab("popup_result");
			MENUScript.removePrefab("gamePanelControllerA");
			MENUScript.removePrefab("gamePanelControllerB");
			MENUScript.removePrefab("gamePanelControllerC");
			MENUScript.removePrefab("comp_itemSlot");
			MENUScript.removePrefab("comp_minimap");
			MENUScript.removePrefab("comp_speedgun");
			MENUScript.removePrefab("ingame_ranking");

			KartManager.Instance.parameter_.Stage = StageType.MAIN;
			StageController.Instance.ChangeStage(StageType.MAIN);
		}
	}
	
	/// <summary>
	/// Records FBState 1 before anything else, so that if a login is needed, FacebookLoginSuccess
	/// knows to publish once it succeeds.
	/// </summary>
	private void facebookPublishDelegate (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			FBState = 1;
			if (fb_.LoggedIn)
			{
				Debug.Log(">>>>>>>>>>>>> LoggedIn Publish!!");
				FacebookPublish();
			}
			else
			{
				Debug.Log(">>>>>>>>>>>>> !LoggedIn Login!!");
				// Login runs as a coroutine wrapped with success and failure callbacks. After a
				// login, the publish happens in FacebookLoginSuccess rather than here.
				TelvimexCoroutine cr = new TelvimexCoroutine(fb_.FacebookLogin(),
				                                   new OnSuccess(FacebookLoginSuccess),
				                                   new OnFailure(FacebookLoginFailure));
				StartCoroutine(cr);
			}
		}
	}
	
	/// <summary>
	/// Same pattern as the publish delegate, but it reacts to RELEASE and stores FBState 2, so a
	/// successful login continues with PhotoUpload.
	/// </summary>
	private void facebookUploadPhotoDelegate (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			FBState = 2;
			if (fb_.LoggedIn)
			{
				PhotoUpload();
			}
			else
			{
				TelvimexCoroutine cr = new TelvimexCoroutine(fb_.FacebookLogin(),
				                                   new OnSuccess(FacebookLoginSuccess),
				                                   new OnFailure(FacebookLoginFailure));
				StartCoroutine(cr);
			}
		}
	}

	/// <summary>
	/// Runs the action stored in FBState and then clears it; a value of 0 runs nothing. After every
	/// successful login it also sets the UPDATE_RANKING player preference to 1.
	/// </summary>
	private void FacebookLoginSuccess()
	{
		switch (FBState)
		{
		case 1:
			{
				FacebookPublish();
				break;
			}
		case 2: 
			{
				PhotoUpload();
				break;
			}
		}
		FBState = 0;
		PlayerPrefs.SetInt("UPDATE_RANKING", 1);
	}
	
	/// <summary>
	/// Chooses an alert by exact runtime type, so a subclass of any listed exception matches no
	/// branch and is only logged in debug builds. A canceled login shows nothing.
	/// </summary>
	private void FacebookLoginFailure(System.Exception ex)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log(ex);
		}
		
		Type exType = ex.GetType();
		
		Debug.Log("UNEXPECTED ERROR! GUIResult > LoginFailure() " + ex);
		
		if (exType == typeof(FacebookRequestException))
		{
			iOSEvent.Alert(SysTextManager.Inst.GetText("FAILED_CONNECTION__FACEBOOK"));
		}
		else if (exType == typeof(RequestException))
		{
			iOSEvent.Alert(SysTextManager.Inst.GetText("FAILED_CONNECTION__SERVER"));
		}
		else if (exType == typeof(ServerException))
		{
			// ServerException shows its own message instead of a localized text.
			iOSEvent.Alert(ex.Message);
		}
		else if (exType == typeof(FacebookFQLException))
		{
			iOSEvent.Alert(SysTextManager.Inst.GetText("FAILED_CONNECTION__FACEBOOK"));
		}
		else if (exType == typeof(FacebookCanceledException))
		{
			// Nothing To Do,,,
		}
		else if (exType == typeof(TelvimexAuthException))
		{
			iOSEvent.Alert(SysTextManager.Inst.GetText("FAILED_CONNECTION__FACEBOOK"));
		}
		else if (Debug.isDebugBuild)
		{
			Debug.Log("UNEXPECTED ERROR! " + ex);
		}
	}
	
	/// <summary>
	/// Only logs the outcome in debug builds; success and failure both leave the popup unchanged.
	/// </summary>
	private void FacebookPublishCallback(Facebook fb)
	{
		if (fb.State == FbEvent.FB_PUBLISH_SUCCESS)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("PublishCallback / publish success");
			}
		}
		else
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("PublishCallback / publish failed, canceled");
			}
		}
	}
	
	/// <summary>
	/// Builds a post from the player's race time and the track name and starts the publish
	/// coroutine. If the client is not logged in, it shows an alert and returns without posting.
	/// </summary>
	private void FacebookPublish()
	{
		if (!fb_.LoggedIn)
		{
			Debug.Log("facebook login failure! GUIResult > Publish()");
			iOSEvent.Alert(SysTextManager.Inst.GetText("PUBLISH_RECORD"));
			return;
		}
		
		string title = string.Empty;
		
		// The title template is loaded only for a monthly best. Otherwise title stays empty, and
		// the Format call below leaves it empty.
		if (KartManager.Instance.result_.IsMonthlyBestRecord)
		{
			title = SysTextManager.Inst.GetText("PUBLISH_MONTHLY_TITLE");	
		}
		
		RaceResult result = KartManager.Instance.result_;
		float raceTime = 0.0f;
		// Uses the time of the first non-null element for the player's kart. If there is none, the
		// time stays 0 and formats as "0:00:00".
		foreach (RaceResultElem resultElem in result.elems_)
		{
			if (resultElem != null && resultElem.kartIndex_ == KartManager.PLAYER_KART_IDX)
			{
				raceTime = resultElem.raceTime_;	
				break;
			}
		}
		
		int min = (int)raceTime / 60;
		int sec = (int)raceTime % 60;
		int ms = (int)((raceTime - (int)raceTime) * 100);
		
		string timeText = string.Format("{0}:{1:00}:{2:00}", min, sec, ms);
		
		string trackName = AssetDefinitionManager.GetAssetDefinition(AssetType.TRACK, (int)KartManager.Instance.parameter_.track_).Name;
		
		// The title template receives the user name, the time text and the track name as arguments
		// 0, 1 and 2.
		title = string.Format(title, fb_.UserName, timeText, trackName);
		
		string comment = "";
		
		// The content template receives only the user name, as argument 0.
		string content = SysTextManager.Inst.GetText("PUBLISH_CONTENT");
		content = string.Format(content, fb_.UserName);
		
		string url = "http://cdn.example/resources/to_iphone_app.html";
		string pictureUrl = "http://cdn.example/resources/facebook_new_record.png";
		
		StartCoroutine(fb_.FacebookPublish(title, comment, content,
		                                   url, pictureUrl, FacebookPublishCallback));
	}
	
	/// <summary>
	/// Starts the upload coroutine with no login check; both callers check fb_.LoggedIn or log in
	/// first.
	/// </summary>
	private void PhotoUpload()
	{
		StartCoroutine(fb_.FacebookUploadPhoto());
	}

	/// <summary>
	/// Each element is cast to SpriteText by the foreach, so callers must pass arrays gathered for
	/// that type. Each object is deactivated together with its children.
	/// </summary>
	private void HideAllSpriteText(Component[] comp)
	{
		foreach (SpriteText sprText in comp)
		{
			sprText.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Same as HideAllSpriteText, but for arrays gathered as UIButton components.
	/// </summary>
	private void HideAllUIButton(Component[] comp)
	{
		foreach (UIButton uiBtn in comp)
		{
			uiBtn.gameObject.SetActiveRecursively(false);
		}
	}
}
