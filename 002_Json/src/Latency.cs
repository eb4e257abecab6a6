/*
 * Starts a ping to the fixed address when the object starts. In debug builds, each frame it shows
 * the target's IP and the difference between the static receiveTime and sendTime counters once the
 * ping has finished, and always tints the text green.
 */
using UnityEngine;
using System.Collections;

public class Latency : MonoBehaviour
{
	public static string ipToPing = "10.30.10.38";
	public static int sendTime = 0;
	public static int receiveTime = 0;
	Ping pingServer;
	// Use this for initialization
	void Start ()
	{
		pingServer = new Ping( ipToPing );
	}
	
	IEnumerator PingToServer()
	{
		while(!pingServer.isDone) yield break;
	}
	// Update is called once per frame
	void Update ()
	{
		int latency = receiveTime - sendTime;
		if(Debug.isDebugBuild)
		{
			if(pingServer.isDone)
				guiText.text = "Ping to : " + pingServer.ip + " - " + latency.ToString();
			
			guiText.material.color = Color.green;
		}
	}
}
