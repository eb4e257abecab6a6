using System;
using System.IO;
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

		static string Type(string lines)
		{
			StringWriter screen = new StringWriter();
			EngineLoop.QuitRequested = false;
			Program.Run(new StringReader(lines), screen);
			return screen.ToString();
		}

		[Fact]
		public void ASpeedRaceStartedFromTheMenuShowsItsResultAndGoesBackToTheMenu()
		{
			EngineLoop.Reset();
			EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "race-" + Guid.NewGuid().ToString("N"));
			PlayerPrefs.FilePath = Path.Combine(EngineLoop.DataPath, "prefs.json");
			KartOptions.instance_ = null;
			NewProcess();
			iOSUtil.isXMLParsingDone = iOSUtil.nXmlFileCount = 0;
			InitScene.statusFile = null;
			iOSUtil.bIsLogin = false;
			MENUScript.currentMenuPos = 0;
			StartTests.ClearSettings();
			try
			{
				Program.Setup(new string[0]);
				// The third main menu entry opens the speed race screen; its start asks the server, then the race loads.
				Type("wait 60\ntap\nwait 60\ntap ChangeBtn\nwait 200\ntap touchArea 3\nwait 30\ntap btn\nwait 60\n");
				Assert.Equal("track_game", Application.loadedLevelName);
				Assert.Equal(GameMode.SPEED_MODE, KartManager.Instance.parameter_.gameMode_);

				EngineLoop.RunFrames(4500);
				string result = Type("show\n");
				Assert.Contains("GUIResult/popup_result(Clone)/result1/name: \"" + KartOptions.Instance.DefaultUserName + "\"", result);

				Type("tap popup_result_backBtn\nwait 200\n");
				Assert.Equal("track_mainmenu", Application.loadedLevelName);
			}
			finally
			{
				RushServer.Inst.AllClose();
				RushServerInfo.serverInfo.ResetSession();
				Program.Server.Stop();
				StartTests.ClearSettings();
				NewProcess();
			}
		}
	}
}
