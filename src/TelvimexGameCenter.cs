/*
 * Each public static method logs a tagged message on every call, then forwards to its matching
 * protected method only when Application.platform reports the iPhone player. In the editor and on
 * every other platform, a call only writes the log line.
 */
using System.Xml.Serialization;

using UnityEngine;


/**
 * GameCenter class.
 */
public class TelvimexGameCenter : MonoBehaviour
{
	protected static void _connectGameCenter()
	{
	}

	protected static void _reportScore( int s, string c )
	{
	}

	protected static void _openLeaderBD()
	{
	}
	
	/**
	 * Public methods
	 */
	public static void connectGameCenter()
	{
		Debug.Log( "[GameCenter] connectGameCenter.........." );

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_connectGameCenter();
		}
	}
	
	public static void reportScore( int score, string category )
	{
		Debug.Log( "[GameCenter] reportScore ................" );
		
		// Score and category go through unchanged, with no check on either before forwarding.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_reportScore(score, category);
		}
	}
	public static void openLeaderBD()
	{
		Debug.Log( "[GameCenter] openLeaderBD.........." );
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_openLeaderBD();
		}
	}
}
