/*
 * Tests race flow, the game-end network packet, item parameter serialization, the HUD, pausing,
 * mission time-out and the rocket by building races directly. Race resets the engine loop, loads
 * the definitions, holds the accelerator, fills the kart slots and adds a GoCourse that starts at
 * once. Each test then advances time with EngineLoop.RunFrames, sometimes with a changed
 * FrameSeconds, and reads the course, the karts, the HUD objects or the bytes a loopback listener
 * received.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RaceTests
    {
        /// <summary>A race of the given type with karts at the given indices (0 the player), laps of lapLength metres.</summary>
        internal static GoCourse Race(GameType type, int maxLap, float lapLength, params int[] karts)
        {
            // The engine loop starts afresh, so earlier tests' objects and frames do not leak into
            // this race.
            EngineLoop.Reset();
            MonoBehaviourMessageFactory.Instance.Initialize();
            MissionAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/MissionDefinition"));
            // Accelerating and not braking lets the player's kart drive with no other input.
            InputController.Instance.Accel = true;
            InputController.Instance.Break = false;
            KartManager.PLAYER_KART_IDX = 0;
            GameParameter p = KartManager.Instance.parameter_;
            p.gameType_ = type;
            p.track_ = 0;
            p.random = 7;
            // The lap count is stored offset by random: maxLap 3 with random 7 stores 10.
            p.newmaxLap_ = maxLap + p.random;
            // Every slot is cleared, so only the indices passed in race, and none from an earlier
            // test remain.
            for (int i = 0; i < p.kart_.Length; ++i)
                p.kart_[i] = null;
            foreach (int i in karts)
                p.kart_[i] = new KartParameter(0, 0, 0, "rider" + i, i == 0 ? PlayerType.PLAYER : PlayerType.AI, string.Empty, 255, 255, 255, 255);
            GoCourse course = new GameObject("Course").AddComponent<GoCourse>();
            // No start delay, so the race runs from the first frame.
            course.startDelay_ = 0f;
            course.lapLength_ = lapLength;
            return course;
        }

        /// <summary>
        /// Creates a SpriteText with the given name under the hud object and returns it, so the
        /// test can read its text.
        /// </summary>
        static SpriteText HudText(GameObject hud, string name)
        {
            SpriteText st = new GameObject(name).AddComponent<SpriteText>();
            st.transform.parent = hud.transform;
            return st;
        }

        [Fact]
        public void MultiRaceFinishSendsGameEndPacketWithRanksAndRecords()
        {
            // The relay link the packet goes out on: a listener on this machine.
            TcpListener relay = new TcpListener(IPAddress.Loopback, 0);
            relay.Start();
            RushServerInfo.serverInfo.m_ip[2] = "127.0.0.1";
            // Points the relay entry at the listener's port, which the OS picked.
            RushServerInfo.serverInfo.m_port[2] = ((IPEndPoint)relay.LocalEndpoint).Port;
            RushServer.Inst.Connect(RushServerType.TYPE_RELAY);
            // Blocks until the game connects; the loop below then waits until the client reports
            // the link as up.
            Socket peer = relay.AcceptSocket();
            while (!RushServer.Inst.IsRelayConn()) System.Threading.Thread.Sleep(10);

            // One 40 m lap with the player and one AI kart, so the race ends within the 150 frames
            // run below.
            GoCourse course = Race(GameType.MULTI, 1, 40f, 0, 1);
            course.finishWait_ = 2f;
            // This room number is the first field of the GAMEEND body (read as Int64 below).
            userData.Instance.mWaitRoomData.RoomNumber = 7;
            userData.Instance.mUserDataDict.Clear();
            // The user IDs "me" and "ai" come back in the packet and tell the two entries apart.
            userData.Instance.mUserDataDict[0] = new MultiUserData { Slot = 0, UserID = "me", Character = 1, Kart = 2 };
            userData.Instance.mUserDataDict[1] = new MultiUserData { Slot = 1, UserID = "ai", Character = 3, Kart = 4 };
            RushNetworkController net = new GameObject("RushNetwork").AddComponent<RushNetworkController>();
            MonoBehaviourExCenter.Instance.RegistMonoBehaviour(1024, net);

            EngineLoop.RunFrames(150);

            peer.ReceiveTimeout = 5000;
            BinaryReader r = new BinaryReader(new NetworkStream(peer));
            // The player's distance and speed go out each frame before it (PlayerPacket).
            int length;
            // Each packet starts with its length, which includes the header, then its id. A body
            // of length minus HEADER_SIZE is skipped until the GAMEEND id is read, leaving the
            // reader at the start of that body.
            while ((length = r.ReadInt32()) > 0 && r.ReadInt32() != RushNetworkStateMID.GAMEEND)
                r.ReadBytes(length - RushPacket.HEADER_SIZE);
            Assert.Equal(7L, r.ReadInt64());
            // The count of entries that follow.
            Assert.Equal(2, r.ReadInt16());
            // The computer kart (18 m/s) covers 40 m before the player (accelerating to 25 m/s); times in hundredths of a second.
            string[] ids = new string[2];
            for (int i = 0; i < 2; ++i)
            {
                // Each ID is an Int16 byte count followed by that many bytes, decoded with
                // Encoding.Default.
                ids[i] = System.Text.Encoding.Default.GetString(r.ReadBytes(r.ReadInt16()));
                byte rank = r.ReadByte();
                r.ReadInt16();
                r.ReadInt16();
                int record = r.ReadInt32();
                Assert.Equal(ids[i] == "ai" ? 1 : 2, rank);
                // Records are in hundredths of a second: 220 is 2.20 s and 283 is 2.83 s.
                Assert.Equal(ids[i] == "ai" ? 220 : 283, record);
            }
            peer.Close();
            RushServer.Inst.RelayClose(false);
            relay.Stop();
        }

        [Fact]
        public void ItemParamWrittenIsReadBack()
        {
            MemoryStream stream = new MemoryStream();
            ItemParam sent = new ItemWaterFlyParam(2, 5);
            sent.WriteTo(new BinaryWriter(stream));

            ItemParam read = new ItemWaterFlyParam();
            // The stream is rewound so the reader starts at the bytes just written.
            stream.Position = 0;
            read.ReadFrom(new BinaryReader(stream));

            // Both values survive the round trip and are printed space-separated.
            Assert.Equal("2 5", read.ToString());
        }

        [Fact]
        public void HudShowsLapAndTimeLeftAfterFramesOfAMission()
        {
            // A quarter second per frame lets a few frames cover whole seconds of race.
            EngineLoop.FrameSeconds = 0.25f;
            Race(GameType.MISSION, 3, 10f, 0);
            GameObject hud = new GameObject("hud");
            SpriteText lap = HudText(hud, "ingame_labInfo_text");
            SpriteText timer = HudText(hud, "ingame_timer_text");
            new GameObject("lapInfo").AddComponent<ingame_lapInfo>().transform.parent = hud.transform;
            new GameObject("timer").AddComponent<ingame_timer>().transform.parent = hud.transform;

            EngineLoop.RunFrames(1);
            Assert.Equal("1/3", lap.Text);
            // The timer shows minutes:seconds:hundredths, so 180 s reads 3:00:00.
            Assert.Equal("3:00:00", timer.Text);

            // 13.1 m driven in 1.25 s: the second lap, 178.75 s of mission 0's 180 left.
            EngineLoop.RunFrames(5);
            // Put back to 1/30 s before the asserts, so a failing assert still leaves the default
            // for later tests.
            EngineLoop.FrameSeconds = 1f / 30f;
            Assert.Equal("2/3", lap.Text);
            Assert.Equal("2:58:75", timer.Text);
        }

        [Fact]
        public void PauseButtonStopsTheRaceClockUntilThePauseMenuResumesIt()
        {
            GoCourse course = Race(GameType.SINGLE, 3, 1000f, 0);
            new GameObject("stage").AddComponent<GameStage>();
            MenuAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/MenuDefinition"));
            GameObject panel = MENUScript.playPrefab("gamePanelControllerB");
            EngineLoop.RunFrames(30);

            panel.transform.Find("pauseBtn").GetComponent<UIButton>().Tap();
            // Sampled right after the tap, and the 30 paused frames must not move it.
            float paused = course.PlayTime;
            EngineLoop.RunFrames(30);
            Assert.Equal(paused, course.PlayTime);

            GameObject.Find("gamePanelPause1(Clone)/backBtn").GetComponent<UIButton>().Tap();
            EngineLoop.RunFrames(30);
            // 30 frames at 1/30 s are 1 s, and the 0.9 s bound allows for a partial frame.
            Assert.True(course.PlayTime > paused + 0.9f);
        }

        [Fact]
        public void MissionTimeOverEndsTheRaceWithThePlayerUnfinished()
        {
            // One simulated second per frame: 185 frames go past mission 0's 180 s limit.
            EngineLoop.FrameSeconds = 1f;
            // A lap of 100000 m cannot be finished before the time runs out.
            Race(GameType.MISSION, 3, 100000f, 0);

            EngineLoop.RunFrames(185);
            EngineLoop.FrameSeconds = 1f / 30f;

            RaceResult result = KartManager.Instance.result_;
            Assert.NotNull(result);
            // A player who has not finished has a race time of 0.
            Assert.Equal(0f, result.GetRaceTime(0));
            Assert.False(result.IsUserWinner());
        }

        [Fact]
        public void LaunchedRocketStopsTheTargetKartAtTheEndOfItsFlight()
        {
            Race(GameType.SINGLE, 1, 1000f, 0, 1);
            // 30 frames give the target a non-zero speed before the rocket is launched.
            EngineLoop.RunFrames(30);
            GoKart target = KartManager.Instance.goKart_[1];
            Assert.True(target.m_KartWLVel > 0f);

            GameObject cam = new GameObject("Main Camera");
            cam.AddComponent<Camera>();
            cam.AddComponent<CameraManager>();
            // The rocket is built by hand, with children named fly and explore, each with an
            // Animation.
            GameObject rocket = new GameObject("rocket");
            foreach (string part in new[] { "fly", "explore" })
            {
                GameObject child = new GameObject(part);
                child.AddComponent<Animation>();
                child.transform.parent = rocket.transform;
            }
            rocket.AddComponent<GoItemRocket>().Initialize(new ItemRocketParam(0, 1));

            // The rocket flies for its 2 s lifetime, then explodes on the target.
            EngineLoop.RunFrames(30);
            // After 1 s of the 2 s flight, the target is still moving.
            Assert.True(target.m_KartWLVel > 0f);
            // 32 more frames bring the total to 62, about 2.07 s, just past the rocket's lifetime.
            EngineLoop.RunFrames(32);
            Assert.True(target.m_KartWLVel < 1f, "stopped, then a frame of speeding up again");
        }
    }
}
