/*
 * Tests the player's kart controls, items, the item-use network message and the control settings
 * by driving the game's engine loop. Some tests boot the whole game with
 * SingleRaceTests.FromTheStart and steer it with typed command lines through Type; others build a
 * bare race with RaceTests.Race and advance it with EngineLoop.RunFrames. Shared singletons that a
 * test changes (InputController flags, the parameter's gameMode_, KartOptions.Controller) are put
 * back in finally blocks so that later tests start from the earlier values.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RaceControlTests
	{
		/// <summary>
		/// Feeds the lines to Program.Run and returns everything the game printed, such as the
		/// object list written by a show line.
		/// </summary>
		static string Type(string lines) { return SingleRaceTests.Type(lines); }

		/// <summary>
		/// Looks the object up by its hierarchy path, so a missing object fails the test with an
		/// exception instead of tapping nothing.
		/// </summary>
		static void Tap(string path) { GameObject.Find(path).GetComponent<AutoSpriteControlBase>().Tap(); }

		/// <summary>A race of the player (and the given computer karts) on the track's objects, with the race camera items face.</summary>
		static GoCourse ItemRace(GameType type, params int[] karts)
		{
			GoCourse course = RaceTests.Race(type, 3, 1000f, karts);
			// Race does not touch gameMode_, so any caller of this helper has to save and restore
			// it.
			KartManager.Instance.parameter_.gameMode_ = GameMode.ITEM_MODE;
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/track"));
			// The camera has to be named "Main Camera" and carry a CameraManager for the race to
			// use it.
			GameObject cam = new GameObject("Main Camera");
			cam.AddComponent<Camera>();
			cam.AddComponent<CameraManager>();
			return course;
		}

		[Fact]
		public void HeldPanelButtonsAndTheTiltTurnAndBrakeThePlayersKart()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				// The speed race counts down 10 s after it loads; then the kart has run about 3 s.
				Type("tap touchArea 3\nwait 30\ntap btn\nwait 400\n");
				// The kart has run straight so far, so it is still on the centre line.
				GoPlayKart kart = KartManager.Instance.goPlayKart_;
				Assert.Equal(0f, kart.m_kart.transform.position.x);

				Type("hold turnLBtn 15\n");
				Assert.True(kart.m_kart.transform.position.x < -1f, "moved to the left of the track");
				// Once the button is released, the steer angle is back at zero.
				Assert.Equal(0f, kart.m_KartAngle);

				// Speed is sampled just before braking, and 30 braked frames must take off more
				// than 15.
				float speed = kart.m_KartWLVel;
				Type("hold breakBtn 30\n");
				Assert.True(kart.m_KartWLVel < speed - 15f);

				// With control A (from the pause menu's control settings) a held tilt to the left turns it the same way.
				Type("tap pauseBtn\ntap settingControlBtn\ntap controlABtn\ntap backBtn\ntap backBtn\nwait 30\n");
				// The baseline is taken after the menus close, so only the tilt can account for
				// the move.
				float x = kart.m_kart.transform.position.x;
				// The tilt goes back to 0 so that the angle assert sees a kart that is no longer
				// steering.
				Type("tilt -0.5\nwait 15\ntilt 0\n");
				Assert.True(kart.m_kart.transform.position.x < x - 1f, "moved further to the left");
				Assert.Equal(0f, kart.m_KartAngle);
			});
		}

		[Fact]
		public void DriftingTurnsSharperAndHoldsTheTopSpeedDown()
		{
			// Only the player is in this race, and no menus are loaded, so input is set on
			// InputController directly.
			RaceTests.Race(GameType.SINGLE, 3, 1000f, 0);
			try
			{
				// 90 frames let the kart reach MAX_SPEED before the steering starts.
				EngineLoop.RunFrames(90);
				GoPlayKart kart = KartManager.Instance.goPlayKart_;
				// A non-zero Right holds right from the current time, and 0f releases it again in
				// finally.
				InputController.Instance.Right = Time.time;
				EngineLoop.RunFrames(15);
				Assert.Equal(GoPlayKart.STEER_ANGLE, kart.m_KartAngle);
				Assert.Equal(GoPlayKart.MAX_SPEED, kart.m_KartWLVel);

				InputController.Instance.Drift = true;
				EngineLoop.RunFrames(30);
				Assert.Equal(GoPlayKart.DRIFT_ANGLE, kart.m_KartAngle);
				// The last argument compares to 3 decimal places, so float rounding in the drift
				// factor does not fail the test.
				Assert.Equal(GoPlayKart.MAX_SPEED * GoPlayKart.DRIFT_SPEED_FACTOR, kart.m_KartWLVel, 3);
			}
			finally
			{
				InputController.Instance.Right = 0f;
				InputController.Instance.Drift = false;
			}
		}

		[Fact]
		public void AnItemRaceGivesTheSlotARocketThatStopsTheKartAhead()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				// The item race's first box is 40 m along the lap: the player passes it behind the computer karts.
				Type("tap touchArea 2\nwait 30\ntap btn\nwait 400\n");
				Assert.Contains("comp_itemSlot(Clone)/itemName: \"ROCKET\"", Type("show\n"));
				GoCourse course = KartManager.Instance.goCourse_;
				// Picks the one of the six karts ranked just ahead of the player. First throws if
				// no kart is ranked there, for example when the player leads.
				GoKart ahead = KartManager.Instance.goKart_[Enumerable.Range(0, 6).First(i => course.GetRank(i) == course.GetMyRank() - 1)];
				float pace = ahead.m_KartWLVel;

				// The rocket flies for 2 s, then stops its target, which picks up speed again.
				Type("tap itemSlotBtn\nwait 62\n");
				Assert.Contains("comp_itemSlot(Clone)/itemName: \"\"", Type("show\n"));
				// In the 62 frames (about 2 s at 30 frames a second) the rocket flies, and the
				// target drops below half of its earlier speed.
				Assert.True(ahead.m_KartWLVel < pace / 2f);
			});
		}

		[Fact]
		public void TheLeaderGetsASirenThatSpeedsItUp()
		{
			GameMode mode = KartManager.Instance.parameter_.gameMode_;
			try
			{
				// The player is the only kart, so it leads the race.
				ItemRace(GameType.SINGLE, 0);
				GameObject slot = MENUScript.playPrefab("comp_itemSlot");
				EngineLoop.RunFrames(100);
				Assert.Equal("SIREN", slot.transform.Find("itemName").GetComponent<SpriteText>().Text);

				slot.transform.Find("itemSlotBtn").GetComponent<UIButton>().Tap();
				EngineLoop.RunFrames(30);
				Assert.True(KartManager.Instance.goPlayKart_.m_KartWLVel > GoPlayKart.MAX_SPEED);
			}
			finally
			{
				KartManager.Instance.parameter_.gameMode_ = mode;
			}
		}

		[Fact]
		public void AnItemUsedInAMultiplayerRaceIsSentToTheGameServer()
		{
			// The game server link the use goes out on: a listener on this machine.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			GameMode mode = KartManager.Instance.parameter_.gameMode_;
			try
			{
				RushServerInfo.serverInfo.m_ip[(int)RushServerType.TYPE_GAME] = "127.0.0.1";
				// Port 0 in the listener lets the OS pick a free port, which is read back here so
				// the client connects to it.
				RushServerInfo.serverInfo.m_port[(int)RushServerType.TYPE_GAME] = ((IPEndPoint)server.LocalEndpoint).Port;
				RushServer.Inst.Connect(RushServerType.TYPE_GAME);
				// Blocks until the game's connect reaches the listener.
				Socket peer = server.AcceptSocket();
				while (!RushServer.Inst.IsGameConn()) System.Threading.Thread.Sleep(10);

				ItemRace(GameType.MULTI, 0, 1);
				GarageManager.Instance.Initialize();
				// Registered under the same key, 1024, that RaceTests uses for the network
				// controller.
				MonoBehaviourExCenter.Instance.RegistMonoBehaviour(1024, new GameObject("RushNetwork").AddComponent<RushNetworkController>());
				EngineLoop.RunFrames(100);
				// The item button is held for a single frame.
				InputController.Instance.ItemSlot = true;
				EngineLoop.RunFrames(1);

				// With a 5 s timeout, a missing packet makes the read throw instead of hanging the
				// test.
				peer.ReceiveTimeout = 5000;
				BinaryReader r = new BinaryReader(new NetworkStream(peer));
				// Skips the length field, so the next field read is the message id, the same
				// layout that RaceTests parses.
				r.ReadInt32();
				Assert.Equal(RushNetworkStateMID.USEITEM, r.ReadInt32());
				peer.Close();
			}
			finally
			{
				RushServer.Inst.AllClose();
				server.Stop();
				KartManager.Instance.parameter_.gameMode_ = mode;
			}
		}

		[Fact]
		public void ThePauseMenusControlSettingsSwapThePanelAndKeepTheChoice()
		{
			// Saved so the stored choice can be restored and written back in finally.
			int controller = KartOptions.Instance.Controller;
			try
			{
				RaceTests.Race(GameType.SINGLE, 3, 1000f, 0);
				new GameObject("stage").AddComponent<GameStage>();
				MenuAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/MenuDefinition"));
				// Controller 1 goes with panel B, and the switch below stores 2 for panel C.
				KartOptions.Instance.Controller = 1;
				MENUScript.playPrefab("gamePanelControllerB");
				EngineLoop.RunFrames(30);

				Tap("gamePanelControllerB(Clone)/pauseBtn");
				// Each tap is followed by a frame so the next panel exists before it is looked up.
				EngineLoop.RunFrames(1);
				Tap("gamePanelPause1(Clone)/settingControlBtn");
				EngineLoop.RunFrames(1);
				Assert.Equal(MenuTextManager.Inst.GetText("MAIN_HELP_CONTROL_B"), GameObject.Find("gamePanelPause2(Clone)/key_title").GetComponent<SpriteText>().Text);
				Assert.Null(GameObject.Find("gamePanelPause2(Clone)/controlC"));

				Tap("gamePanelPause2(Clone)/controlCBtn");
				EngineLoop.RunFrames(1);
				Assert.NotNull(GameObject.Find("gamePanelControllerC(Clone)/driftLBtn"));
				Assert.Null(GameObject.Find("gamePanelControllerB(Clone)"));
				Assert.NotNull(GameObject.Find("gamePanelPause2(Clone)/controlC/text_driftL"));
				// The choice has already been written to the prefs, so it survives a restart.
				Assert.Equal(2, PlayerPrefs.GetInt("Controller"));
			}
			finally
			{
				KartOptions.Instance.Controller = controller;
				KartOptions.Instance.SaveRegistry();
			}
		}

		[Fact]
		public void AControlChosenInTheOptionsIsInForceAfterARestart()
		{
			// A fresh folder for each run. Both game starts use it, so the second one reads the
			// data left by the first.
			string data = Path.Combine(Path.GetTempPath(), "restart-" + Guid.NewGuid().ToString("N"));
			SingleRaceTests.FromTheStart(() =>
			{
				Type("tap settingBtn\nwait 30\ntap selectType4\ntap selectCtl3\nwait 5\n");
				// The language and control radio buttons are groups of their own: choosing a control keeps the language.
				Assert.True(GameObject.Find("comp_explain_option(Clone)/selectType4").GetComponent<UIRadioBtn>().Value);
				Assert.True(GameObject.Find("comp_explain_option(Clone)/selectCtl3").GetComponent<UIRadioBtn>().Value);
			}, data);

			SingleRaceTests.FromTheStart(() =>
			{
				Type("tap touchArea 3\nwait 30\ntap btn\nwait 60\n");
				// The control picked with selectCtl3 shows up in the next session as panel C's
				// drift button.
				Assert.Contains("gamePanelControllerC(Clone)/driftLBtn", Type("show\n"));
			}, data);
		}
	}
}
