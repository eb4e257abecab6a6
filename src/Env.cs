using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;

/// <summary>
/// The device the game runs on. The game's servers may be on this machine, so an interface that is
/// up (the loopback too) counts as connected.
/// </summary>
public static class Env
{
	public static bool IsConnectedToInternet
	{
		get { return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up); }
	}

	public static bool IsDesktop
	{
		get { return Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer; }
	}
}
