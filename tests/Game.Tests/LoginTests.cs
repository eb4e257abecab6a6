using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LoginTests
	{
		static int DeadPort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		[Fact]
		public void ChangeBtnLogsInWithTheGameLoginToTheServerPickedInTheList()
		{
			StartTests.NewStart();
			StringWriter screen = new StringWriter();
			try
			{
				Program.Setup(new string[0]);
				// The picker lists a dead server first, then the settings' one.
				string definition = Directory.GetFiles(Path.Combine(EngineLoop.DataPath, "webroot"), "ServerDefinition.xml", SearchOption.AllDirectories)[0];
				File.WriteAllText(definition, File.ReadAllText(definition).Replace("<Server>",
					"<Server><Type>0</Type><Id>2</Id><Name>Dead</Name><Ip>127.0.0.1</Ip><Port>" + DeadPort() + "</Port></Server><Server>"));

				// The ranking the menu asks for before the login waits for it.
				Program.Run(new StringReader("wait 60\ntap\nwait 60\ntap item(Clone) 2\ntap ChangeBtn\nwait 200\nshow\n"), screen);

				// Only the game login's reply asks a new player for a rider name and sends the attendance (100 Lucci).
				Assert.Contains("comp_ridername(Clone)/riderObj/text_ [UITextField]", screen.ToString());
				Assert.Contains("MENU/popup_stamp(Clone)/day1/item_text: \"100 Lucci\"", screen.ToString());
				Assert.Contains("MENU/comp_mylucci(Clone)/myLucci_title: \"1100\"", screen.ToString());
			}
			finally
			{
				RushServer.Inst.AllClose();
				RushServerInfo.serverInfo.ResetSession();
				Program.Server.Stop();
				StartTests.ClearSettings();
			}
		}
	}
}
