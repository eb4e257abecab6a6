using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Another player on the game server stand-in, on a link of its own: the login request signs it in.</summary>
	sealed class Player : IDisposable
	{
		readonly TcpClient client_;
		readonly NetworkStream stream_;
		readonly List<byte[]> received_ = new List<byte[]>();

		public Player(int port, string name)
		{
			client_ = new TcpClient("127.0.0.1", port);
			stream_ = client_.GetStream();
			stream_.ReadTimeout = 5000;
			Send(RushNetworkStateMID.LOGIN, w => { w.Write(0); PacketRacer.Str(w, name); PacketRacer.Str(w, name); });
			Assert.Equal(0, BitConverter.ToInt32(Await(RushNetworkStateMID.LOGIN), 8));
			Send(RushNetworkStateMID.RIDERNAME, w => { w.Write(0); PacketRacer.Str(w, name); });
			Await(RushNetworkStateMID.RIDERNAME);
		}

		public void Send(RushPacket packet) { stream_.Write(packet.ToBytes()); }

		public void Send(int code, Action<BinaryWriter> body) { stream_.Write(NetworkTests.Reply(code, body)); }

		/// <summary>The next packet of that code, keeping the others that come first.</summary>
		public byte[] Await(int code)
		{
			while (true)
			{
				byte[] found = received_.FirstOrDefault(p => BitConverter.ToInt32(p, 4) == code);
				if (found != null) { received_.Remove(found); return found; }
				byte[] header = new byte[8];
				stream_.ReadExactly(header);
				byte[] packet = new byte[BitConverter.ToInt32(header, 0)];
				header.CopyTo(packet, 0);
				stream_.ReadExactly(packet, 8, packet.Length - 8);
				received_.Add(packet);
			}
		}

		public T Ask<T>(T request) where T : RushPacket
		{
			Send(request);
			request.ReadFrom(new BinaryReader(new MemoryStream(Await(RushPacketFactory.Inst.GetCode(request)))));
			return request;
		}

		public int IdOf(string name) { return Ask(new FindFriendPacket(name)).FindFriendInfo.Single(f => f.UserName == name).UserId; }

		/// <summary>Sends a challenge to the players; the group id comes in the challenge message each target receives.</summary>
		public ChallengeResultPacket Challenge(params int[] ids)
		{
			ChallengeResultPacket challenge = new ChallengeResultPacket { mode = 0, trackId = 0 };
			challenge.ids.AddRange(ids);
			return Ask(challenge);
		}

		/// <summary>The Par (the challenge's group) of the next challenge message (type 1) pushed to this player.</summary>
		public int ChallengeGroup()
		{
			while (true)
			{
				byte[] p = Await(RushPacketFactory.RECEIVE_MESSAGE);
				BinaryReader r = new BinaryReader(new MemoryStream(p, 8, p.Length - 8));
				for (short n = r.ReadInt16(); n > 0; n--)
				{
					r.ReadInt64(); r.ReadInt32(); PacketRacer.Str(r);
					int type = r.ReadInt32();
					PacketRacer.Str(r);
					string par = PacketRacer.Str(r);
					PacketRacer.Str(r);
					if (type == 1) return int.Parse(par);
				}
			}
		}

		public int TakeUp(int creator, int group, int type, int place)
		{
			Send(RushNetworkStateMID.ACCEPTCHALLENGERESULT, w => { w.Write(creator); PacketRacer.Str(w, group.ToString()); w.Write(type); w.Write(place); });
			return BitConverter.ToInt32(Await(RushNetworkStateMID.ACCEPTCHALLENGERESULT), 8);
		}

		public void Dispose() { client_.Close(); }
	}

	public class ChallengeChatTests
	{
		static string Type(string lines) { return SingleRaceTests.Type(lines); }

		/// <summary>From the start as a new process: no race set up (the waiting room's stage would turn a message's OK
		/// into a return to the menu), no challenge picked, sent or taken up yet.</summary>
		static void FromTheStart(Action run)
		{
			KartManager.Instance.parameter_ = new GameParameter();
			RushPacketFactory.Inst.getChallengeResultPacket = new ChallengeResultPacket();
			RushPacketFactory.Inst.getAcceptChallengePacket = new AcceptChallengePacket();
			RushPacketFactory.Inst.getAcceptChallengeResultPacket = new AcceptChallengeResultPacket();
			SingleRaceTests.FromTheStart(() => { Type(SingleRaceTests.NameRider("Dan")); run(); });
		}

		static string Text(string key) { return SysTextManager.Inst.GetText(key); }

		[Fact]
		public void ASentChallengeShowsItsRewardAndItsDetailShowsTheTakerAndTheTimeLeft()
		{
			FromTheStart(() =>
			{
				using Player bob = new Player(Program.Server.Port, "bob"), carol = new Player(Program.Server.Port, "carol");
				// The challenge menu lists both as rivals, selected; its button races them.
				Type("tap touchArea 12\nwait 60\ntap click_btn\nwait 90\n");
				EngineLoop.RunFrames(4500);
				Assert.Contains("popup_result(Clone)/reward_lucciText: \"20\"", Type("show\n"));

				// Back on the challenge menu, its rivals are listed again.
				string menu = Type("tap popup_challenge_result_backBtn\nwait 200\nshow\n");
				foreach (string rival in new[] { "bob", "carol" })
					Assert.Contains("list_challenge_menu_front(Clone)/nickname: \"" + rival + "\"", menu);

				// bob takes it up (0, as the game's other answers) and comes second: the detail shows him with his place.
				int group = bob.ChallengeGroup();
				Assert.Equal(0, bob.TakeUp(bob.IdOf(KartOptions.Instance.DefaultUserName), group, AcceptChallengeResultPacket.FRIEND, 2));
				string detail = Type("tap click_btn_list\nwait 60\ntap arrow\nwait 60\nshow\n");
				Assert.Contains("challengelist_detail(Clone)/title1/score: \"bob\"", detail);
				Assert.Contains("challengelist_detail(Clone)/title1/aword: \"2\"", detail);
				Assert.Matches("challengelist_detail\\(Clone\\)/timedetail: \"71" + Text("HOURS") + "5\\d" + Text("MINUTES") + "\"", detail);
			});
		}

		/// <summary>Another player, alice, challenges the player and carol (the server closes their links at its stop).</summary>
		static Player AliceChallengesThePlayerAndCarol()
		{
			Player alice = new Player(Program.Server.Port, "alice");
			new Player(Program.Server.Port, "carol");
			alice.Challenge(alice.IdOf(KartOptions.Instance.DefaultUserName), alice.IdOf("carol"));
			return alice;
		}

		/// <summary>The accept screen: a row for each of the challenge's rivals, alice and carol, and no other.</summary>
		static void AssertRivalRows(string screen)
		{
			foreach (string rival in new[] { "alice", "carol" })
				Assert.Contains("list_challenge_menu_front(Clone)/nickname: \"" + rival + "\"", screen);
			Assert.Equal(2, MENUScript.list.Count);
		}

		[Fact]
		public void AnAcceptedChallengeListsItsRivalsAndOnceRacedCannotBeTakenAgainWhileALaterOneRaces()
		{
			FromTheStart(() =>
			{
				Player alice = AliceChallengesThePlayerAndCarol();

				string list = Type("tap touchArea 12\nwait 60\ntap click_btn_list\nwait 60\nshow\n");
				string accept = Type("tap acceptChallenge\nwait 60\nshow\n");
				AssertRivalRows(accept);
				// The list's row names the track the accept screen names.
				string track = accept.Split('\n').Single(l => l.Contains("comp_menuChallenge(Clone)/trackname: ")).Split(": ")[1];
				Assert.Contains("list_challenge_list(Clone)/mapdetail: " + track, list);

				// The race's end reports the take: the menu leaves accept mode and the server refuses the challenge.
				Type("tap click_btn\nwait 90\n");
				EngineLoop.RunFrames(4500);
				string sending = "comp_menuChallenge(Clone)/btn_text: \"" + MenuTextManager.Inst.GetText("MENU_CHALLENGE") + "\"";
				Assert.Contains(sending, Type("tap popup_challenge_result_backBtn\nwait 200\nshow\n"));
				string again = Type("tap click_btn_list\nwait 60\ntap acceptChallenge\nwait 60\nshow\n");
				Assert.Contains("msgBox(Clone)/msgBox_text: \"" + Text("ACCEPT_ERROR") + "\"", again);

				// A second challenge (the list's first row) accepted in the session races.
				alice.Challenge(alice.IdOf(KartOptions.Instance.DefaultUserName), alice.IdOf("carol"));
				string second = Type("tap msgBox_Btn3\ntap challengelist(Clone)/close\ntap click_btn_list\nwait 60\ntap acceptChallenge\nwait 60\nshow\n");
				Assert.Contains("comp_menuChallenge(Clone)/btn_text: \"" + MenuTextManager.Inst.GetText("MENU_ACCEPT_CHALLENGE") + "\"", second);
				Assert.Contains("scene track_game", Type("tap click_btn\nwait 90\nshow\n"));
				EngineLoop.RunFrames(4500);
				Assert.Contains(sending, Type("tap popup_challenge_result_backBtn\nwait 200\nshow\n"));
			});
		}

		/// <summary>Adds the player of that name from the challenge menu's recommended rows, then goes back to the main menu.</summary>
		static void AddFromTheChallengeMenu(string name, int row)
		{
			Type("tap touchArea 12\nwait 60\ntap list_challenge_menu_front(Clone)/addBtn " + row + "\nwait 30\ntap msgBox_Btn3\n");
			Assert.Contains(KartOptions.Instance.FriendsInfo, f => f.UserName == name);
			MENUScript.GoBackToMainMenu();
		}

		[Fact]
		public void ChatLinesShowInTheOpenChatsAndAClosedChatsLinesAreCountedOnItsRowTillRead()
		{
			FromTheStart(() =>
			{
				using Player alice = new Player(Program.Server.Port, "alice");
				AddFromTheChallengeMenu("alice", 1);
				Type("wait 5\ntap list_friend_List(Clone)/touch\nwait 10\ntype textField hello alice\ntap sendMessage\nwait 20\ntype textField how are you\ntap sendMessage\nwait 20\n");
				int me = alice.IdOf(KartOptions.Instance.DefaultUserName);
				alice.Send(new ChatMessagePacket(me, "hi there"));
				alice.Send(new ChatMessagePacket(me, "fine thanks"));

				string chat = Type("wait 20\nshow\n");
				foreach (string line in new[] { "hello alice", "how are you", "hi there", "fine thanks" })
					Assert.Contains("list_message(Clone)/msg: \"" + line + "\"", chat);

				Type("tap comp_friend_chat(Clone)/closeBtn\n");
				alice.Send(new ChatMessagePacket(me, "bye"));
				Assert.Contains("list_friend_List(Clone)/mesCountbg/mesCount: \"1\"", Type("wait 20\nshow\n"));
				Assert.DoesNotContain("mesCount", Type("tap list_friend_List(Clone)/touch\nwait 10\ntap comp_friend_chat(Clone)/closeBtn\nwait 5\nshow\n"));
			});
		}

		[Fact]
		public void AFriendIsFoundByNameAndAddedAndAnUnknownNameGetsTheNoneFoundMessageAndTheLimitsRaiseItsPrice()
		{
			FromTheStart(() =>
			{
				using Player alice = new Player(Program.Server.Port, "alice"), carol = new Player(Program.Server.Port, "carol");
				AddFromTheChallengeMenu("alice", 2);
				string none = Type("wait 5\ntap list_friend_List(Clone)/addFriend\nwait 20\ntap downBtn\ntype textField nobody\nwait 2\ntap btn_findFriend\nwait 20\nshow\n");
				Assert.Contains("msgBox(Clone)/msgBox_text: \"" + Text("FIND_FRIEND_NO") + "\"", none);

				Type("tap msgBox_Btn3\ntype textField carol\nwait 2\ntap btn_findFriend\nwait 20\ntap list_find_friend_menu_front(Clone)/closeBtn\nwait 20\n");
				Assert.Contains(KartOptions.Instance.FriendsInfo, f => f.UserName == "carol");
				Assert.Equal(2, KartOptions.Instance.FriendsInfo.Count);
				string rows = Type("tap msgBox_Btn3\nshow\n");
				foreach (string num in new[] { "1", "2" })
					Assert.Contains("list_friend_List(Clone)/num: \"" + num + "\"", rows);

				// The friend limit's raise is offered at its price in Silver; with none the server refuses it.
				Assert.Contains("msgBox_text: \"" + string.Format(Text("ADD_FRIEND_LIMIT"), 10) + "\"", Type("tap addFriendLimit\nwait 10\nshow\n"));
				Assert.Contains("msgBox(Clone)/msgBox_text: \"" + Text("ADD_LIMIT_NOMONEY") + "\"", Type("tap msgBox_Btn1\nwait 20\nshow\n"));
			});
		}

		[Fact]
		public void AStrangersChallengeMessageIsReadAndOpensTheAcceptScreenWithItsRivals()
		{
			FromTheStart(() =>
			{
				AliceChallengesThePlayerAndCarol();

				string chat = Type("wait 20\ntap strangerBtn\nwait 10\nshow\n");
				Assert.Contains("comp_stranger_chat(Clone)/friendname: \"alice\"", chat);
				Assert.Contains("list_message_get(Clone)/msg: \"" + Text("ATTACK_TEXT") + "\"", chat);

				string accept = Type("tap attackbtn\nwait 60\nshow\n");
				AssertRivalRows(accept);
			});
		}

		[Fact]
		public void TheWaitingRoomShowsThePlayersIdBalloon()
		{
			FromTheStart(() =>
			{
				string room = Type("tap touchArea 4\nwait 60\ntap list_multi_menu_roomlist(Clone)/touchArea 1\nwait 10\ntap enter_btn\nwait 10\nshow\n");
				Assert.Contains("comp_idBalloon(Clone)/user_text: \"" + KartOptions.Instance.DefaultUserName + "\"", room);
			});
		}
	}
}
