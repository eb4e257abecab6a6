/*
 * On first access, reads the menu text asset for MENUScript.LANGUAGE into a Hashtable of trimmed
 * key=value pairs. A line with no '=' or several is ignored, a duplicate key throws from
 * Hashtable.Add, and a missing key makes GetText return null.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuTextManager{
	
	private static MenuTextManager manager_;
	private Hashtable msgs_ = new Hashtable();
	
	private MenuTextManager()
	{
		string[] messageLines = ((TextAsset)Resources.Load("Xml/i18n/"+MENUScript.LANGUAGE+"/menu")).text.Split('\n');
		string msgid = null;
		string msgstr = null;
		for (int i = 0; i < messageLines.Length; i++)
		{
			string[] providedText = messageLines[i].Split('=');
			if(providedText.Length == 2)
			{
				msgid = providedText[0].Trim();
				msgstr = providedText[1].Trim();
				msgs_.Add(msgid, msgstr);
			}
		}
	}
	
	public static MenuTextManager Inst
	{	
		get
		{
			if(manager_ == null)
			{
				manager_ = new MenuTextManager();
			}
			
			return manager_;
		}
	}
	
	public string GetText(string msgid)
	{
		return ((string)msgs_[msgid]);
	}
}
