/*
 * Holds the camp event data in one lazily created shared instance: the event time, attendance
 * figures, and per-camp win totals sized by tagCamp.CAMP_MAX, which popup_event reads.
 */
using UnityEngine;
using System;

public class EventManager {

	public enum tagCamp
	{
		RED		= 0,
		BLUE	= 1,
		CAMP_MAX,
	}	
	
	private static EventManager _instance = null;
	
	public static EventManager Instance 
	{
        get 
		{
        	if (_instance == null) 
            {
                _instance = new EventManager() ;
            }

        	return _instance;
    	}
	}
	public DateTime CampEventTime;
	public int AttendCount;
	public int[] CampTotalWin	= new int[(int) tagCamp.CAMP_MAX];
	public int[] AttendType = new int[7];
	public int[] AttendPids = new int[] {10000,10001,10002,10003,10004,10005,10006};

}
