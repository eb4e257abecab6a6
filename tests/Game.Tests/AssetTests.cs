/*
 * Checks that the definition managers, the two text managers and TextTextureBuilder give the
 * values the game's screens rely on, reading the real XML and text data found by the Resources
 * stub. Three of the tests first call LoadDefinitions, which hands each definition file to its
 * manager singleton. Those tests then look values up by field, row, id or name, and follow a
 * mission to its track across two managers. The text test reads SysTextManager and MenuTextManager
 * with no loading step. The atlas test resets EngineLoop and checks the rectangles
 * TextTextureBuilder gives back for two texts.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Definitions, texts and the text atlas, loaded the way InitScene and the screens load them.
	public class AssetTests
	{
		/// <summary>
		/// Resources.Load with no type asks for typeof(Object), so a missing file gives null rather
		/// than a placeholder. Each test after the first gets the same TextAsset back from the
		/// Resources cache, so the managers are initialized again from identical objects.
		/// </summary>
		static void LoadDefinitions()
		{
			MenuAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/MenuDefinition"));
			KartAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/Kartdefinition"));
			ItemAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/ItemDefinition"));
			TrackAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/Trackdefinition"));
			CharacterAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/CharacterDefinition"));
			MissionAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/MissionDefinition"));
			ShopAssetDefinitionManager.Instance.Initialize((TextAsset)Resources.Load("Xml/Productdefinition"));
		}

		[Fact]
		public void DefinitionsLoadAndAnswerTheScreensLookups()
		{
			LoadDefinitions();

			// Each lookup takes a field name and a row, an id or an asset name, and gives a string
			// or an index. The expected values are those in the shipped XML files.
			Assert.Equal("gamePanelPause1", MenuAssetDefinitionManager.Instance.GetXmlData("ListPrefabFront", 0));
			Assert.Equal("1", KartAssetDefinitionManager.Instance.GetXmlDataById("Shadow", 1));
			Assert.Equal(0, CharacterAssetDefinitionManager.Instance.GetAssetIdByAssetName("dao"));
			Assert.Equal("1", ItemAssetDefinitionManager.Instance.GetXmlDataById("Wear", 1));
			Assert.Equal(7, ShopAssetDefinitionManager.Instance.GetAssetCount());
			Assert.Equal("Y", ShopAssetDefinitionManager.Instance.GetXmlData("Sale", 0));

			// A mission names its track by asset name; the track gives the laps and medal times.
			string track = MissionAssetDefinitionManager.Instance.GetXmlData("Asset", 1);
			int trackIndex = TrackAssetDefinitionManager.Instance.GetAssetIndex(track);
			TrackAssetDefinition tad = (TrackAssetDefinition)TrackAssetDefinitionManager.Instance.GetAssetDefinition(trackIndex);
			Assert.Equal(2, tad.MaxLap);
			Assert.Equal(new float[] { 110, 95, 85 }, tad.GetMedalTime(GameMode.SPEED_MODE));
			Assert.Equal("desert", AssetDefinitionManager.GetAssetDefinition(AssetType.TRACK, trackIndex).Name);

			List<string> bundles = new List<string>();
			// The list goes in by ref and comes back holding character 0's bundle names in the
			// order checked.
			CharacterAssetDefinitionManager.Instance.GetAssetsById(0, ref bundles);
			Assert.Equal(new[] { "dao_ani", "dao_00", "dao_noani" }, bundles);
		}

		[Fact]
		public void ItemBonusesReadAlikeOnADeviceWhoseDecimalSeparatorIsAComma()
		{
			CultureInfo device = CultureInfo.CurrentCulture;
			// de-DE writes decimals with a comma, so a bonus parsed with the current culture would
			// not come out as 0.05. The finally block puts the device culture back even when the
			// assertion fails, because the culture is shared by all later code on the thread.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				LoadDefinitions();
				ItemAssetDefinition glove = (ItemAssetDefinition)AssetDefinitionManager.GetAssetDefinition(AssetType.ITEM, 0);
				Assert.Equal(0.05f, glove.GetAssetLucci());
			}
			finally
			{
				CultureInfo.CurrentCulture = device;
			}
		}

		[Fact]
		public void UnknownNamesGive255AndRowsPastTheEndGiveNull()
		{
			LoadDefinitions();

			// "desert" is a track and "dao" a character, so asking the kart or item manager for
			// them is a miss, which gives 255.
			Assert.Equal(255, KartAssetDefinitionManager.Instance.GetAssetIndex("desert"));
			Assert.Equal(255, ItemAssetDefinitionManager.Instance.GetAssetIdByAssetName("dao"));
			Assert.Null(MissionAssetDefinitionManager.Instance.GetXmlData("Asset", 3));

			List<int> karts = new List<int>();
			// Both calls fill the same list by ref; with first arguments 3 and 9 it ends as {2,
			// 2}.
			KartAssetDefinitionManager.Instance.GetRandomAsset(3, 2, ref karts);
			KartAssetDefinitionManager.Instance.GetRandomAsset(9, 2, ref karts);
			Assert.Equal(new[] { 2, 2 }, karts);
		}

		[Fact]
		public void TextManagersGiveTheTextForAKeyAndNullForAnUnknownOne()
		{
			// These managers are reached through Inst alone, with no LoadDefinitions call first.
			Assert.Equal("OK", SysTextManager.Inst.GetText("COMMON_BUTTON_OK"));
			Assert.Null(SysTextManager.Inst.GetText("NO_SUCH_KEY"));
			Assert.Equal("days", MenuTextManager.Inst.GetText("MAIN_DAY_TEXT"));
			Assert.Null(MenuTextManager.Inst.GetText("NO_SUCH_KEY"));
		}

		[Fact]
		public void TextTextureBuilderPacksTwoTextsIntoDistinctRectangles()
		{
			EngineLoop.Reset();
			TextTextureBuilder builder = new TextTextureBuilder(128, 64);
			Font font = new Font();

			// 64x24 cell, then an 88-wide one that no longer fits the row and starts the next.
			UVRect first = builder.AddText("Hello", Color.white, font, 20, FontStyle.Normal);
			UVRect second = builder.AddText("World!!", Color.white, font, 20, FontStyle.Normal);
			builder.End();

			// The first cell covers u 0..0.5 (64 of 128) and v 0.625..1 (24 of 64). The second is
			// 88 wide, and 64 + 88 = 152 passes 128, so it starts a new row. It covers u 0..0.6875
			// and v 0.25..0.625, the next 24 rows of the texture.
			Assert.Equal(new[] { 0f, 0.625f, 0.5f, 1f }, new[] { first.l, first.t, first.r, first.b });
			Assert.Equal(new[] { 0f, 0.25f, 0.6875f, 0.625f }, new[] { second.l, second.t, second.r, second.b });
		}
	}
}
