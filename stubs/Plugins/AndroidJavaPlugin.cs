// Stand-in for the Java side of the Android plugin classes that the game names to AndroidJavaClass: the engine's
// AndroidJavaClass.CallStatic calls these by the Java method name. Settings: GAME_HTTP_ROOT (web root URL),
// GAME_USER (sign-in user, see NXMP.cs), GAME_PHOTO (picture file the camera returns; none = cancelled).
using System;
using System.IO;
using NXMPUnity;
using UnityEngine;

public static class AndroidJavaPlugin
{
	/// <summary>The game's web root: GAME_HTTP_ROOT, else the file:// URL of stubs/webroot above the current or app folder.</summary>
	public static string getHttpIp()
	{
		string root = Environment.GetEnvironmentVariable("GAME_HTTP_ROOT");
		if (string.IsNullOrEmpty(root))
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null && root == null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "stubs", "webroot")))
						root = new Uri(Path.Combine(d.FullName, "stubs", "webroot")).AbsoluteUri;
		if (root == null) { Debug.LogError("getHttpIp: no GAME_HTTP_ROOT and no stubs/webroot"); return ""; }
		return root.EndsWith("/") ? root : root + "/";
	}

	/// <summary>What the device does at launch: reports the system's locale (LANG, as ko_KR) to the game's NativeHelper.</summary>
	public static void ReportLocale()
	{
		string locale = System.Globalization.CultureInfo.CurrentUICulture.Name.Replace('-', '_');
		NXMPCallback.Send("NativeHelper", "currentLocale", locale == "" ? "en_US" : locale);
	}

	public static void PushGameState(string state) { Debug.Log("native: game state " + state); }
	public static void acquireWakeLock() { Debug.Log("native: wake lock acquired"); }
	public static void releaseWakeLock() { Debug.Log("native: wake lock released"); }

	/// <summary>Prepares the asset cache folder; the package bundles no assets to copy.</summary>
	public static void firstcopyAssets(string cacheDir) { Directory.CreateDirectory(cacheDir); }

	/// <summary>The device's social app signs in the social stand-in's local user: its access token goes to the game's
	/// FBCallback (on NativeHelper, the object the native layer sends to) as FacebookLoginSuccess, else FacebookLoginFailure "false".</summary>
	public static void FacebookLogin()
	{
		string token = SocialService.AccessToken();
		if (token == null) NXMPCallback.Send("NativeHelper", "FacebookLoginFailure", "false");
		else NXMPCallback.Send("NativeHelper", "FacebookLoginSuccess", token);
	}

	public static void login360() { NXMP.NXMPAccount.SignIn(); }
	public static void LoginCenter() { NXMP.NXMPAccount.SignIn(); }

	/// <summary>The store's pay page: nothing is bought here.</summary>
	public static void ShowTxPayproxy() { Debug.Log("native: pay page closed, unpaid"); }

	/// <summary>The device's store: 1, the store id the product list is written for.</summary>
	public static int getStoreType() { return 1; }
	public static void setStoreKey(int storeType) { Debug.Log("native: store key for store " + storeType); }
	public static string getAppVersion() { return "1.0"; }

	public static void Alert(string message) { Debug.Log("native alert: " + message); }
	/// <summary>The store takes no payment here: every charge stays unpaid and nothing is granted.</summary>
	public static void ChargeRequest(string[] chargeInfo) { Debug.Log("native: charge " + string.Join("/", chargeInfo) + " refused, unpaid"); }
	/// <summary>The store lists no prices here, so no product info comes back.</summary>
	public static void ProductInfo(string[] productIds) { Debug.Log("native: no store prices for " + string.Join(",", productIds)); }
	public static void HideIndicator() { }
	public static void LockUserInteraction() { }
	public static void ShowAllNotice(string noticeDir) { Debug.Log("native: notices in " + noticeDir); }
	public static void ShowExitPopup() { Debug.Log("native: exit popup"); }

	public static void NXMPFriendListClose() { Debug.Log("native: friend list closed"); }
	public static void NXMPFriendProcessResult(bool success, string message) { Debug.Log("native: friend result " + success + " " + message); }
	public static void NXMPFriendListResult(int count, string friendsJson) { Debug.Log("native: friend list (" + count + ") " + friendsJson); }
	public static void Feedback() { Debug.Log("native: feedback page"); }
	public static void ShowPausePage() { Debug.Log("native: pause page"); }

	/// <summary>"takePhoto" returns the GAME_PHOTO picture to the photo panel as Base64; "takeSave" only logs.</summary>
	public static void TakePhoto(string action)
	{
		string file = Environment.GetEnvironmentVariable("GAME_PHOTO");
		if (action != "takePhoto" || string.IsNullOrEmpty(file) || !File.Exists(file)) { Debug.Log("native: " + action + ", no picture"); return; }
		NXMPCallback.Send("comp_photo(Clone)/_script", "SetTextureString", Convert.ToBase64String(File.ReadAllBytes(file)));
	}
}
