using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MultiplayerTests
	{
		[Fact]
		public void TwoPlayersMeetInARoomRaceThreeLapsAndBothSeeBothResultsInMinutes()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				// Alice (a racer of packets) makes a room; the game joins it from the room list and gets ready.
				using (PacketRacer alice = new PacketRacer(Program.Server.Port, "alice", "Alice"))
				{
					string me = KartOptions.Instance.DefaultUserSN;
					string room = SingleRaceTests.Type(SingleRaceTests.NameRider("Bob") + "tap touchArea 4\nwait 60\ntap list_multi_menu_roomlist(Clone)/touchArea 1\nwait 10\ntap enter_btn\nwait 60\ntap play_btn\nwait 30\nshow\n");
					Assert.Contains("user1/name: \"Alice\"", room);
					Assert.Contains("user2/name: \"Bob\"", room);

					// Alice starts the race; her client reports her 500 m on, and her race end: 1:50.00.
					Assert.NotNull(alice.Next(RushNetworkStateMID.MULTI_CHANGE_READY));
					alice.Send(RushNetworkStateMID.GAMESTART, w => { });
					SingleRaceTests.Type("wait 300\n");
					alice.Send(RushPacketFactory.PLAYER, w => { PacketRacer.Str(w, "alice"); w.Write(500f); w.Write(0f); });
					alice.Report("alice", 1, 11000, me, 2, 0);
					string race = SingleRaceTests.Type("wait 300\nshow\n");
					Assert.Contains("ingame_labInfo_text: \"1/3\"", race);
					Assert.Contains("ranking1_text: \"Alice\"", race);
					Assert.NotNull(alice.Next(RushPacketFactory.PLAYER));

					// The race ends once the server has both reports: each sees both, ranked by their own times.
					EngineLoop.RunFrames(3450);
					string result = SingleRaceTests.Type("wait 230\nshow\n");
					Assert.Contains("popup_result(Clone)/result1/name: \"Alice\"", result);
					Assert.Contains("popup_result(Clone)/result1/time: \"1:50:00\"", result);
					Assert.Contains("popup_result(Clone)/result2/time: \"2:01:", result);
					Dictionary<string, int[]> seen = alice.Results();
					Assert.Equal(1, seen["alice"][0]);
					Assert.Equal(2, seen[me][0]);

					// The result closes itself into the waiting room.
					string back = SingleRaceTests.Type("wait 200\nshow\n");
					Assert.Equal("track_mainmenu", Application.loadedLevelName);
					Assert.Contains("comp_explain_multi_waitingroom_s(Clone)/user1/name: \"Alice\"", back);
				}
			});
		}

		[Fact]
		public void TwoRidersWhoCancelledTheirNameMeetInAWaitingRoom()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				// Alice makes a room with no rider name; the game cancels its name prompt and joins it.
				using (PacketRacer alice = new PacketRacer(Program.Server.Port, "alice", ""))
				{
					string log = SingleRaceTests.Logged("tap btn_cancel\ntap touchArea 4\nwait 60\ntap list_multi_menu_roomlist(Clone)/touchArea 1\nwait 10\ntap enter_btn\nwait 60\n");
					Assert.NotNull(GameObject.Find("comp_explain_multi_waitingroom_s(Clone)"));
					Assert.DoesNotContain("Exception", log);
				}
			});
		}

		[Fact]
		public void ARacerWhoLeavesTheRaceStopsAndTheOtherWinsIt()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				PacketRacer bob = new PacketRacer(Program.Server.Port, "bob", "Bob");
				SingleRaceTests.Type(SingleRaceTests.NameRider("Alice") + "tap touchArea 4\nwait 60\ntap list_multi_menu_roomlist(Clone)/touchArea 1\nwait 10\ntap enter_btn\nwait 60\ntap play_btn\nwait 30\n");
				Assert.NotNull(bob.Next(RushNetworkStateMID.MULTI_CHANGE_READY));
				bob.Send(RushNetworkStateMID.GAMESTART, w => { });
				SingleRaceTests.Type("wait 300\n");

				// Bob's client reports him 500 m on at full speed, then he leaves the race.
				bob.Send(RushPacketFactory.PLAYER, w => { PacketRacer.Str(w, "bob"); w.Write(500f); w.Write(35f); });
				SingleRaceTests.Type("wait 30\n");
				bob.Dispose();
				SingleRaceTests.Type("wait 30\n");
				GoKart kart = KartManager.Instance.goKart_[1 - KartManager.PLAYER_KART_IDX];
				Assert.Equal(0f, kart.m_KartWLVel);

				EngineLoop.RunFrames(3700);
				string result = SingleRaceTests.Type("wait 230\nshow\n");
				Assert.Contains("popup_result(Clone)/result1/name: \"Alice\"", result);

				// Left as the room's host, she goes on to an AI room: it counts down for her as its guest and races.
				SingleRaceTests.Type("wait 200\ntap menuBack_Btn\nwait 60\ntap list_multi_menu_roomlist(Clone)/touchArea 1\nwait 10\ntap enter_btn\nwait 300\n");
				Assert.Equal(GameType.MULTI_SINGLE, KartManager.Instance.parameter_.gameType_);
				Assert.Equal("track_game", Application.loadedLevelName);
			});
		}
	}
}
