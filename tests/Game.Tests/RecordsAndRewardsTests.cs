using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Best records, the track ranking, the win popups, mission rewards and the AI room's pay.</summary>
	public class RecordsAndRewardsTests
	{
		static string Type(string lines) { return SingleRaceTests.Type(lines); }

		/// <summary>The text that show prints for the object at the end of that path.</summary>
		static string Shown(string screen, string path)
		{
			Match m = Regex.Match(screen, "(^|/)" + Regex.Escape(path) + ": \"([^\"]*)\"", RegexOptions.Multiline);
			Assert.True(m.Success, path + " not shown");
			return m.Groups[2].Value;
		}

		/// <summary>A race time as the lists and the race show it (minutes, seconds, hundredths).</summary>
		static string TimeText(float t)
		{
			return string.Format("{0}:{1:00}:{2:00}", (int)t / 60, (int)t % 60, (int)((t - (int)t) * 100));
		}

		/// <summary>The RP and Lucci the menu shows after the typed lines.</summary>
		static int[] Wallet(string lines)
		{
			string screen = Type(lines + "show\n");
			return new[] { int.Parse(Shown(screen, "mainmenu_myInfo_myRp_text")), int.Parse(Shown(screen, "myLucci_title")) };
		}

		[Fact]
		public void TwoForestItemRacesShowTheFirstTimeThenTheBetterOneInTheListTheRaceAndTheRanking()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				string noRecord = MenuTextManager.Inst.GetText("MAIN_ITEMSPEED_NO_RECORD");
				// The second main menu entry: the item race screen, on Forest.
				Type("tap touchArea 2\nwait 30\ntap btn\nwait 400\n");
				Assert.Equal(noRecord, Shown(Type("show\n"), "comp_minimap(Clone)/besttime"));
				// The brake held for 2 s (pressed, released later) makes the first race the slower one.
				InputController.Instance.Accel = false;
				InputController.Instance.Break = true;
				EngineLoop.RunFrames(60);
				InputController.Instance.Accel = true;
				InputController.Instance.Break = false;
				EngineLoop.RunFrames(4800);
				string first = TimeText(KartManager.Instance.result_.GetRaceTime(KartManager.PLAYER_KART_IDX));

				Type("tap popup_result_backBtn\nwait 200\n");
				string menu = Type("show\n");
				Assert.Equal(first, Shown(menu, "list_item_menu_front(Clone)/best_number"));
				Assert.Equal(first, Shown(menu, "ranking1/_time1"));
				// The board's rows show their rank: the player's row and the top row, first.
				Assert.Equal("Rank text1: 1", Shown(menu, "ranking1/_id1"));
				Assert.Equal("Rank text1: 1", Shown(menu, "ranking2/_no2"));

				Type("tap btn\nwait 400\n");
				Assert.Equal(first, Shown(Type("show\n"), "comp_minimap(Clone)/besttime"));
				EngineLoop.RunFrames(4800);
				string second = TimeText(KartManager.Instance.result_.GetRaceTime(KartManager.PLAYER_KART_IDX));
				Assert.NotEqual(first, second);

				Type("tap popup_result_backBtn\nwait 200\n");
				menu = Type("show\n");
				Assert.Equal(second, Shown(menu, "list_item_menu_front(Clone)/best_number"));
				Assert.Equal(second, Shown(menu, "ranking1/_time1"));
			});
		}

		[Fact]
		public void AFirstSingleWinShowsItsRecordThenTheCongratulationThenTheResult()
		{
			EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "win-" + System.Guid.NewGuid().ToString("N"));
			PlayerPrefs.FilePath = Path.Combine(EngineLoop.DataPath, "prefs.json");
			KartOptions.instance_ = null;
			RaceTests.Race(GameType.SINGLE, 1, 40f, 0);
			KartManager.Instance.parameter_.gameMode_ = GameMode.ITEM_MODE;
			GameObject popup = new GameObject("popup_result");
			popup.transform.parent = new GameObject("GUIResult").AddComponent<GUIResult>().transform;
			popup.SetActive(false);

			// 40 m at up to 25 m/s: the player wins within 3 s, and the time is shown as the track's record.
			EngineLoop.RunFrames(100);
			float time = KartManager.Instance.result_.GetRaceTime(KartManager.PLAYER_KART_IDX);
			Assert.Equal(time, KartOptions.Instance.GetBestTime(0, (int)GameMode.ITEM_MODE));
			Assert.Equal(TimeText(time), GameObject.Find("popupBestScore(Clone)").transform.Find("resultMsg").GetComponent<SpriteText>().Text);

			// 2 s later the first win is counted and congratulated; 4 s later the result shows.
			EngineLoop.RunFrames(62);
			Assert.Null(GameObject.Find("popupBestScore(Clone)"));
			Assert.Equal(1, KartOptions.Instance.GetWinCounter(0)[(int)GameMode.ITEM_MODE]);
			Assert.Equal(MenuTextManager.Inst.GetText("SINGLE_ITEMSPEED_EASY_CLEAR"), GameObject.Find("popupCongratulation(Clone)").transform.Find("resultMsg").GetComponent<SpriteText>().Text);
			Assert.False(popup.activeSelf);
			EngineLoop.RunFrames(120);
			Assert.Null(GameObject.Find("popupCongratulation(Clone)"));
			Assert.True(popup.activeSelf);
		}

		[Fact]
		public void AFirstMissionLoadsWithItsRewardsAndItsPopupShowsWhatTheMenuThenShows()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				int[] before = Wallet("tap touchArea 1\nwait 30\n");
				Type("tap btn\n");
				for (int i = 0; i < 100 && GameObject.Find("loading") == null; i++) Type("wait 1\n");
				Type("wait 1\n");
				// The loading screen names the mission and its first rewards (Reward1 of mission 0: 100 RP, 500 Lucci).
				string loading = Type("show\n");
				Assert.Equal(TextManager.Instance.getValue(TextKind.MISSION, 0, "Name"), Shown(loading, "loading/mission_Title_text"));
				Assert.Equal("500 " + MenuTextManager.Inst.GetText("MAIN_LUCCI_TEXT"), Shown(loading, "loading/mission_item2_text"));

				EngineLoop.RunFrames(4500);
				string result = Type("show\n");
				Assert.Equal(MenuTextManager.Inst.GetText("MAIN_RP_TEXT") + " 100", Shown(result, "popupPanelMissionResult(Clone)/text1"));
				Assert.Equal("500 " + MenuTextManager.Inst.GetText("MAIN_LUCCI_TEXT"), Shown(result, "popupPanelMissionResult(Clone)/text2"));

				Assert.Equal(new[] { before[0] + 100, before[1] + 500 }, Wallet("tap pop_startBtn\nwait 200\n"));
			});
		}

		[Fact]
		public void AMissionWhoseTimeRunsOutOpensTheFailPopupAndPaysNothing()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				int[] before = Wallet("tap touchArea 1\nwait 30\n");
				Type("tap btn\nwait 60\n");
				// The mission's time limit, cut short: the player is still on the first lap when it runs out.
				KartManager.Instance.goCourse_.timeLimit_ = 20f;
				EngineLoop.RunFrames(1200);
				string result = Type("show\n");
				Assert.Equal(MenuTextManager.Inst.GetText("MAIN_MISSION_FAIL"), Shown(result, "popupPanelMissionResult_fail(Clone)/textTitle"));
				Assert.DoesNotContain("popupPanelMissionResult(Clone)", result);

				Assert.Equal(before, Wallet("tap pop_startBtn\nwait 200\n"));
			});
		}

		[Fact]
		public void SnowfieldOpensOnceTwoMissionsAreCleared()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				// The item race screen's third track, Snowfield, with one mission cleared: locked.
				KartOptions.Instance.TotalClearedMission = 1;
				Type("tap touchArea 2\nwait 30\ntap list_item_menu_front(Clone)/touchArea 3\nwait 30\ntap btn\nwait 60\n");
				Assert.Contains("msgBox_text: \"" + SysTextManager.Inst.GetText("COMMON_ERROR_TRACK") + "\"", Type("show\n"));
				Assert.Equal("track_mainmenu", Application.loadedLevelName);

				KartOptions.Instance.TotalClearedMission = 2;
				Type("tap msgBox_Btn3\nwait 10\ntap btn\nwait 60\n");
				Assert.Equal("track_game", Application.loadedLevelName);
				Assert.Equal(2, KartManager.Instance.parameter_.track_);
			});
		}

		[Fact]
		public void AnAIRoomRaceIsPaidOnceAndGoesBackToTheRoomList()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				int[] before = Wallet("tap touchArea 4\nwait 60\n");
				Type("tap list_multi_menu_roomlist(Clone)/touchArea 1\nwait 10\ntap enter_btn\n");
				EngineLoop.RunFrames(4800);
				string result = Type("show\n");
				int rp = int.Parse(Shown(result, "popup_result(Clone)/reward_RPText")), lucci = int.Parse(Shown(result, "popup_result(Clone)/reward_lucciText"));
				Assert.True(lucci > 0);

				Assert.Equal(new[] { before[0] + rp, before[1] + lucci }, Wallet("tap popup_result_backBtn\nwait 400\n"));
				Assert.Equal("track_mainmenu", Application.loadedLevelName);
				Assert.NotNull(GameObject.Find("comp_explain_multi(Clone)"));
			});
		}

		[Fact]
		public void AFinishIsABestRecordWithNoStoredBestOrUnderIt()
		{
			EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "best-" + System.Guid.NewGuid().ToString("N"));
			PlayerPrefs.FilePath = Path.Combine(EngineLoop.DataPath, "prefs.json");
			KartOptions.instance_ = null;
			KartManager.PLAYER_KART_IDX = 0;
			KartManager.Instance.parameter_.track_ = 1;
			KartManager.Instance.parameter_.gameMode_ = GameMode.SPEED_MODE;
			System.Func<float, bool> best = t => new RaceResult(new[] { new RaceResultElem(0, "me", t, t == 0f) }).IsBestRecord;

			Assert.True(best(90f));
			Assert.False(best(0f));
			KartOptions.Instance.SetBestTime(1, (int)GameMode.SPEED_MODE, 80f);
			Assert.False(best(90f));
			Assert.True(best(70f));
			// Another track or mode keeps its own record.
			Assert.Equal(0f, KartOptions.Instance.GetBestTime(1, (int)GameMode.ITEM_MODE));
		}
	}
}
