using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using UnityEngine;

/// <summary>
/// The start-up data of the web root (HttpServerName, from the native getHttpIp) and the platform
/// state. InitScene steps through isXMLParsingDone: version file kartplus.xml (1), asset list, the
/// notice of the language (3), check list and local MD5 sums (5), the new bundles (6), then the
/// eight XML definitions, which are saved in LocalXmlDir and given to their managers. The game
/// server is GAME_SERVER_HOST / GAME_SERVER_PORT (default 127.0.0.1 and 9000).
/// </summary>
public static class iOSUtil
{
	public enum StoreType
	{
		CENTER = 3,
	}

	// The native plugin class; the callers in the scenes name it in full.
	internal const string NATIVE_CLASS = "core.natives";
	// GetXmlData(i): the files under <version>/xml/ of the web root, in the order of its switch.
	private static readonly string[] XML_FILES = { "MenuDefinition", "Kartdefinition", "ItemDefinition", "Trackdefinition",
		"CharacterDefinition", "MissionDefinition", "Productdefinition", "TextDefinition" };

	public static string HttpServerName = string.Empty;
	public static int STORE_TYPE = 0;
	public static bool isCanCharge = false;

	public static bool bIsLocalLoad = false;
	public static bool bIsCheckSum = true;
	public static bool bIsPowerManager = true;
	public static bool bIgnoreOhg = false;
	public static bool bUseCyletixID = false;
	public static bool bItemAttachTest = false;
	public static bool bIsLogin = false;
	public static bool bIsShownLte = false;
	public static bool isOpenTreasure = false;

	public static int isXMLParsingDone = 0;
	public static int nXmlFileCount = 0;
	public static bool isVersionNeedUp = false;
	public static WWW wwwKartVerURL;
	public static WWW wwwAssetListURL;
	public static WWW wwwCheckAssetListURL;
	public static WWW wwwKartNoticeURL;

	public static string sKartVersion = "1.0";
	public static string cEulaVersion = "1.0";
	public static string cLteNoticeVersion = string.Empty;
	public static string cLteAdsChace = null;
	private static int lteService_ = 0;
	private static int lteUse_ = 0;

	public static string cKartNotice = null;
	public static string cKartNoticeOld = null;
	public static Queue<string> cNoticeCircleList = new Queue<string>();
	public static Queue<string> cNoticeTriggerList = new Queue<string>();
	public static bool NoticeNeedUpDate = false;
	public static bool NoticeDownLoadFinish = false;
	private static string noticeVersion_ = string.Empty;
	private static List<string> noticePages_ = new List<string>();

	public static string DownloadAssetPath = string.Empty;
	public static List<string> newAssetList = new List<string>();
	public static int MaxAssetDownCount = 0;
	public static UInt64 Assertlength = 0;
	public static bool isDownloading = false;
	private static Dictionary<string, UInt64> assetSizes_ = new Dictionary<string, UInt64>();
	private static Dictionary<string, string> assetMD5_ = new Dictionary<string, string>();

	public static string RushServerName
	{
		get { return Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1"; }
	}

	public static int RushServerPort
	{
		get { return int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "9000"); }
	}

	public static string LocalNoticeDir
	{
		get { return Path.Combine(Application.persistentDataPath, "notice"); }
	}

	private static string LocalXmlDir
	{
		get { return Path.Combine(Application.persistentDataPath, "xml"); }
	}

	private static AndroidJavaClass Native()
	{
		return new AndroidJavaClass(NATIVE_CLASS);
	}

	/// <summary>
	/// The saved language, or on the first run that of the locale the device reported to NativeHelper
	/// (ko_KR: ko; ja, zh_CN, else en).
	/// </summary>
	public static void SetLanguage()
	{
		if (KartOptions.Instance.IsFirstRun())
		{
			string system = GameObject.Find("NativeHelper").GetComponent<NativeHelper>().getLocale().Split('_')[0];
			KartOptions.Instance.DefaultLanguage = system == "ko" || system == "ja" ? system : system == "zh" ? "zh_CN" : "en";
		}
		MENUScript.LANGUAGE = KartOptions.Instance.DefaultLanguage;
	}

	public static string Language()
	{
		return KartOptions.Instance.DefaultLanguage;
	}

	public static void SetStoreType()
	{
		STORE_TYPE = Native().CallStatic<int>("getStoreType");
	}

	public static void SetStoreKey()
	{
		Native().CallStatic("setStoreKey", STORE_TYPE);
	}

	/// <summary>
	/// The program version of the installed app, from the native side.
	/// </summary>
	public static void GetVersion()
	{
		string version = Native().CallStatic<string>("getAppVersion");
		if (!string.IsNullOrEmpty(version))
			KartOptions.Instance.ProgramVersion = version;
	}

	public static void SetDownloadAssetPath()
	{
		DownloadAssetPath = Application.persistentDataPath + "/assetbundles/";
	}

	public static bool IsIPodPlaying()
	{
		return false;
	}

	public static int IsLteService()
	{
		return lteService_;
	}

	public static int IsLteUse()
	{
		return lteUse_;
	}

	public static string cvtNum(int number)
	{
		return number.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}

	private static XmlDocument Parse(WWW www)
	{
		XmlDocument doc = new XmlDocument();
		if (www.error != null)
			Debug.LogError("iOSUtil: " + www.error);
		else
			doc.LoadXml(www.text);
		return doc;
	}

	private static string Node(XmlNode parent, string name, string fallback)
	{
		XmlNode node = parent.SelectSingleNode(".//" + name);
		return node != null ? node.InnerText.Trim() : fallback;
	}

	public static IEnumerator GetKartplusXml()
	{
		wwwKartVerURL = new WWW(HttpServerName + "kartplus.xml");
		yield return wwwKartVerURL;
	}

	/// <summary>
	/// Reads the version file: data, EULA and LTE versions; an app below AppVersion must update.
	/// </summary>
	public static void SetKartXmlData()
	{
		XmlDocument doc = Parse(wwwKartVerURL);
		sKartVersion = Node(doc, "Version", sKartVersion);
		cEulaVersion = Node(doc, "EulaVersion", cEulaVersion);
		cLteNoticeVersion = Node(doc, "LteNoticeVersion", cLteNoticeVersion);
		cLteAdsChace = Node(doc, "LteAdsChance", cLteAdsChace);
		lteService_ = int.Parse(Node(doc, "LteService", "0"));
		lteUse_ = int.Parse(Node(doc, "LteUse", "0"));
		isVersionNeedUp = Convert.ToSingle(Node(doc, "AppVersion", "0"), System.Globalization.CultureInfo.InvariantCulture) > Convert.ToSingle(KartOptions.Instance.ProgramVersion, System.Globalization.CultureInfo.InvariantCulture);
		isXMLParsingDone = 1;
	}

	public static IEnumerator GetAssetList()
	{
		wwwAssetListURL = new WWW(HttpServerName + sKartVersion + "/AssetList.xml");
		yield return wwwAssetListURL;
	}

	/// <summary>
	/// The bundles of this version and their sizes: &lt;Asset&gt;&lt;Name/&gt;&lt;Size/&gt;&lt;/Asset&gt;.
	/// </summary>
	public static void SetAssetList()
	{
		assetSizes_.Clear();
		foreach (XmlNode asset in Parse(wwwAssetListURL).GetElementsByTagName("Asset"))
			assetSizes_[Node(asset, "Name", "")] = UInt64.Parse(Node(asset, "Size", "0"));
	}

	public static IEnumerator StartNoticeXML()
	{
		wwwKartNoticeURL = new WWW(HttpServerName + "config/notice/notice-" + Language() + ".xml");
		yield return wwwKartNoticeURL;
	}

	/// <summary>
	/// The notice of the language: its version, the scrolling text and the pages that the native
	/// notice view shows from LocalNoticeDir; the pages are fetched again when the version changed.
	/// </summary>
	public static void SetNotice()
	{
		XmlDocument doc = Parse(wwwKartNoticeURL);
		noticeVersion_ = Node(doc, "Version", string.Empty);
		cKartNotice = cKartNoticeOld = Node(doc, "Text", null);
		noticePages_.Clear();
		foreach (XmlNode page in doc.GetElementsByTagName("Page"))
			noticePages_.Add(page.InnerText.Trim());
		NoticeNeedUpDate = noticeVersion_ != KartOptions.Instance.NoticeVersion || !Directory.Exists(LocalNoticeDir);
		NoticeDownLoadFinish = !NoticeNeedUpDate;
		isXMLParsingDone = 3;
	}

	public static IEnumerator DownloadNotice()
	{
		Directory.CreateDirectory(LocalNoticeDir);
		foreach (string page in noticePages_.ToArray())
		{
			string url = HttpServerName + "config/notice/" + Language() + "/" + page;
			WWW www = new WWW(url);
			yield return www;
			if (www.error != null)
				Debug.LogError("iOSUtil: " + url + ": " + www.error);
			else
				File.WriteAllBytes(Path.Combine(LocalNoticeDir, page), www.bytes);
		}
		KartOptions.Instance.NoticeVersion = noticeVersion_;
		NoticeDownLoadFinish = true;
	}

	public static IEnumerator GetCheckAssetListData()
	{
		wwwCheckAssetListURL = new WWW(HttpServerName + sKartVersion + "/CheckAssetList.xml");
		yield return wwwCheckAssetListURL;
	}

	/// <summary>
	/// The MD5 sum of each bundle: &lt;Asset&gt;&lt;Name/&gt;&lt;MD5/&gt;&lt;/Asset&gt;.
	/// </summary>
	public static void SetCheckAssetList()
	{
		assetMD5_.Clear();
		foreach (XmlNode asset in Parse(wwwCheckAssetListURL).GetElementsByTagName("Asset"))
			assetMD5_[Node(asset, "Name", "")] = Node(asset, "MD5", "").ToLowerInvariant();
	}

	/// <summary>
	/// Queues each listed bundle that is not in DownloadAssetPath or whose MD5 sum differs.
	/// </summary>
	public static void SetMD5MyFile()
	{
		newAssetList.Clear();
		Assertlength = 0;
		foreach (KeyValuePair<string, UInt64> asset in assetSizes_)
		{
			string file = Path.Combine(DownloadAssetPath, asset.Key);
			string md5;
			if (File.Exists(file) && (!assetMD5_.TryGetValue(asset.Key, out md5) || md5 == MD5Of(file)))
				continue;
			newAssetList.Add(asset.Key);
			Assertlength += asset.Value;
		}
		isXMLParsingDone = 5;
	}

	private static string MD5Of(string file)
	{
		using (MD5 md5 = MD5.Create())
			return Convert.ToHexString(md5.ComputeHash(File.ReadAllBytes(file))).ToLowerInvariant();
	}

	public static void CheckNewBundle()
	{
		MaxAssetDownCount = newAssetList.Count;
		isXMLParsingDone = 6;
	}

	/// <summary>
	/// Fetches one queued bundle into DownloadAssetPath and takes it off the queue.
	/// </summary>
	public static IEnumerator DownloadAssetBundle(string assetBundleName)
	{
		string url = HttpServerName + sKartVersion + "/assetbundles/" + assetBundleName;
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.LogError("iOSUtil: " + url + ": " + www.error);
		}
		else
		{
			Directory.CreateDirectory(DownloadAssetPath);
			File.WriteAllBytes(Path.Combine(DownloadAssetPath, assetBundleName), www.bytes);
		}
		newAssetList.Remove(assetBundleName);
		isDownloading = false;
	}

	/// <summary>
	/// Fetches definition i (the texts in the player's language), keeps it in LocalXmlDir and
	/// initialises its manager; nXmlFileCount counts the finished ones.
	/// </summary>
	public static IEnumerator GetXmlData(int i)
	{
		string name = XML_FILES[i];
		string path = i == 7 ? "i18n/" + Language() + "/" + name : name;
		string url = HttpServerName + sKartVersion + "/xml/" + path + ".xml";
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.LogError("iOSUtil: " + url + ": " + www.error);
		}
		else
		{
			Directory.CreateDirectory(LocalXmlDir);
			File.WriteAllText(Path.Combine(LocalXmlDir, name + ".xml"), www.text);
			TextAsset xml = new TextAsset(www.text);
			switch (i)
			{
				case 0: MenuAssetDefinitionManager.Instance.Initialize(xml); break;
				case 1: KartAssetDefinitionManager.Instance.Initialize(xml); break;
				case 2: ItemAssetDefinitionManager.Instance.Initialize(xml); break;
				case 3: TrackAssetDefinitionManager.Instance.Initialize(xml); break;
				case 4: CharacterAssetDefinitionManager.Instance.Initialize(xml); break;
				case 5: MissionAssetDefinitionManager.Instance.Initialize(xml); break;
				case 6: ShopAssetDefinitionManager.Instance.Initialize(xml); break;
				default: TextManager.Instance.Initialize(); break;
			}
		}
		++nXmlFileCount;
	}

	/// <summary>
	/// A definition file kept by GetXmlData.
	/// </summary>
	public static string FileToString(string fileName)
	{
		return File.ReadAllText(Path.Combine(LocalXmlDir, fileName));
	}

	/// <summary>
	/// Reads the saved photos (KartOptions.PhotoDir) back into the options.
	/// </summary>
	public static void GetAllPhoto()
	{
		if (Directory.Exists(KartOptions.PhotoDir))
			foreach (string file in Directory.GetFiles(KartOptions.PhotoDir))
			{
				long id;
				if (long.TryParse(Path.GetFileName(file), out id))
					KartOptions.Instance.AddPhoto(id, File.ReadAllBytes(file), false);
			}
		KartOptions.Instance.myPhotoString = KartOptions.Instance.GetPhoto(KartOptions.Instance.photoid, true);
	}

	/// <summary>
	/// After login: asks for the photo of each friend whose photo is not held yet.
	/// </summary>
	public static void CheckHeadPhoto()
	{
		foreach (GLoginPacket.SFriendsInfo friend in KartOptions.Instance.FriendsInfo)
		{
			if (friend.photeoid != 0 && KartOptions.Instance.GetPhoto(friend.photeoid, false).Length == 0
				&& !KartOptions.Instance.needgetphotoid.Contains(friend.photeoid))
				KartOptions.Instance.needgetphotoid.Add(friend.photeoid);
		}
	}
}
