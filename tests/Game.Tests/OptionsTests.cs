/*
 * Checks that options written through PlayerPrefs survive a restart, that InitScene takes its
 * version, notice, definitions and server from a local web root, that the bundle check queues only
 * bundles that fail it, and that RushProtectData round-trips values. FreshDevice points the data
 * path and the PlayerPrefs file at a new temporary folder; NextStart saves and resets so the next
 * KartOptions.Instance reads only what was saved. KartOptions is a singleton, so tests clear
 * instance_ to rebuild it against their own folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Options kept in PlayerPrefs, the start-up data of the web root, and RushProtectData's encryption.
	public class OptionsTests
	{
		// A fresh data folder and PlayerPrefs file: a first start on a new device.
		static string FreshDevice()
		{
			EngineLoop.Reset();
			string dir = Path.Combine(Path.GetTempPath(), "options-" + Guid.NewGuid().ToString("N"));
			EngineLoop.DataPath = dir;
			PlayerPrefs.FilePath = Path.Combine(dir, "prefs.json");
			// Dropped so the next Instance is built from this folder's PlayerPrefs, not from an
			// earlier test's.
			KartOptions.instance_ = null;
			return dir;
		}

		// PlayerPrefs are written out when the game ends; the next start reads them back.
		static void NextStart()
		{
			// Saved before the reset so the file holds everything set so far.
			PlayerPrefs.Save();
			EngineLoop.Reset();
			KartOptions.instance_ = null;
		}

		[Fact]
		public void OptionsSavedOnTheLicenceAnswerReadBackOnTheNextStart()
		{
			FreshDevice();
			// Given as the string "1.5", it comes back after the restart as the float 1.5 under
			// MyEulaVersion.
			iOSUtil.cEulaVersion = "1.5";
			KartOptions options = KartOptions.Instance;
			Assert.True(options.IsFirstRun());
			Assert.Equal(0, options.EulaAgreed);
			options.KartVersion = "2.0";
			options.DefaultUserName = "RIDER";
			options.DefaultUserSN = "sn-7";
			options.DefaultLanguage = "ja";
			options.Controller = 2;
			options.TotalClearedMission = 1;
			options.ItemHead = 1;
			KartManager.Instance.parameter_.track_ = 1;
			KartManager.Instance.parameter_.gameMode_ = GameMode.SPEED_MODE;
			Statistics.Instance.IncreaseWinCount();
			// Answering the licence with "true" writes the options; every assertion after the
			// restart depends on it.
			new GameObject("NativeHelper").AddComponent<NativeHelper>().UserAgreeResult("true");

			NextStart();
			options = KartOptions.Instance;
			options.LoadRegistry();
			Assert.False(options.IsFirstRun());
			Assert.Equal(1, options.EulaAgreed);
			Assert.Equal(1, options.EulaNext);
			Assert.Equal(1.5f, PlayerPrefs.GetFloat("MyEulaVersion"));
			Assert.Equal("2.0", options.KartVersion);
			Assert.Equal("RIDER", options.DefaultUserName);
			Assert.Equal("sn-7", options.DefaultUserSN);
			Assert.Equal("ja", options.DefaultLanguage);
			Assert.Equal(2, options.Controller);
			Assert.Equal(1, options.ItemHead);
			// The one speed-mode win on track 1 shows in track 1's win counter and opens that
			// track; track 2, never raced, stays closed.
			Assert.Equal(new byte[] { 0, 1, 0 }, options.GetWinCounter(1));
			Assert.True(Statistics.Instance.IsTrackOpened(1));
			Assert.False(Statistics.Instance.IsTrackOpened(2));
		}

		[Fact]
		public void ALoadedValueDoesNotUndoTheVersionSetBeforeIt()
		{
			FreshDevice();
			KartOptions.Instance.EulaVersion = "1.0";
			KartOptions.Instance.DefaultUserName = "OLD";
			KartOptions.Instance.SaveRegistry();
			// InitScene and EULAScene set these between the first use and the next LoadRegistry.
			KartOptions.Instance.KartVersion = "3.0";
			KartOptions.Instance.DefaultUserName = "NEW";
			// The load replaces NEW with the saved OLD yet keeps the version 3.0 set after the
			// save.
			KartOptions.Instance.LoadRegistry();
			Assert.Equal("3.0", KartOptions.Instance.KartVersion);
			Assert.Equal("OLD", KartOptions.Instance.DefaultUserName);
		}

		// InitScene's steps up to the server definition, with the web root the plugin names (and the native layer's object, whose locale a first start takes).
		static void RunInitScene()
		{
			// These counters and the status file are static; cleared so a second run starts from
			// nothing.
			iOSUtil.isXMLParsingDone = 0;
			iOSUtil.nXmlFileCount = 0;
			iOSUtil.bIsLocalLoad = false;
			InitScene.statusFile = null;
			EngineLoop.RegisterScene("options_init", () => { new GameObject("InitScene").AddComponent<InitScene>(); new GameObject("NativeHelper").AddComponent<NativeHelper>(); });
			EngineLoop.LoadScene("options_init");
			// Up to 60 frames, stopping once isXMLParsingDone reaches 9, the value a finished run
			// shows.
			for (int i = 0; i < 60 && iOSUtil.isXMLParsingDone != 9; i++)
				EngineLoop.Step();
		}

		[Fact]
		public void InitSceneReadsVersionNoticeDefinitionsAndServerFromTheWebRoot()
		{
			string dir = FreshDevice();
			RunInitScene();

			Assert.StartsWith("file://", iOSUtil.HttpServerName);
			Assert.Equal(9, iOSUtil.isXMLParsingDone);
			Assert.Equal("1.0", iOSUtil.sKartVersion);
			Assert.Equal("Welcome to the kart race.", iOSUtil.cKartNotice);
			Assert.True(File.Exists(Path.Combine(dir, "notice", "notice1.html")));
			Assert.Equal("1.0", KartOptions.Instance.NoticeVersion);
			Assert.Empty(iOSUtil.newAssetList);
			Assert.Equal(8, iOSUtil.nXmlFileCount);
			Assert.Equal("desert", MissionAssetDefinitionManager.Instance.GetXmlData("Asset", 1));
			Assert.Contains("<Ip>127.0.0.1</Ip>", InitScene.statusFile.text);

			// The same notice version on the next start fetches no pages.
			NextStart();
			// The saved notice version 1.0 matches the web root's, so no pages are due.
			RunInitScene();
			Assert.False(iOSUtil.NoticeNeedUpDate);
		}

		[Fact]
		public void ABundleMissingOrChangedLocallyIsQueuedWithItsSize()
		{
			string dir = FreshDevice();
			string web = Path.Combine(dir, "web", "1.0");
			Directory.CreateDirectory(web);
			// Both bundles list the same MD5; kart's local file is expected to pass that check and
			// track's to fail it, so only track is queued.
			File.WriteAllText(Path.Combine(web, "AssetList.xml"),
				"<AssetList><Asset><Name>kart</Name><Size>3000000</Size></Asset><Asset><Name>track</Name><Size>5</Size></Asset></AssetList>");
			File.WriteAllText(Path.Combine(web, "CheckAssetList.xml"),
				"<CheckAssetList><Asset><Name>kart</Name><MD5>900150983cd24fb0d6963f7d28e17f72</MD5></Asset>" +
				"<Asset><Name>track</Name><MD5>900150983cd24fb0d6963f7d28e17f72</MD5></Asset></CheckAssetList>");
			iOSUtil.HttpServerName = new Uri(Path.Combine(dir, "web")).AbsoluteUri + "/";
			iOSUtil.sKartVersion = "1.0";
			iOSUtil.SetDownloadAssetPath();
			Directory.CreateDirectory(iOSUtil.DownloadAssetPath);
			File.WriteAllText(Path.Combine(iOSUtil.DownloadAssetPath, "kart"), "abc");
			File.WriteAllText(Path.Combine(iOSUtil.DownloadAssetPath, "track"), "old");

			// Each coroutine is run to its end before the matching Set call reads what it loaded.
			Drain(iOSUtil.GetAssetList());
			iOSUtil.SetAssetList();
			Drain(iOSUtil.GetCheckAssetListData());
			iOSUtil.SetCheckAssetList();
			iOSUtil.SetMD5MyFile();

			Assert.Equal(new[] { "track" }, iOSUtil.newAssetList);
			// Assertlength sums the sizes of queued bundles: only track's 5, not 3000005.
			Assert.Equal(5UL, iOSUtil.Assertlength);
		}

		static void Drain(System.Collections.IEnumerator routine)
		{
			// Runs a coroutine to completion at once; yielded values, such as waits, are ignored.
			while (routine.MoveNext()) { }
		}

		[Fact]
		public void ProtectedValuesDecryptOnlyToWhatWasStored()
		{
			RushProtectData data = RushProtectData.Instance;
			// The bytes decoded as text must not show the plain word, while decByteToString
			// restores it.
			byte[] secret = data.encStrToByte("forest");
			Assert.DoesNotContain("forest", System.Text.Encoding.Default.GetString(secret));
			Assert.Equal("forest", data.decByteToString(secret));

			// Stored from the string "2", read back as the int 2.
			data.encSelList = "2";
			Assert.Equal(2, data.decSelList);
		}
	}
}
