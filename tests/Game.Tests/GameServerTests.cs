// The server project is referenced with Aliases="server": it holds its own RushNetworkStateMID.
extern alias server;
using System;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameServerTests
    {
        /// <summary>
        /// Sends a RUSHCLIENT_MESSAGE whose rparam_ is the code to STAGE_CLIENT_SEND, where the
        /// test registers RushNetworkController, so each call starts that client request.
        /// </summary>
        static void Request(RUSH_CODE code)
        {
            MonoBehaviourMessage2Param<int, int> data = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
            data.Initialize(0, (int)code);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_CLIENT_SEND, data);
        }

        /// <summary>
        /// Steps the engine and sleeps 10 ms up to 500 times, about five seconds plus step time,
        /// and stops early once done holds; the final assert turns a timeout into a failure instead
        /// of a hang.
        /// </summary>
        static void RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                EngineLoop.Step();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        [Fact]
        public void ClientLogsInAndReadsBackTheRiderNameItSaved()
        {
            EngineLoop.Reset();
            MonoBehaviourMessageFactory.Instance.Initialize();
            // Started with 0; the port it listens on is read back from host.Port for the login
            // server entry below.
            server::GameServerHost host = server::GameServerHost.Start(0);
            try
            {
                RushServer.bufferSize = 0;
                RushNetworkManager.Inst.RestPacketQueue();
                RushNetworkController.instance_ = null;
                MonoBehaviourExCenter.Instance.RegistMonoBehaviour(MonoBehaviourID.STAGE_CLIENT_SEND, RushNetworkController.Instance);
                EngineLoop.Step();
                RushServerInfo.serverInfo.m_ip[(int)RushServerType.TYPE_LOGIN] = "127.0.0.1";
                RushServerInfo.serverInfo.m_port[(int)RushServerType.TYPE_LOGIN] = host.Port;
                KartOptions.Instance.DefaultUserSN = "rider-1";
                KartOptions.Instance.DefaultUserName = "First";

                // The game login goes through the login server, whose reply names the game server.
                Request(RUSH_CODE.LOGIN_IN_GAME);
                // The login is finished once the game server's session key is 1.
                RunUntil(() => RushServerInfo.serverInfo.m_sessionKey[(int)RushServerType.TYPE_GAME] == 1);
                Assert.Equal("First", KartOptions.Instance.DefaultUserName);

                KartOptions.Instance.SendUserName = "Second";
                Request(RUSH_CODE.RIDER_NAME_SAVE);
                // Lucci is set to -1 as a marker: the wait below ends only when the relogin answer
                // writes it, so the name checked afterwards comes from that answer.
                KartOptions.Instance.Lucci = -1;
                Request(RUSH_CODE.RELOGIN_GAME);
                RunUntil(() => KartOptions.Instance.Lucci != -1);

                Assert.Equal("Second", KartOptions.Instance.DefaultUserName);
            }
            finally
            {
                // Both links and the packet queue are cleared before the host stops, even when an
                // assert fails, so no connection or queued packet is left behind.
                RushServer.Inst.LoginClose();
                RushServer.Inst.GameClose();
                RushNetworkManager.Inst.RestPacketQueue();
                host.Stop();
            }
        }
    }
}
