// Stand-in for the platform sign-in SDK (NXMP, NXMPUnity, NXMPLoginRegs): signs in the local user named by the
// setting GAME_USER (default "player") with no password, keeps the access token in PlayerPrefs, and answers the
// game as the native SDK would, by object name and method name.
using System;
using UnityEngine;

namespace NXMP
{
	/// <summary>The sign-in service: the local user and the session token.</summary>
	public static class NXMPAccount
	{
		public static string UserName { get { return Environment.GetEnvironmentVariable("GAME_USER") is string u && u != "" ? u : "player"; } }

		/// <summary>Signs the user in and answers the menu stage with the token and the user id.</summary>
		public static void SignIn()
		{
			string user = UserName;
			PlayerPrefs.SetString(NXMPLoginRegs.LOGRES_KEY_ACCESS_TOKEN, user);
			PlayerPrefs.Save();
			Debug.Log("sign-in: " + user);
			NXMPUnity.NXMPCallback.Send("stage", "loginReturnToken", user);
			NXMPUnity.NXMPCallback.Send("stage", "login360Return", user);
		}

		public static void SignOut()
		{
			PlayerPrefs.DeleteKey(NXMPLoginRegs.LOGRES_KEY_ACCESS_TOKEN);
			PlayerPrefs.Save();
		}
	}
}

namespace NXMPUnity
{
	/// <summary>What UnitySendMessage does for the native side: calls a method by name on a named object.</summary>
	public static class NXMPCallback
	{
		public static void Send(string objectName, string method, object arg)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) { Debug.Log("native callback " + method + ": no object " + objectName); return; }
			go.SendMessage(method, arg);
		}
	}
}

/// <summary>The SDK's login component on the menu stage.</summary>
public class NXMPLoginRegs : MonoBehaviour
{
	public const string LOGRES_KEY_ACCESS_TOKEN = "NXMP_ACCESS_TOKEN";
	public const string LOGRES_KEY_PUSH_REGIST_ACCEPT = "NXMP_PUSH_REGIST_ACCEPT";

	public void StartCyletixLogin() { PlayerPrefs.SetString(LOGRES_KEY_ACCESS_TOKEN, NXMP.NXMPAccount.UserName); NXMPUnity.NXMPCallback.Send("stage", "loginReturnToken", NXMP.NXMPAccount.UserName); }
	public void CyletixLogout() { NXMP.NXMPAccount.SignOut(); }

	/// <summary>Hands the stored token of the signed-in user back to the stage.</summary>
	public void GetPrevUserInf()
	{
		string token = PlayerPrefs.GetString(LOGRES_KEY_ACCESS_TOKEN, "");
		if (token != "") NXMPUnity.NXMPCallback.Send("stage", "loginReturnToken", token);
	}

	public void RegistDevicePushFinish(string registrationId) { Debug.Log("push registration: " + registrationId); }
}
