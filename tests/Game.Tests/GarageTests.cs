using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The menu screens' back control, the garage's choices in a race, in the viewer and after a restart, the shop after a purchase.</summary>
	public class GarageTests
	{
		const int MINA = 1, HELMET = 1, GOGGLES = 2, HELMET_PRICE = 800;
		// From the main menu: the new player's gift (Mina) is asked for as the attendance stamp's close does,
		// then the garage's second character is equipped and the back control opens the main menu again.
		const string EQUIP_MINA = "tap touchArea 5\nwait 30\ntap list_garage_menu_front(Clone)/touchArea 2\nwait 5\ntap explain_garage_btn\nwait 5\ntap menuBack_Btn\nwait 5\n";

		/// <summary>Runs the game from the start, then again (a new process) on its data folder and server for each further run.</summary>
		static void FromTheStart(params Action[] runs)
		{
			string data = Path.Combine(Path.GetTempPath(), "garage-" + Guid.NewGuid().ToString("N"));
			try
			{
				for (int i = 0; i < runs.Length; i++)
				{
					StartTests.NewStart(data);
					GarageManager.instance_ = null;
					Program.Setup(i == 0 ? new string[0] : new[] { "GAME_SERVER_PORT=" + Program.Server.Port });
					SingleRaceTests.Type(SingleRaceTests.Login);
					runs[i]();
					RushServer.Inst.AllClose();
					RushServerInfo.serverInfo.ResetSession();
					StartTests.ClearSettings();
				}
			}
			finally
			{
				StartTests.CloseGame();
				SingleRaceTests.NewProcess();
			}
		}

		static void EquipMina()
		{
			MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			msg.Initialize(0, (int)RUSH_CODE.PRESENT);
			MonoBehaviourExCenter.Instance.SendMessage(0, 1024, msg);
			SingleRaceTests.Type("wait 30\n" + EQUIP_MINA);
		}

		[Fact]
		public void EachMenuScreensBackControlOpensTheMainMenu()
		{
			FromTheStart(() =>
			{
				// The option screen, the main menu's entries (missions ... challenge) and the speed champion screen.
				foreach (string open in new[] { "tap settingBtn" }.Concat(Enumerable.Range(1, 12).Select(n => "tap touchArea " + n)).Append("tap touchArea 13\nwait 30\ntap startCompete"))
				{
					SingleRaceTests.Type(open + "\nwait 30\n");
					Assert.NotEqual(0, MENUScript.currentMenuPos);
					string menu = SingleRaceTests.Type("tap menuBack_Btn\nwait 5\nshow\n");
					Assert.Equal(0, MENUScript.currentMenuPos);
					Assert.Contains("MENU/comp_mainmenu_myInfo(Clone)", menu);
				}
			});
		}

		[Fact]
		public void AHelmetBoughtInTheShopShowsAsOwnedAtOnce()
		{
			FromTheStart(() =>
			{
				int lucci = KartOptions.Instance.Lucci;
				string shop = SingleRaceTests.Type("tap touchArea 10\nwait 30\ntap shop_btn\nwait 10\ntap select1\nwait 30\nshow\n");
				Assert.Equal(lucci - HELMET_PRICE, KartOptions.Instance.Lucci);
				Assert.Contains("comp_explain_shop(Clone)/price1: \"\"", shop);
				Assert.Contains("comp_explain_shop(Clone)/time1: \"7" + MenuTextManager.Inst.GetText("MAIN_DAY_TEXT"), shop);
			});
		}

		[Fact]
		public void TheCharacterEquippedInTheGarageIsRaced()
		{
			FromTheStart(() =>
			{
				EquipMina();
				SingleRaceTests.Type("tap touchArea 3\nwait 30\ntap btn\nwait 60\n");
				Assert.Equal("track_game", Application.loadedLevelName);
				Assert.Equal(MINA, KartManager.Instance.parameter_.kart_[KartManager.PLAYER_KART_IDX].character_);
			});
		}

		[Fact]
		public void TheKartViewerShowsTheEquippedCharacter()
		{
			FromTheStart(() =>
			{
				EquipMina();
				Transform viewer = GameObject.Find("tmp_kart_viewer(Clone)").transform;
				Assert.Contains(viewer.GetComponentsInChildren<Transform>(), t => t.name == "mina");
			});
		}

		[Fact]
		public void TheEquippedCharacterAndHelmetAreKeptAfterARestart()
		{
			FromTheStart(() =>
			{
				EquipMina();
				SingleRaceTests.Type("tap touchArea 10\nwait 30\ntap shop_btn\nwait 10\ntap select1\nwait 30\ntap menuBack_Btn\nwait 5\ntap touchArea 7\nwait 30\ntap explain_garage_btn\nwait 5\n");
			}, () =>
			{
				Assert.Equal(MINA, KartOptions.Instance.Character);
				Assert.Equal(HELMET, KartOptions.Instance.ItemHead);
				// The server was told of the change: its login answer names the character.
				Assert.Equal(MINA, KartOptions.Instance.CharID);
			});
		}

		[Fact]
		public void AnItemGoesOnTheSlotItsWearValueNames()
		{
			EngineLoop.Reset();
			KartOptions o = KartOptions.Instance;
			o.ItemFace = o.ItemKart = 255;

			MENUScript.WearItem((int)ItemHelper.ItemParentType.SHOP, GOGGLES, true);
			Assert.Equal(GOGGLES, o.ItemFace);
			Assert.Equal(255, o.ItemKart);
			// The goggles' bonus counts once worn, as it does when it stands in for the worn ones.
			Assert.Equal(MENUScript.GetTotalItemPercent((int)AssetType.ITEM, GOGGLES, 1), MENUScript.GetTotalItemPercent((int)AssetType.CHARACTER, o.Character, 1));

			MENUScript.WearItem((int)ItemHelper.ItemParentType.SHOP, GOGGLES, false);
			Assert.Equal(255, o.ItemFace);
		}
	}
}
