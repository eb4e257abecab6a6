/*
 * Tests menu screens and widgets, each on a freshly reset engine loop. A screen is opened with
 * MENUScript.playPrefab and stepped one frame so it can start, then its named children are tapped
 * through Widget. Three helper components sit at message-center ids: AnswerReceiver counts message
 * box callbacks, RequestCapture keeps the last request sent to the network controller, and
 * StageStandIn fills the server-result id. Tests that check network requests build their scene
 * with MenuWithNetwork, which registers the capture before the menu root is created.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A message box's obj: receives callback1 when the box is answered yes.</summary>
    public class AnswerReceiver : MonoBehaviour
    {
        public int answers;
        /// <summary>
        /// Private, and reached only by its name, which is passed as the callback string
        /// "Answered". Each yes adds one.
        /// </summary>
        void Answered() { answers++; }
    }

    /// <summary>Stands at the network controller's id (1024) and keeps the last request.</summary>
    public class RequestCapture : MonoBehaviourEx
    {
        public MonoBehaviourMessage2Param<int, int> last;
        public override void ReceiveMessage(int senderId, MonoBehaviourMessage msg)
        {
            // The cast assumes every message arriving here carries two int parameters; any other
            // type throws InvalidCastException.
            last = (MonoBehaviourMessage2Param<int, int>)msg;
        }
    }

    /// <summary>A stage at the server-result id (512), as MenuScene is.</summary>
    public class StageStandIn : MonoBehaviourStage
    {
    }

    public class UiTests
    {
        static T Widget<T>(GameObject screen, string name) where T : Component
        {
            // Looks up a child of screen by name and returns its T component.
            return screen.transform.Find(name).GetComponent<T>();
        }

        [Fact]
        public void Screen_opened_by_playPrefab_shows_the_balances_of_KartOptions()
        {
            EngineLoop.Reset();
            KartOptions.Instance.Lucci = 1234;
            KartOptions.Instance.Silver = 56;
            KartOptions.Instance.RushPoint = 789;

            GameObject screen = MENUScript.playPrefab("comp_mylucci");
            // One Step gives the new prefab its first frame, which is when it fills its texts.
            EngineLoop.Step();

            Assert.Equal("1234", Widget<SpriteText>(screen, "myLucci_title").Text);
            Assert.Equal("56", Widget<SpriteText>(screen, "mainmenu_myInfo_diamond_text").Text);
            Assert.Equal("789", Widget<SpriteText>(screen, "mainmenu_myInfo_myRp_text").Text);
        }

        [Fact]
        public void Menu_root_opens_the_main_menu_with_its_entries_and_the_friend_list()
        {
            EngineLoop.Reset();
            MENUScript.currentMenuPos = 0;
            new GameObject("MENU").AddComponent<MENUScript>();
            EngineLoop.Step();

            // The menu root must register its friend list object in KartOptions.
            Assert.Equal(GameObject.Find("comp_friendList(Clone)"), KartOptions.Instance.friendList);
            Assert.NotNull(GameObject.Find("comp_mainmenu_myInfo(Clone)/_script"));
            list_main_menu multi = MENUScript.list.GetItem(3).gameObject.GetComponentInChildren<list_main_menu>();
            // Row 3's entry must be set up for the multiplayer submenu value.
            Assert.Equal((int)MENUScript.SUBMENU_CONTENTS_STR.MP_MULTI, multi.touchCount);
        }

        [Fact]
        public void Brake_button_press_reaches_the_delegate_the_race_panel_bound()
        {
            EngineLoop.Reset();
            // The menu definitions are loaded first, because the race panel binds its buttons from
            // them.
            MenuAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/MenuDefinition"));
            GameObject panel = MENUScript.playPrefab("gamePanelControllerA");
            EngineLoop.Step();
            // Accel starts false, so a true value after the tap must have come from the brake
            // delegate.
            InputController.Instance.Accel = false;

            // After the tap, Accel must be on and Break off.
            Widget<UIButton>(panel, "breakBtn").Tap();

            Assert.True(InputController.Instance.Accel);
            Assert.False(InputController.Instance.Break);
        }

        [Fact]
        public void Challenge_roll_button_picks_an_open_track_and_a_mode()
        {
            EngineLoop.Reset();
            // The mission definitions must be loaded before the roll can find out which tracks are
            // open.
            MissionAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/MissionDefinition"));
            KartOptions.Instance.launchchallenge = true;
            KartOptions.Instance.TotalClearedMission = 0; // only the first track is open
            GameObject panel = MENUScript.playPrefab("comp_menuChallenge");
            EngineLoop.Step();

            Widget<UIButton>(panel, "btn").Tap();

            // Track 0 is the only open track, so the roll must show its name from the text table.
            Assert.Equal(TextManager.Instance.getValue(2, 0, "Name"), Widget<SpriteText>(panel, "trackname").Text);
            // The mode label must no longer show the placeholder text, which proves a mode was
            // picked.
            Assert.NotEqual(MenuTextManager.Inst.GetText("MENU_CHALLENGE_RADOM"), Widget<SpriteText>(panel, "modelname").Text);
        }

        [Fact]
        public void Option_radio_buttons_choose_the_controls_the_race_panel_uses()
        {
            EngineLoop.Reset();
            KartOptions.Instance.Controller = 0;
            GameObject screen = MENUScript.playPrefab("comp_explain_option");
            EngineLoop.Step();

            // The third radio button maps to the value 2, so the stored values count from zero.
            Widget<UIRadioBtn>(screen, "selectCtl3").Tap();

            Assert.Equal(2, KartOptions.Instance.Controller);
        }

        [Fact]
        public void Lucci_pack_asks_to_confirm_its_price_and_without_silver_says_so()
        {
            EngineLoop.Reset();
            // Cleared so the next Instance access does not reuse a shop from an earlier test.
            shopManager.instance_ = null;
            ShopAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/Productdefinition"));
            shopManager.Instance.InitializeStore();
            // With zero silver, confirming the purchase must end in the plain message box rather
            // than a purchase.
            KartOptions.Instance.Silver = 0;
            GameObject screen = MENUScript.playPrefab("comp_buylucci");
            EngineLoop.Step();

            Widget<UIButton>(screen, "luccibtn2").Tap();
            EngineLoop.Step();
            // The confirmation text is the SHOP_BUY_LUCCI format with 3000 and 25 inserted.
            Assert.Equal(string.Format(SysTextManager.Inst.GetText("SHOP_BUY_LUCCI"), 3000, 25), GameObject.Find("msgBox2(Clone)/msgBox_text").GetComponent<SpriteText>().Text);

            // Answering yes on the two-button box is what leads on to the shortage message checked
            // below.
            GameObject.Find("msgBox2(Clone)/msgBox_Btn1").GetComponent<UIButton>().Tap();
            EngineLoop.Step();
            Assert.NotNull(GameObject.Find("msgBox(Clone)"));
        }

        [Fact]
        public void Message_box_shows_its_text_and_a_yes_reaches_the_callback_then_no_closes_it()
        {
            EngineLoop.Reset();
            AnswerReceiver receiver = new GameObject("asker").AddComponent<AnswerReceiver>();

            // receiver is the box's obj, and "Answered" names the method the yes answer calls on
            // it.
            popupManager.Instance.ShowMessageBox((int)UIMsgBox.MSGBOX_STYLE.RETRY_CANCEL, receiver, "Really?", 0f, "Answered");
            EngineLoop.Step();
            GameObject box = GameObject.Find("msgBox(Clone)");
            Assert.Equal("Really?", Widget<SpriteText>(box, "msgBox_text").Text);

            Widget<UIButton>(box, "msgBox_Btn1").Tap();
            // One yes tap must call Answered exactly once.
            Assert.Equal(1, receiver.answers);

            Widget<UIButton>(box, "msgBox_Btn2").Tap();
            // The no button hides the box, and the check runs on the same object that was found
            // earlier.
            Assert.False(box.activeSelf);
        }

        /// <summary>A new scene with the menu root on the main menu and a capture at the network controller's id.</summary>
        static RequestCapture MenuWithNetwork()
        {
            EngineLoop.Reset();
            MonoBehaviourMessageFactory.Instance.Initialize();
            RequestCapture network = new GameObject("network").AddComponent<RequestCapture>();
            // Registered before MENUScript is added, so anything the menu sends to
            // STAGE_CLIENT_SEND reaches the capture.
            MonoBehaviourExCenter.Instance.RegistMonoBehaviour(MonoBehaviourID.STAGE_CLIENT_SEND, network);
            MENUScript.currentMenuPos = 0;
            new GameObject("MENU").AddComponent<MENUScript>();
            return network;
        }

        [Fact]
        public void Joining_a_room_asks_the_network_controller_for_the_selected_room()
        {
            RequestCapture network = MenuWithNetwork();
            GameObject row = (GameObject)Resources.Load("Prefabs/default/list/list_main_menu");
            // Four rows are created and the list scrolls to row 2, so the selected index can be
            // told apart from the first and last rows.
            for (int i = 0; i < 4; i++) MENUScript.list.CreateItem(row);
            MENUScript.list.ScrollToItem(2, 0f);

            MENUScript.InvokeRoomIn();

            // rparam_ carries the request code and lparam_ its argument, which here is the
            // selected index 2.
            Assert.Equal((int)RUSH_CODE.CHECKIN_ROOM, network.last.rparam_);
            Assert.Equal(2, network.last.lparam_);
        }

        [Fact]
        public void Back_button_of_an_AI_room_asks_for_the_room_list_again()
        {
            RequestCapture network = MenuWithNetwork();
            // The back button's handler needs a stage registered at the server-result id.
            MonoBehaviourExCenter.Instance.RegistMonoBehaviour(MonoBehaviourID.STAGE_SERVER_RECEIVE, new GameObject("Stage").AddComponent<StageStandIn>());
            // Room number 0 is the case this back-button test covers.
            userData.Instance.mWaitRoomData.RoomNumber = 0;
            GameObject back = MENUScript.playPrefab("comp_multiRoomBackBtn");
            EngineLoop.Step();

            Widget<UIButton>(back, "menuBack_Btn").Tap();

            Assert.Equal((int)RUSH_CODE.UPDATE_ROOM_LIST, network.last.rparam_);
        }

        [Fact]
        public void Friend_deleted_in_edit_mode_after_the_confirmation_is_asked_of_the_server()
        {
            // Set before the menu is built, so the friend list is created with this single entry
            // whose UserID is 7.
            KartOptions.Instance.FriendsInfo = new System.Collections.Generic.List<GLoginPacket.SFriendsInfo> { new GLoginPacket.SFriendsInfo { UserID = 7, UserName = "Kai" } };
            RequestCapture network = MenuWithNetwork();
            // Three frames give the menu and its friend list time to build before any lookup.
            EngineLoop.RunFrames(3);

            GameObject.Find("comp_friendList(Clone)/editBtn").GetComponent<UIButton>().Tap();
            // First throws if edit mode produced no button named "delete".
            UIButton delete = GameObject.Find("comp_friendList(Clone)").GetComponentsInChildren<UIButton>().First(b => b.name == "delete");
            delete.Tap();
            EngineLoop.Step();
            GameObject.Find("msgBox2(Clone)/msgBox_Btn1").GetComponent<UIButton>().Tap();

            Assert.Equal(68, network.last.rparam_);
            // lparam_ must carry the deleted friend's UserID.
            Assert.Equal(7, network.last.lparam_);
            // Emptied so this entry is not left in KartOptions for later tests.
            KartOptions.Instance.FriendsInfo.Clear();
        }

        [Fact]
        public void Room_created_result_sent_to_the_stage_opens_the_host_waiting_room()
        {
            EngineLoop.Reset();
            MonoBehaviourMessageFactory.Instance.Initialize();
            MENUScript.currentMenuPos = 0;
            new GameObject("MENU").AddComponent<MENUScript>();
            // The stage component is what handles the result sent below and changes the menu.
            MonoBehaviourExCenter.Instance.RegistMonoBehaviour(MonoBehaviourID.STAGE_SERVER_RECEIVE, new GameObject("Stage").AddComponent<StageStandIn>());
            EngineLoop.Step();

            MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            msg.Initialize((int)RUSH_RESULT.RES_OK, (int)RUSH_CODE.ROOM_CREATE);
            // Sent from NO_TYPE straight to the server-result id, the same way a real server
            // result arrives.
            MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourID.NO_TYPE, MonoBehaviourID.STAGE_SERVER_RECEIVE, msg);

            // A successful ROOM_CREATE must move the menu to the host waiting room and spawn that
            // room's screen.
            Assert.Equal((int)MENUScript.SUBMENU_CONTENTS_STR.MP_WAITINGROOM_HOST, MENUScript.currentMenuPos);
            Assert.NotNull(GameObject.Find("comp_explain_multi_waitingroom_s(Clone)"));
        }
    }
}
