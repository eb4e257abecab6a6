// The server project is referenced with Aliases="server".
extern alias server;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LoginTests
	{
		/// <summary>Starts the game with its server stand-in and runs the test; the game closes after it.</summary>
		static void FromTheStart(Action test)
		{
			StartTests.NewStart();
			try
			{
				Program.Setup(new string[0]);
				test();
			}
			finally
			{
				StartTests.CloseGame();
			}
		}

		[Fact]
		public void ChangeBtnLogsInWithTheGameLoginToTheServerPickedInTheList()
		{
			FromTheStart(() =>
			{
				// The picker lists a server on a dead port first, then the settings' one.
				TcpListener dead = new TcpListener(IPAddress.Loopback, 0);
				dead.Start();
				dead.Stop();
				string definition = Directory.GetFiles(Path.Combine(EngineLoop.DataPath, "webroot"), "ServerDefinition.xml", SearchOption.AllDirectories)[0];
				File.WriteAllText(definition, File.ReadAllText(definition).Replace("<Server>",
					"<Server><Type>0</Type><Id>2</Id><Name>Dead</Name><Ip>127.0.0.1</Ip><Port>" + ((IPEndPoint)dead.LocalEndpoint).Port + "</Port></Server><Server>"));

				// The ranking the menu asks for before the login waits for it.
				string screen = SingleRaceTests.Type("wait 60\ntap\nwait 60\ntap item(Clone) 2\ntap ChangeBtn\nwait 200\nshow\n");

				// Only the game login's reply asks a new player for a rider name and sends the attendance (100 Lucci).
				Assert.Contains("comp_ridername(Clone)/riderObj/text_ [UITextField]", screen);
				Assert.Contains("MENU/popup_stamp(Clone)/day1/item_text: \"100 Lucci\"", screen);
				Assert.Contains("MENU/comp_mylucci(Clone)/myLucci_title: \"1100\"", screen);
			});
		}

		[Fact]
		public void RequestsToAServerThatHasStoppedEndInTheNetworkErrorMessageWhoseOKLogsInAgain()
		{
			FromTheStart(() =>
			{
				SingleRaceTests.Type(SingleRaceTests.Login);
				Assert.True(iOSUtil.bIsLogin);

				Program.Server.Stop();
				// The month ranking, then the room list: the link to the stopped server fails on the way.
				string screen = SingleRaceTests.Type("tap type2\nwait 10\ntap touchArea 4\nwait 60\nshow\n");
				const string box = "MENU/msgBox(Clone)/msgBox_text: \"Error network\"";
				Assert.Contains(box, screen);

				// OK logs in again to the chosen server: while it is still gone the box comes back, once it is back the room list opens.
				Assert.Contains(box, SingleRaceTests.Type("tap msgBox_Btn3\nwait 200\nshow\n"));
				Program.Server = server::GameServerHost.Start(Program.Server.Port);
				screen = SingleRaceTests.Type("tap msgBox_Btn3\nwait 200\ntap touchArea 4\nwait 60\nshow\n");
				Assert.DoesNotContain(box, screen);
				Assert.Contains("list_multi_menu_roomlist(Clone)/id_text: \"AI - ", screen);
			});
		}

		[Fact]
		public void TheAccountButtonSignsInAgainAndThePickersChangeBtnLogsIn()
		{
			FromTheStart(() =>
			{
				SingleRaceTests.Type(SingleRaceTests.Login);

				// The account button closes the links; its sign-in opens the picker again, whose button logs in.
				Assert.Contains("ui_server(Clone)/ChangeBtn", SingleRaceTests.Type("tap comp_cyletixBtn\nwait 60\nshow\n"));
				string screen = SingleRaceTests.Type("tap ChangeBtn\nwait 200\ntap touchArea 4\nwait 60\nshow\n");
				Assert.DoesNotContain("msgBox_text: \"Error network\"", screen);
				Assert.Contains("list_multi_menu_roomlist(Clone)/id_text: \"AI - ", screen);
			});
		}
	}
}
