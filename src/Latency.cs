/*
 * Starts a ping to the fixed address when the object starts, noting the time it is sent (sendTime) and
 * the time its answer is seen (receiveTime), in milliseconds. In debug builds, each frame it shows the
 * target's IP and the round trip, receiveTime - sendTime, once the ping has finished, and always tints
 * the text green.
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
		sendTime = System.Environment.TickCount;
		pingServer = new Ping( ipToPing );
		StartCoroutine(PingToServer());
	}
	
	IEnumerator PingToServer()
	{
		while(!pingServer.isDone) yield return null;
		receiveTime = System.Environment.TickCount;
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
