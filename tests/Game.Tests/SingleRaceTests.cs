using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SingleRaceTests
	{
		/// <summary>What a new process starts with: no store set up, the platform login not yet done.</summary>
		internal static void NewProcess()
		{
			shopManager.instance_ = null;
			KartManager.first_login = true;
			MenuScene.currentStatus = MenuScene.MENUSCENE_STATUS.MENU_CHECKING_NEXONID;
		}

		/// <summary>The typed lines from the first scene to the logged-in main menu: the touch, then the server picker's login.</summary>
		internal const string Login = "wait 60\ntap\nwait 60\ntap ChangeBtn\nwait 200\n";

		internal static string Type(string lines)
		{
			StringWriter screen = new StringWriter();
			EngineLoop.QuitRequested = false;
			Program.Run(new StringReader(lines), screen);
			return screen.ToString();
		}

		/// <summary>The typed lines that answer the new player's rider-name prompt and the server's success message
		/// (its OK opens the speed champion ranking once the server has sent it).</summary>
		internal static string NameRider(string name)
		{
			return "type text_ " + name + "\ntap btn_enter\nwait 60\ntap msgBox_Btn3\nwait 60\n";
		}

		/// <summary>What the game logs (its Debug lines and exceptions) while it runs the typed lines.</summary>
		internal static string Logged(string lines)
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try { Type(lines); }
			finally { Console.SetOut(console); }
			return log.ToString();
		}

		/// <summary>How many different names the screen's rows (user1..6, result1..6) show.</summary>
		static int DifferentNames(string screen, string row)
		{
			return Regex.Matches(screen, row + "\\d/name: \"([^\"]*)\"").Select(m => m.Groups[1].Value).Distinct().Count();
		}

		/// <summary>Starts the game with its server, logs in and runs the typed race; the game closes after it.
		/// Given a data folder, the game starts on the player's data kept there.</summary>
		internal static void FromTheStart(Action race, string dataPath = null)
		{
			StartTests.NewStart(dataPath);
			try
			{
				Program.Setup(new string[0]);
				Type(Login);
				race();
			}
			finally
			{
				StartTests.CloseGame();
				NewProcess();
			}
		}

		[Fact]
		public void ASpeedRaceStartedFromTheMenuShowsItsResultAndGoesBackToTheMenu()
		{
			FromTheStart(() =>
			{
				// The third main menu entry opens the speed race screen; its start asks the server, then the race loads.
				Type("tap touchArea 3\nwait 30\ntap btn\nwait 60\n");
				Assert.Equal("track_game", Application.loadedLevelName);
				Assert.Equal(GameMode.SPEED_MODE, KartManager.Instance.parameter_.gameMode_);

				EngineLoop.RunFrames(4500);
				string result = Type("show\n");
				Assert.Contains("GUIResult/popup_result(Clone)/result1/name: \"" + KartOptions.Instance.DefaultUserName + "\"", result);
				Assert.DoesNotContain("msgBox", result);

				Type("tap popup_result_backBtn\nwait 200\n");
				Assert.Equal("track_mainmenu", Application.loadedLevelName);
			});
		}

		[Fact]
		public void AnAIRoomRacesItsRidersAndShowsTheirResultAfterTheServerAnswers()
		{
			FromTheStart(() =>
			{
				// The fourth main menu entry lists the rooms; the first is an AI room, joined with enter_btn.
				Type("tap touchArea 4\nwait 60\ntap list_multi_menu_roomlist(Clone)/touchArea 1\nwait 10\ntap enter_btn\nwait 30\n");
				string room = Type("show\n");
				Assert.Contains("user2/name: \"" + userData.Instance.mRoomDataDict[0].Name + "\"", room);
				// Its six riders have six names: the waiting room and the result match rows by name.
				Assert.Equal(6, DifferentNames(room, "user"));

				EngineLoop.RunFrames(4800);
				Assert.Equal(GameType.MULTI_SINGLE, KartManager.Instance.parameter_.gameType_);
				string result = Type("show\n");
				Assert.Contains("GUIResult/popup_result(Clone)/result1/name: \"" + KartOptions.Instance.DefaultUserName + "\"", result);
				Assert.Contains("GUIResult/popup_result(Clone)/result2/name: \"" + KartManager.Instance.result_.elems_[1].name_ + "\"", result);
				Assert.Equal(6, DifferentNames(result, "result"));
			});
		}

		[Fact]
		public void ASpeedChampionRaceRunsAgainstTheRankingsRivals()
		{
			FromTheStart(() =>
			{
				// The last main menu entry opens the week's ranking; its start opens the race screen.
				Type("tap touchArea 13\nwait 60\ntap startCompete\nwait 30\ntap startBtn\nwait 100\n");
				Assert.Equal(GameType.SPEED_CHAMPION, KartManager.Instance.parameter_.gameType_);
				string rival = RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[0].name;

				EngineLoop.RunFrames(4500);
				string result = Type("show\n");
				Assert.Contains("popup_result(Clone)/result2/name: \"" + rival + "\"", result);
			});
		}

		[Fact]
		public void AFirstMissionClearShowsTheFirstRewardsAndOpensTheNextMission()
		{
			FromTheStart(() =>
			{
				// The first main menu entry opens the missions; the first one races within its time limit.
				Type("tap touchArea 1\nwait 30\ntap btn\nwait 60\n");
				Assert.Equal(GameType.MISSION, KartManager.Instance.parameter_.gameType_);

				EngineLoop.RunFrames(4500);
				string result = Type("show\n");
				Assert.Contains("popupPanelMissionResult(Clone)/textTitle: \"" + MenuTextManager.Inst.GetText("MAIN_MISSION_SUCCESS") + "\"", result);
				// Reward1 of mission 0 names the desert track.
				Assert.Contains("popupPanelMissionResult(Clone)/text3: \"" + TextManager.Instance.getValue((int)AssetType.TRACK, TrackAssetDefinitionManager.Instance.GetAssetIdByAssetName("desert"), "Name") + "\"", result);
				Assert.Equal(1, KartOptions.Instance.TotalClearedMission);
				Assert.True(Statistics.Instance.IsMissionCleared(0));

				Type("tap pop_startBtn\nwait 200\n");
				Assert.Equal("track_mainmenu", Application.loadedLevelName);
			});
		}
	}
}
