extern alias server;
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.SingleRaceTests;

namespace Game.Tests
{
	// The rider name, the options' music, help, the week ranking, the awards and the social share, from the start.
	public class ProfileScreensTests
	{
		static readonly string NameAnn = SingleRaceTests.NameRider("Ann");

		[Fact]
		public void ANewRiderSetsANameAndSeesItOnTheMainMenu()
		{
			FromTheStart(() =>
			{
				string screen = Type(NameAnn + "show\n");
				Assert.Contains("mainmenu_myInfo_myId_text: \"Ann\"", screen);
				Assert.DoesNotContain("comp_ridername(Clone)", screen);
			});
		}

		[Fact]
		public void TheRiderNamePromptRefusesAnEmptyALongAndAProhibitedName()
		{
			FromTheStart(() =>
			{
				Assert.Contains("riderObj/errorText: \"Nick name null\"", Type("tap btn_enter\nwait 2\nshow\n"));
				Assert.Contains("riderObj/errorText: \"Nick name long\"", Type("type text_ Annabellelee\ntap btn_enter\nwait 2\nshow\n"));
				Assert.Contains("riderObj/errorText: \"Nick name prohibit\"", Type("type text_ xadminx\ntap btn_enter\nwait 2\nshow\n"));
			});
		}

		[Fact]
		public void TheMusicSliderDraggedInTheOptionsOpenedOverTheServerPickerIsSaved()
		{
			StartTests.NewStart();
			try
			{
				Program.Setup(new string[0]);
				// The options opened before the login close the main menu's friend list that the login's answer fills.
				Type("wait 60\ntap\nwait 60\ntap settingBtn\nwait 5\ntap ChangeBtn\nwait 200\ndrag slider 0.8\n");
				Assert.True(iOSUtil.bIsLogin);
				Assert.Equal(1f, GameObject.Find("comp_explain_option(Clone)/slider").GetComponent<UISlider>().Value);
				Assert.Equal(0, PlayerPrefs.GetInt("Bgm"));
			}
			finally
			{
				StartTests.CloseGame();
			}
		}

		[Fact]
		public void HelpShowsTheGameModesControlsAndItems()
		{
			FromTheStart(() =>
			{
				string modes = Type("tap touchArea 11\nwait 10\nshow\n");
				Assert.Contains("list_help_sub2(Clone)/helpText: \"Speed championship\"", modes);
				Assert.Contains("list_help_control_text(Clone)/helpText: \"Controls\"", Type("tap help_btn2\nwait 2\nshow\n"));
				// The item tab leaves out its ninth row.
				string items = Type("tap help_btn3\nwait 2\nshow\n");
				Assert.Contains("list_help_sub1(Clone)/helpText: \"Rocket\"", items);
				Assert.DoesNotContain("\"Shield\"", items);
				Assert.DoesNotContain("MissingText", modes + items);
			});
		}

		/// <summary>The start with its data in that folder against the game server already running on that port.</summary>
		static string Session(string data, int port, string lines, Action more = null)
		{
			StartTests.NewStart(data);
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
			try
			{
				Program.Setup(new string[0]);
				string screen = Type(Login + lines);
				if (more != null) more();
				return screen;
			}
			finally
			{
				RushServer.Inst.AllClose();
				RushServerInfo.serverInfo.ResetSession();
				StartTests.ClearSettings();
				NewProcess();
			}
		}

		[Fact]
		public void TheWeekRankingListsThePlayerAfterARace()
		{
			string data = Path.Combine(Path.GetTempPath(), "week-" + Guid.NewGuid().ToString("N"));
			server::GameServerHost host = server::GameServerHost.Start(0);
			try
			{
				Session(data, host.Port, NameAnn + "tap touchArea 3\nwait 30\ntap btn\nwait 60\n", () =>
				{
					EngineLoop.RunFrames(4500);
					Type("tap popup_result_backBtn\nwait 100\n");
				});

				string menu = Session(data, host.Port, "show\n");
				Assert.Contains("m_weeklist/Mover/list_rank_list(Clone)/name: \"Ann\"", menu);
				// The player's own row has no chat button: its user id is the login's MpCharId.
				Assert.DoesNotContain("list_rank_list(Clone)/MesBtn", menu);
			}
			finally
			{
				host.Stop();
			}
		}

		[Fact]
		public void RidersWhoseIdsBeginWithTheSameCharacterSignInToAccountsOfTheirOwn()
		{
			server::GameServerHost host = server::GameServerHost.Start(0);
			try
			{
				Environment.SetEnvironmentVariable("GAME_USER", "안나");
				Session(Path.Combine(Path.GetTempPath(), "anna-" + Guid.NewGuid().ToString("N")), host.Port, NameAnn);

				// Another device signs in 안녕: a new player, asked for a rider name.
				Environment.SetEnvironmentVariable("GAME_USER", "안녕");
				string screen = Session(Path.Combine(Path.GetTempPath(), "annyeong-" + Guid.NewGuid().ToString("N")), host.Port, "show\n");
				Assert.Contains("comp_ridername(Clone)", screen);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_USER", null);
				host.Stop();
			}
		}

		[Fact]
		public void TheAwardListShowsEveryTierAndTheSpeedChampionResultItsLucci()
		{
			FromTheStart(() =>
			{
				string awards = Type(NameAnn + "tap checkaward\nwait 30\nshow\n");
				Assert.Contains("list_award(Clone)/amount: \"500\"", awards);
				Assert.Contains("list_award(Clone)/amount: \"Award info permanent\"", awards);
				Assert.Contains("list_award(Clone)/title: \"Award info: 11 / 50\"", awards);

				Type("tap comp_award(Clone)/closeBtn\ntap startCompete\nwait 30\ntap startBtn\nwait 60\n");
				EngineLoop.RunFrames(4600);
				// The result opens on the server's answer to the race: the first place's award tier, 500 Lucci.
				Assert.Contains("popup_result(Clone)/reward_lucciText: \"500\"", Type("show\n"));
			});
		}

		[Fact]
		public void SharingARaceResultLogsInThroughTheNativeSideAndPostsIt()
		{
			FromTheStart(() =>
			{
				Type("tap touchArea 3\nwait 30\ntap btn\nwait 60\n");
				EngineLoop.RunFrames(4500);
				Type("tap result_facebook\nwait 30\n");
				Assert.True(Facebook.Inst.LoggedIn);
				Assert.Equal("Local Rider", Facebook.Inst.UserName);
				Assert.Equal(FbEvent.FB_PUBLISH_SUCCESS, Facebook.Inst.State);
			});
		}
	}
}
