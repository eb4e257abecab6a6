/*
 * On first access, loads the strings text asset for MENUScript.LANGUAGE and maps each key=value
 * line, trimmed, to its value. Lines without exactly one '=' are skipped, a repeated key makes
 * Hashtable.Add throw, and GetText returns null for unknown keys.
 */
using UnityEngine;
using System;
using System.Collections;

public class SysTextManager
{
	private static SysTextManager manager_;
	private Hashtable msgs_ = new Hashtable();
	
	private SysTextManager()
	{
		string[] messageLines = ((TextAsset)Resources.Load("Xml/i18n/"+MENUScript.LANGUAGE+"/strings")).text.Split('\n');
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
	
	public static SysTextManager Inst
	{	
		get
		{
			if(manager_ == null)
			{
				manager_ = new SysTextManager();
			}
			
			return manager_;
		}
	}
	
	public string GetText(string msgid)
	{
		return ((string)msgs_[msgid]);
	}
}
