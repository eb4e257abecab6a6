using UnityEngine;

/// <summary>
/// Calls into the native side (the Android plugin class): alerts, the charge and product requests
/// of the store, the indicator, notices and the exit popup. Answers come back to NativeHelper.
/// </summary>
public static class iOSEvent
{
	private static void Native(string method, params object[] args)
	{
		AndroidJavaClass pluginClass = new AndroidJavaClass(iOSUtil.NATIVE_CLASS);
		pluginClass.CallStatic(method, args);
	}

	public static void Alert(string message)
	{
		Native("Alert", message);
	}

	public static void ChargeRequest(string[] chargeInfo)
	{
		Native("ChargeRequest", (object)chargeInfo);
	}

	public static void ProductInfo(string[] productIds)
	{
		Native("ProductInfo", (object)productIds);
	}

	public static void HideIndicator()
	{
		Native("HideIndicator");
	}

	public static void LockUserInteraction()
	{
		Native("LockUserInteraction");
	}

	public static void ShowAllNotice(string noticeDir)
	{
		Native("ShowAllNotice", noticeDir);
	}

	public static void ShowExitPopup()
	{
		Native("ShowExitPopup");
	}
}
