using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		internal static void ClearSettings()
		{
			foreach (string setting in new[] { "GAME_SERVER_HOST", "GAME_SERVER_PORT", "GAME_HTTP_ROOT" })
				Environment.SetEnvironmentVariable(setting, null);
		}

		/// <summary>A new process with a data folder of its own (or the one given, with the player's data kept there):
		/// no web data read yet, not logged in, no settings.</summary>
		internal static void NewStart(string dataPath = null)
		{
			EngineLoop.Reset();
			EngineLoop.DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
			PlayerPrefs.FilePath = Path.Combine(EngineLoop.DataPath, "prefs.json");
			KartOptions.instance_ = null;
			iOSUtil.isXMLParsingDone = iOSUtil.nXmlFileCount = 0;
			InitScene.statusFile = null;
			iOSUtil.bIsLogin = false;
			MENUScript.currentMenuPos = 0;
			SingleRaceTests.NewProcess();
			ClearSettings();
		}

		[Fact]
		public void TypedTouchesTakeTheGameFromTheFirstSceneToTheLoggedInMainMenu()
		{
			NewStart();
			StringWriter screen = new StringWriter();
			try
			{
				Program.Setup(new string[0]);
				// The first scene waits for a touch, the licence passes, the menu signs in and opens the server picker.
				Program.Run(new StringReader("wait 60\ntap\nwait 60\ntap ChangeBtn\nwait 200\nshow\n"), screen);

				Assert.True(iOSUtil.bIsLogin);
				Assert.NotEqual(0, KartOptions.Instance.Lucci);
				Assert.Contains("MENU/comp_mylucci(Clone)/myLucci_title: \"" + KartOptions.Instance.Lucci + "\"", screen.ToString());
			}
			finally
			{
				CloseGame();
			}
		}

		/// <summary>Closed as the menu's sign-out does, for the tests after this one.</summary>
		internal static void CloseGame()
		{
			RushServer.Inst.AllClose();
			RushServerInfo.serverInfo.ResetSession();
			Program.Server.Stop();
			ClearSettings();
		}
	}
}
