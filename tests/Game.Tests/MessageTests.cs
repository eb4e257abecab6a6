/*
 * Tests the engine's message routing and stage changes with two small components. TestStage
 * registers under the MENU stage id when it wakes, keeps the last message it gets and becomes
 * ready on CHANGE_SCENE. TestNetwork answers each two-int request by sending a RUSHSERVER_MESSAGE
 * with the same code to STAGE_SERVER_RECEIVE. Begin resets the engine, registers the scenes and
 * loads test_stage, whose factory builds the stage. Each test then sends messages or changes the
 * stage and checks what the stage received or which scene loaded.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A stage as EULAScene is one: registered under the stage id, ready to change scene on CHANGE_SCENE.
    /// </summary>
    public class TestStage : MonoBehaviourStage
    {
        /// <summary>
        /// The last message received; it stays null until one arrives, which the destroyed-stage
        /// test relies on.
        /// </summary>
        public MonoBehaviourMessage received;

        void Awake()
        {
            RegistMonoBehaviour((int)SceneStage.MENU);
        }

        public override void ReceiveMessage(int senderId, MonoBehaviourMessage msg)
        {
            // The base handling runs first. ReadyToChangeScene on CHANGE_SCENE is what lets
            // StageController load the next scene; without it the stage-change test stays on
            // test_stage.
            base.ReceiveMessage(senderId, msg);
            received = msg;
            if (msg.type_ == MonoBehaviourMessageType.CHANGE_SCENE)
                ReadyToChangeScene();
        }
    }

    /// <summary>
    /// Stands where MenuScene registers RushNetworkController (1024): answers each client request to the stage.
    /// </summary>
    public class TestNetwork : MonoBehaviourEx
    {
        public override void ReceiveMessage(int senderId, MonoBehaviourMessage msg)
        {
            MonoBehaviourMessage2Param<int, int> request = (MonoBehaviourMessage2Param<int, int>)msg;
            MonoBehaviourMessage2Param<int, int> dispatchMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            // The request's rparam_ is copied unchanged, so the answer carries the request's
            // numeric code.
            dispatchMessage.Initialize(0, request.rparam_);
            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourID.NO_TYPE, (int)MonoBehaviourID.STAGE_SERVER_RECEIVE, dispatchMessage);
        }
    }

    public class MessageTests
    {
        static TestStage Begin()
        {
            EngineLoop.Reset();
            MonoBehaviourMessageFactory.Instance.Initialize();
            EngineLoop.RegisterScene("test_stage", () => new GameObject("Stage").AddComponent<TestStage>());
            // The main and loading scenes are registered as empty, so the stage tests can load
            // them without building anything.
            EngineLoop.RegisterScene(KartDefine.STAGE_SCNE_NAME[(int)StageType.MAIN], () => { });
            EngineLoop.RegisterScene(KartDefine.STAGE_SCNE_NAME[(int)StageType.LOADING_GAME], () => { });
            EngineLoop.LoadScene("test_stage");
            return Object.FindObjectOfType(typeof(TestStage)) as TestStage;
        }

        [Fact]
        public void RequestToNetworkIdIsAnsweredToTheStage()
        {
            TestStage stage = Begin();
            MonoBehaviourExCenter.Instance.RegistMonoBehaviour(1024, new GameObject("RushNetwork").AddComponent<TestNetwork>());

            MonoBehaviourMessage2Param<int, int> request = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
            request.Initialize(0, (int)RUSH_CLIENT_MESSAGE_ID.CM_RUSH_SPEEDCHAMPIONRANKING_FRIEND_REQ);
            MonoBehaviourExCenter.Instance.SendMessage(0, 1024, request);

            MonoBehaviourMessage2Param<int, int> answer = Assert.IsType<MonoBehaviourMessage2Param<int, int>>(stage.received);
            Assert.Equal(MonoBehaviourMessageType.RUSHSERVER_MESSAGE, answer.type_);
            // This passes only because CM_RUSH_SPEEDCHAMPIONRANKING_FRIEND_REQ and
            // GET_SPEEDCHAMPION_FRIENDRANKING share a value, since TestNetwork copies the code.
            Assert.Equal((int)RUSH_CODE.GET_SPEEDCHAMPION_FRIENDRANKING, answer.rparam_);
        }

        [Fact]
        public void DestroyedStageNoLongerReceives()
        {
            TestStage stage = Begin();
            // The C# reference stays readable after DestroyImmediate, so received can still be
            // checked; null shows the message sent below did not reach it.
            Object.DestroyImmediate(stage.gameObject);

            MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourID.NO_TYPE, MonoBehaviourID.STAGE_SERVER_RECEIVE,
                MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE));

            Assert.Null(stage.received);
        }

        [Fact]
        public void StageChangeLoadsTheNextSceneOnceTheStageIsReady()
        {
            TestStage stage = Begin();

            StageController.Instance.ChangeStage(StageType.MAIN);
            // ChangeStage does not switch at once: the scene changes only after frames let the
            // stage take CHANGE_SCENE and become ready.
            Assert.Equal("test_stage", Application.loadedLevelName);
            EngineLoop.RunFrames(2);

            // The CHANGE_SCENE message carries the target stage in param_.
            Assert.Equal(StageType.MAIN, ((MonoBehaviourMessage1Param<StageType>)stage.received).param_);
            Assert.Equal(KartDefine.STAGE_SCNE_NAME[(int)StageType.MAIN], Application.loadedLevelName);
            Assert.Equal(StageType.NONE, GameLoadingStageStaticVariable.prevStage_);
        }

        [Fact]
        public void RaceStageGoesThroughTheLoadingScene()
        {
            Begin();

            StageController.Instance.ChangeStage(StageType.GAME);
            EngineLoop.RunFrames(2);

            // A race stage goes first to the loading scene, with nextStage_ holding GAME for it to
            // load next.
            Assert.Equal(KartDefine.STAGE_SCNE_NAME[(int)StageType.LOADING_GAME], Application.loadedLevelName);
            Assert.Equal(StageType.GAME, GameLoadingStageStaticVariable.nextStage_);
        }
    }
}
