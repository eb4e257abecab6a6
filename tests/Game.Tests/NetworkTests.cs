/*
 * Exercises the client's receive path: bytes given to RushServer.ProcessPacket, directly or read
 * from loopback sockets, are cut into framed packets, queued in RushNetworkManager and delivered
 * on ProcessPacketQueue to a stage that records them. Each test calls Start first, because the
 * buffer size, the packet queue, the stage and RushServer.Inst are shared singleton or static
 * state that earlier tests may have left dirty. Reply builds frames as a server would, and
 * PacketRacer reuses it for its own links. Tests that open sockets restore the receive mode and
 * close both links in finally, so later tests find them closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A network stage that keeps what the manager hands it.
    /// </summary>
    public class RecordingNetStage : RushNetStage
    {
        /// <summary>
        /// Packets in the order ProcessPacketQueue delivered them.
        /// </summary>
        public List<RushPacket> packets = new List<RushPacket>();
        /// <summary>
        /// Both overloads record the packet alike, so a test sees the delivery whether or not a
        /// sender id came with it.
        /// </summary>
        public bool ProcessPacket(RushPacket packet) { packets.Add(packet); return true; }
        public bool ProcessPacket(RushPacket packet, string senderID) { packets.Add(packet); return true; }
    }

    public class NetworkTests
    {
        // A packet as it goes over a link (a server reply, a racer's request): length (whole packet), code, body.
        internal static byte[] Reply(int code, Action<BinaryWriter> body)
        {
            MemoryStream s = new MemoryStream();
            BinaryWriter w = new BinaryWriter(s);
            // A zero placeholder for the length, patched once the body is written; a code plus a
            // one-int body makes 12 bytes, so the first four bytes become 12.
            w.Write(0);
            w.Write(code);
            body(w);
            w.Flush();
            byte[] bytes = s.ToArray();
            BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 0);
            return bytes;
        }

        static RecordingNetStage Start()
        {
            // The buffered byte count is cleared and the queue emptied so half-framed bytes or
            // undelivered packets from an earlier test do not reach this one; the manager is then
            // wired to the real server and a fresh recording stage.
            EngineLoop.Reset();
            RushServer.bufferSize = 0;
            RushNetworkManager.Inst.RestPacketQueue();
            RushNetworkManager.Inst.RushServer = RushServer.Inst;
            RecordingNetStage stage = new RecordingNetStage();
            RushNetworkManager.Inst.Stage = stage;
            return stage;
        }

        static void Feed(byte[] bytes, int from, int count)
        {
            // Hands the server a new array of exactly count bytes, as one receive on the game link
            // would.
            byte[] part = new byte[count];
            Array.Copy(bytes, from, part, 0, count);
            RushServer.ProcessPacket(part, "game", count);
        }

        [Fact]
        public void RequestIsWrittenAndItsReplyReadBackIntoIt()
        {
            RecordingNetStage stage = Start();
            VerifyChallengePacket verify = RushPacketFactory.Inst.getVerifyChallengePacket;
            verify.gameType = 4;
            verify.type = 1;

            BinaryReader r = new BinaryReader(new MemoryStream(verify.ToBytes()));
            // The frame is read back in write order: the length equals the whole frame, then the
            // code, gameType as one byte and type as an int.
            Assert.Equal(r.BaseStream.Length, r.ReadInt32());
            Assert.Equal(RushNetworkStateMID.VERIFYCHALLENGE, r.ReadInt32());
            Assert.Equal(4, r.ReadByte());
            Assert.Equal(1, r.ReadInt32());

            // VERIFYCHALLENGE shares its code with SENDCHATMESSAGE: the reply goes to the packet sent.
            RushPacketFactory.Inst.SetSent(verify);
            // The reply's one int lands in haspower of the sent object itself, and the stage
            // receives that same instance rather than a new packet.
            byte[] reply = Reply(RushNetworkStateMID.VERIFYCHALLENGE, w => w.Write(1062));
            RushServer.ProcessPacket(reply, "game", reply.Length);
            RushNetworkManager.Inst.ProcessPacketQueue();

            Assert.Same(verify, Assert.Single(stage.packets));
            Assert.Equal(1062, verify.haspower);
        }

        [Fact]
        public void HeartbeatReplyReachesControllerAndSetsTimeTick()
        {
            Start();
            // Clearing the singleton makes Instance build a fresh controller; the first Step lets
            // it start before the heartbeat arrives.
            RushNetworkController.instance_ = null;
            Assert.NotNull(RushNetworkController.Instance);
            EngineLoop.Step();

            byte[] reply = Reply(RushPacketFactory.HEARTBEAT, w => w.Write(636000000000000000L));
            RushServer.ProcessPacket(reply, "game", reply.Length);
            // The next Step processes the queue, and the long must reach KartOptions unchanged.
            EngineLoop.Step();

            Assert.Equal(636000000000000000L, KartOptions.Instance.TimeTick);
            // Empties the queue so nothing from this test reaches the next test's stage.
            RushNetworkManager.Inst.RestPacketQueue();
        }

        [Fact]
        public void SplitAndJoinedStreamGivesEachPacketOnce()
        {
            RecordingNetStage stage = Start();
            UserDisconnectPacket a = new UserDisconnectPacket();
            a.UserID = "first";
            UserDisconnectPacket b = new UserDisconnectPacket();
            b.UserID = "second";
            byte[] pa = a.ToBytes(), pb = b.ToBytes();
            byte[] stream = new byte[pa.Length + pb.Length];
            pa.CopyTo(stream, 0);
            pb.CopyTo(stream, pa.Length);

            // Trace: the first feed gives 3 bytes, too few for even the length field; the second
            // gives the rest of a plus 2 bytes of b, so only a is complete; the third starts at
            // pa.Length + 5, right after those, and completes b.
            Feed(stream, 0, 3);
            Feed(stream, 3, pa.Length + 2);
            RushNetworkManager.Inst.ProcessPacketQueue();
            Assert.Single(stage.packets);
            Feed(stream, pa.Length + 5, stream.Length - pa.Length - 5);
            RushNetworkManager.Inst.ProcessPacketQueue();

            Assert.Equal(new[] { "first", "second" }, stage.packets.ConvertAll(p => ((UserDisconnectPacket)p).UserID));
            // Both frames consumed means nothing stays buffered.
            Assert.Equal(0, RushServer.bufferSize);
        }

        [Fact]
        public void APartialPacketOnOneLinkWaitsForThatLinksNextBytes()
        {
            RecordingNetStage stage = Start();
            // Port 0 lets the system pick free ports, read back from LocalEndpoint for the server
            // info.
            TcpListener game = new TcpListener(IPAddress.Loopback, 0), relay = new TcpListener(IPAddress.Loopback, 0);
            game.Start();
            relay.Start();
            try
            {
                RushServerInfo.serverInfo.m_ip[(int)RushServerType.TYPE_GAME] = "127.0.0.1";
                RushServerInfo.serverInfo.m_port[(int)RushServerType.TYPE_GAME] = ((IPEndPoint)game.LocalEndpoint).Port;
                RushServerInfo.serverInfo.m_ip[(int)RushServerType.TYPE_RELAY] = "127.0.0.1";
                RushServerInfo.serverInfo.m_port[(int)RushServerType.TYPE_RELAY] = ((IPEndPoint)relay.LocalEndpoint).Port;
                RushServer.Inst.Connect(RushServerType.TYPE_GAME);
                Socket gameSide = game.AcceptSocket();
                RushServer.Inst.Connect(RushServerType.TYPE_RELAY);
                Socket relaySide = relay.AcceptSocket();
                // The links come up asynchronously; waits up to 100 polls of 10 ms for both before
                // sending.
                for (int i = 0; i < 100 && !(RushServer.Inst.IsGameConn() && RushServer.Inst.IsRelayConn()); i++) Thread.Sleep(10);
                RushServer.Inst.ReceiveDataMode = 1000000;
                UserDisconnectPacket a = new UserDisconnectPacket();
                a.UserID = "game";
                UserDisconnectPacket b = new UserDisconnectPacket();
                b.UserID = "relay";
                byte[] pa = a.ToBytes(), pb = b.ToBytes();

                // The game link gets 3 bytes of a, the relay link all of b, then the game link the
                // rest of a; the expected order relay then game shows the partial bytes were held
                // for the game link alone and not joined to the relay's stream.
                gameSide.Send(pa, 0, 3, SocketFlags.None);
                RushServer.Inst.ReceiveGamePacket();
                relaySide.Send(pb);
                RushServer.Inst.ReceiveRelayPacket();
                gameSide.Send(pa, 3, pa.Length - 3, SocketFlags.None);
                RushServer.Inst.ReceiveGamePacket();
                RushNetworkManager.Inst.ProcessPacketQueue();

                Assert.Equal(new[] { "relay", "game" }, stage.packets.ConvertAll(p => ((UserDisconnectPacket)p).UserID));
            }
            finally
            {
                // RushServer.Inst is shared, so the receive mode is restored and both links closed
                // even when an assertion fails.
                RushServer.Inst.ReceiveDataMode = 1;
                RushServer.Inst.GameClose();
                RushServer.Inst.RelayClose(false);
                game.Stop();
                relay.Stop();
            }
        }

        [Fact]
        public void CorruptLengthDropsTheBufferedBytes()
        {
            RecordingNetStage stage = Start();
            UserDisconnectPacket p = new UserDisconnectPacket();
            p.UserID = "u";
            byte[] good = p.ToBytes();
            byte[] bad = new byte[4 + good.Length];
            // A length of 2 in front of a valid packet is smaller than the header it must count,
            // so the frame cannot be parsed.
            BitConverter.GetBytes(2).CopyTo(bad, 0);
            good.CopyTo(bad, 4);

            RushServer.ProcessPacket(bad, "game", bad.Length);
            RushNetworkManager.Inst.ProcessPacketQueue();
            // All 4 + good.Length bytes are dropped, not searched for the valid packet inside
            // them.
            Assert.Empty(stage.packets);
            Assert.Equal(0, RushServer.bufferSize);

            // A later good packet still arrives, so the drop left no stale bytes ahead of it.
            RushServer.ProcessPacket(good, "game", good.Length);
            RushNetworkManager.Inst.ProcessPacketQueue();
            Assert.Single(stage.packets);
        }

        [Fact]
        public void PacketForClosedLinkWaitsUntilSessionOpensIt()
        {
            Start();
            TcpListener relay = new TcpListener(IPAddress.Loopback, 0);
            relay.Start();
            try
            {
                RushServerInfo.serverInfo.m_ip[(int)RushServerType.TYPE_RELAY] = "127.0.0.1";
                RushServerInfo.serverInfo.m_port[(int)RushServerType.TYPE_RELAY] = ((IPEndPoint)relay.LocalEndpoint).Port;
                // Sending on a relay link that is not open leaves it closed; the packet waits.
                RushNetworkManager.Inst.SendPacket(RushServerType.TYPE_RELAY, new RecommendFriendPacket(), RushSendDataMode.RELIABLE, RushSendDataType.UNINGAME);
                Assert.False(RushServer.Inst.IsRelayConn());

                // ProcessSession opens the link and is called again, up to 100 polls of 10 ms,
                // until the waiting frame is on the wire.
                RushNetworkManager.Inst.ProcessSession();
                Socket server = relay.AcceptSocket();
                for (int i = 0; i < 100 && server.Available < RushPacket.HEADER_SIZE; i++)
                {
                    RushNetworkManager.Inst.ProcessSession();
                    Thread.Sleep(10);
                }
                byte[] got = new byte[RushPacket.HEADER_SIZE];
                Assert.Equal(RushPacket.HEADER_SIZE, server.Receive(got));
                // A packet with no body: its length field equals HEADER_SIZE and the code follows.
                Assert.Equal(RushPacket.HEADER_SIZE, BitConverter.ToInt32(got, 0));
                Assert.Equal(RushNetworkStateMID.RECOMMENDFRIEND, BitConverter.ToInt32(got, 4));
                server.Close();
            }
            finally
            {
                RushServer.Inst.RelayClose(false);
                relay.Stop();
            }
        }
    }
}
