using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The native layer's messages to NativeHelper, the first scene's debug overlays, and the language the texts come from.
	public class NativeTests
	{
		static string RaceClock(string screen) { return Regex.Match(screen, "curtime: \"([^\"]*)\"").Groups[1].Value; }

		[Fact]
		public void GoingToTheBackgroundFreezesTheRaceAndTheBackKeyOpensTheExitPopup()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				string racing = SingleRaceTests.Type("tap touchArea 3\nwait 30\ntap btn\nwait 450\nshow\n");
				Assert.NotEqual("0:00:00", RaceClock(racing));

				string stopped = SingleRaceTests.Type("native OnStop\nshow\n");
				Assert.Equal(RaceClock(stopped), RaceClock(SingleRaceTests.Type("wait 60\nshow\n")));
				Assert.NotEqual(RaceClock(stopped), RaceClock(SingleRaceTests.Type("native backRush\nwait 30\nshow\n")));

				Assert.Contains("native: exit popup", SingleRaceTests.Logged("native OnKeyDown x\n"));
			});
		}

		[Fact]
		public void GoingToTheBackgroundKeepsTheConnectionOnTheSpeedRaceScreenAndClosesItOnTheChallengeScreen()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				// A race left through the pause menu, back on the speed race screen.
				SingleRaceTests.Type("tap touchArea 3\nwait 30\ntap btn\nwait 300\ntap pauseBtn\ntap mainBtn\nwait 120\nnative OnStop\nnative OnStart\n");
				Assert.True(RushServer.Inst.IsGameConn());
				SingleRaceTests.Type("tap menuBack_Btn\nwait 30\ntap touchArea 12\nwait 60\nnative OnStop\nnative OnStart\n");
				Assert.False(RushServer.Inst.IsGameConn());

				// The next entry finds no connection; the network error's OK logs in again in this menu opened after the race.
				Assert.Contains("msgBox_text: \"Error network\"", SingleRaceTests.Type("tap touchArea 4\nwait 60\nshow\n"));
				string screen = SingleRaceTests.Type("tap msgBox_Btn3\nwait 200\ntap touchArea 4\nwait 60\nshow\n");
				Assert.Contains("list_multi_menu_roomlist(Clone)/id_text: \"AI - ", screen);
			});
		}

		[Fact]
		public void TheFirstSceneShowsThePingToTheServerHostAndTheProgramVersion()
		{
			StartTests.NewStart();
			try
			{
				Program.Setup(new[] { "GAME_SERVER_HOST=localhost" });
				string screen = SingleRaceTests.Type("wait 30\nshow\n");

				// The round trip of the echo, from its sending to the frame that sees its answer.
				Assert.Matches("Latency: \"Ping to : localhost - [1-9][0-9]*\"", screen);
				Assert.Contains("UtilVersion: \"" + KartOptions.Instance.ProgramVersion + "\"", screen);
			}
			finally
			{
				StartTests.CloseGame();
			}
		}

		/// <summary>A copy of the game's data whose Korean system and menu texts are marked "KO:".</summary>
		static string MarkedData()
		{
			string root = Path.Combine(Path.GetTempPath(), "marked-" + Guid.NewGuid().ToString("N")), resources = Path.Combine(root, "Resources");
			foreach (string f in Directory.GetFiles(Resources.Root, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(resources, Path.GetRelativePath(Resources.Root, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to);
			}
			foreach (string texts in new[] { "strings.txt", "menu.txt" })
			{
				string file = Path.Combine(resources, "Xml", "i18n", "ko", texts);
				File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "=(.*)", "=KO:$1"));
			}
			return root;
		}

		/// <summary>The start as a process of its own in the folder of that data, the player's data in home, the system language lang.</summary>
		static string StartProcess(string folder, string home, string lang, string lines)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Start.dll"));
			start.Environment["XDG_DATA_HOME"] = home;
			start.Environment["LANG"] = lang;
			foreach (string setting in new[] { "LC_ALL", "LC_MESSAGES", "GAME_SERVER_HOST", "GAME_SERVER_PORT", "GAME_HTTP_ROOT" })
				start.Environment.Remove(setting);
			using (Process game = Process.Start(start))
			{
				game.StandardInput.Write(lines);
				game.StandardInput.Close();
				string output = game.StandardOutput.ReadToEnd();
				game.WaitForExit();
				return output;
			}
		}

		// The first scene's prompt blinks: two looks half a second apart see it once.
		const string FirstSceneAndMenu = "wait 55\nshow\nwait 15\nshow\ntap\nwait 60\ntap ChangeBtn\nwait 200\nshow\n";

		[Fact]
		public void KoreanChosenInTheOptionsGivesTheKoreanTextsAfterARestart()
		{
			string folder = MarkedData(), home = Path.Combine(folder, "home");
			StartProcess(folder, home, "C.UTF-8", SingleRaceTests.Login + "tap settingBtn\nwait 30\ntap selectType1\nwait 5\n");

			string screen = StartProcess(folder, home, "C.UTF-8", FirstSceneAndMenu);
			Assert.Contains("PushMe: \"KO:", screen);
			Assert.Contains("m_myranking: \"KO:", screen);
		}

		[Fact]
		public void TheDevicesLocaleGivesTheFirstStartItsTexts()
		{
			string folder = MarkedData();
			string screen = StartProcess(folder, Path.Combine(folder, "home"), "C.UTF-8", "native currentLocale ko_KR\n" + FirstSceneAndMenu);
			Assert.Contains("PushMe: \"KO:", screen);
			Assert.Contains("m_myranking: \"KO:", screen);
		}
	}
}
