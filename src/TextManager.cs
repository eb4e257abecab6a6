/*
 * Loads localized text definitions from XML and serves them by type, id and attribute name.
 * Initialize reads TextDefinition either from Resources for MENUScript.LANGUAGE or from a file
 * through iOSUtil, and InitializeMemory reads the same format from a stream. Both walk the text
 * with TinyXmlReader and, for each Text element, store its Id, Name, Explain and Condition under
 * the key (Type, Id, attribute) in a KeyPairDictonary. The getValue overloads turn numeric
 * arguments into strings for that lookup and return "MissingText" when the key is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;

// TextManager는 Text Type과 idx를 지정해주면
// TextDefinition.xml을 뒤져서 text을 찾아서 리턴함.

// Text-Type과 Id + Attribute을 적으면됨.
public class TextManager
{
	public TextManager()
	{

	}

	public enum textType
	{
		menu = 99,
		help_item = 100,
		help_mode = 101,
		help_control = 102
	}

	public static TextManager instance_ = null;
	public static TextManager Instance
	{
		get
		{
			if(instance_ == null) 
			{
				instance_ = new TextManager();
			}

			return instance_;
		}
	}

	// Memory에 Loading하는 방식도 넣엉~
	public void InitializeMemory(MemoryStream ms)
	{
		// Disposing the StreamReader also closes ms, so the caller cannot reuse the stream
		// afterwards.
		using ( StreamReader sr = new StreamReader(ms) )
		{
			string wholestr = sr.ReadToEnd();
			
			TinyXmlReader xml = new TinyXmlReader(wholestr);
			
			// These locals live outside the loop, so a Text element lacking a child tag reuses the
			// value from the previous element; before any element the value is "0".
			string type 	= "0";
			string idx		= "0";
			
			// Text기준으로 판단하여 구한다.
			string strText = "0";
			string strExplain = "0";
			string strCondition = "0";

			while(xml.Read())
			{
				if(xml.isOpeningTag){}

				if(xml.tagName == "Text")
				{
					if(xml.isOpeningTag)
					{
						// Text라는 Tag가 나올때까지
						while(xml.Read("Text"))
						{
							if(xml.isOpeningTag)
							{
								if(xml.tagName == "Type")
								{
									type = (xml.content == string.Empty) ? "MissingText" : xml.content;
								}
								else if(xml.tagName == "Id")
								{
									idx = (xml.content == string.Empty) ? "MissingText" : xml.content;
								}
								else if(xml.tagName == "Name")
								{
									strText = (xml.content == string.Empty) ? "MissingText" : xml.content;
								}
								else if(xml.tagName == "Explain")
								{
									strExplain = (xml.content == string.Empty) ? "MissingText" : xml.content;									
								}
								else if(xml.tagName == "Condition")
								{
									strCondition = (xml.content == string.Empty) ? "MissingText" : xml.content;									
								}	
							}
						}
					
						// Assigning through the indexer overwrites, so a later element with the
						// same Type and Id replaces an earlier one.
						dict[type, idx, "Id"] = idx;
						dict[type, idx, "Name"] = strText;
						dict[type, idx, "Explain"] = strExplain;
						dict[type, idx, "Condition"] = strCondition;
					}
				}
			}
		}

	}

	public KeyPairDictonary<string,string,string,string> dict = new KeyPairDictonary<string, string, string, string>();	
	
	public void Initialize()
	{
        string wholeText = null;

        if (iOSUtil.bIsLocalLoad)
        {
            string s = string.Format("Xml/i18n/{0}/TextDefinition", MENUScript.LANGUAGE);
            TextAsset ta = (TextAsset)Resources.Load(s);

            // Resources.Load returns null for a missing asset, so reading ta.text then throws
            // NullReferenceException.
            wholeText = ta.text;
        }
        else
        {
            wholeText = iOSUtil.FileToString("TextDefinition.xml");
        }

		TinyXmlReader xml = new TinyXmlReader(wholeText);

        string type = "0";
		string idx		= "0";
		
		// Text기준으로 판단하여 구한다.
		string strText = "0";
		string strExplain = "0";
		string strCondition = "0";

        while (xml.Read())
        {
            if (xml.isOpeningTag) { }

            if (xml.tagName == "Text")
            {
                if (xml.isOpeningTag)
                {
                    // Text라는 Tag가 나올때까지
                    while (xml.Read("Text"))
                    {
                        if (xml.isOpeningTag)
                        {
                            if (xml.tagName == "Type")
                            {
                                // An empty tag body is stored as "MissingText", the same string
                                // getValue returns for absent keys.
                                type = (xml.content == string.Empty) ? "MissingText" : xml.content;
                            }
                            else if (xml.tagName == "Id")
                            {
                                idx = (xml.content == string.Empty) ? "MissingText" : xml.content;
                            }
                            else if (xml.tagName == "Name")
                            {
                                strText = (xml.content == string.Empty) ? "MissingText" : xml.content;
                            }
                            else if (xml.tagName == "Explain")
                            {
                                strExplain = (xml.content == string.Empty) ? "MissingText" : xml.content;
                            }
                            else if (xml.tagName == "Condition")
                            {
                                strCondition = (xml.content == string.Empty) ? "MissingText" : xml.content;
                            }
                        }
                    }

                    dict[type, idx, "Id"] = idx;
                    dict[type, idx, "Name"] = strText;
                    dict[type, idx, "Explain"] = strExplain;
                    dict[type, idx, "Condition"] = strCondition;
                }
            }
        }
	}

	public string getValue(int type, int idx, string attrName)
	{
        try
        {
            // Dictionary lookup throws KeyNotFoundException for an absent key; e.g.
            // getValue((int)textType.help_mode, 3, "Name") looks up ("101", "3", "Name") and, if
            // that entry is missing, logs and returns "MissingText".
            return dict[type.ToString(), idx.ToString(), attrName];
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception Error " +  ex.Message);
            Debug.LogError("there is no nodeValue in [textDefinition.xml] " + "type:" + type + " idx:" + idx + " attrName:" + attrName);
            return "MissingText";
        }
	}

	public string getValue(string type, string idx, string attrName)
	{
        try
        {
            return dict[type, idx, attrName];
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception Error " + ex.Message);
            Debug.LogError("there is no nodeValue in [textDefinition.xml] " + "type:" + type + " idx:" + idx + " attrName:" + attrName);
            return "MissingText";
        }
	}

    public string getValue(string type, int idx, string attrName)
    {
        try
        {
            return dict[type, idx.ToString(), attrName];
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception Error " + ex.Message);
            Debug.LogError("there is no nodeValue in [textDefinition.xml] " + "type:" + type + " idx:" + idx + " attrName:" + attrName);
            return "MissingText";
        }
    }

    public string getValue(int type, string idx, string attrName)
    {
        try
        {
            return dict[type.ToString(), idx, attrName];
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception Error " + ex.Message);
            Debug.LogError("there is no nodeValue in [textDefinition.xml] " + "type:" + type + " idx:" + idx + " attrName:" + attrName);
            return "MissingText";
        }
    }

	public string GetText(string str)
	{	
		// Returns its argument unchanged; no lookup is done.
		return str;
	}
}

/// <summary>
/// 3 keys dictonary
/// </summary>
public class KeyPairDictonary<Tkey1,Tkey2,Tkey3 ,Tvalue> : Dictionary<KeyPair<Tkey1,Tkey2,Tkey3>,Tvalue>
{
	public KeyPairDictonary()
	{
	}
	
    /// <summary>
    /// 3 keys access
    /// </summary>
    public Tvalue this[Tkey1 key1, Tkey2 key2, Tkey3 key3]
    {
        // Each access wraps the three keys in a new KeyPair, so lookup depends on KeyPair's value
        // equality rather than on reference identity.
        get { return this[new KeyPair<Tkey1, Tkey2, Tkey3>(key1, key2, key3)]; }
        set { this[new KeyPair<Tkey1, Tkey2, Tkey3>(key1, key2, key3)] = value; }
    }
    
}

// KeyPair class for dictionary key
public class KeyPair<Tkey1,Tkey2, Tkey3>
{
    public KeyPair(Tkey1 key1, Tkey2 key2, Tkey3 key3)
    {
        Key1 = key1;
        Key2 = key2;
		Key3 = key3;
    }

    public Tkey1 Key1 { get; set; }
    public Tkey2 Key2 { get; set; }
	public Tkey3 Key3 { get; set; }
    /// <summary>
    /// XORs key hash codes; pairs that are Equal always get the same hash, which the dictionary
    /// needs.
    /// </summary>
    public override int GetHashCode()
    {
        return Key1.GetHashCode() ^ Key2.GetHashCode() ^ Key2.GetHashCode();
    }

    /// <summary>
    /// Calls Equals on each of this pair's keys, so a null key here throws NullReferenceException.
    /// </summary>
    public override bool Equals(object obj)
    {
        var o = obj as KeyPair<Tkey1,Tkey2,Tkey3>;
        if (o == null) return false;
        return Key1.Equals(o.Key1) && Key2.Equals(o.Key2) && Key3.Equals(o.Key3);
    }
}

/// <summary>
/// Forward-only tag scanner: each Read moves to the next '&lt;' and sets tagName, isOpeningTag and,
/// for opening tags, the trimmed text up to the following '&lt;'. Attributes are skipped.
/// </summary>
public class TinyXmlReader
{
	private string xmlString = "";
    public string tagName = "";
    public string content = "";
    public bool isOpeningTag;

    /// <summary>
    /// Scan position; it starts at 0 and becomes -1 once no '&lt;' remains, after which Read always
    /// returns false.
    /// </summary>
    private int idx;
	
	public TinyXmlReader(string newXmlString)
    {
		xmlString = newXmlString;
    }
	
	// idx will be set to last '<' automatically for subsequent reads
	// returns false if nothing else to read
	private int IndexOf(char _c, int _i)
	{
		// Linear scan from _i; returns -1 when the char is absent or _i is past the end.
		for(int i = _i ; i < xmlString.Length;  ++i)
		{
			if(xmlString[i] == _c)
			{
				return i;
			}
		}	

		return -1;
	}

    public bool Read()
    {
        if(idx > -1)
        {
            idx = xmlString.IndexOf("<", idx);
        }
        if (idx == -1) // no more
        {
            return false;
        }

		idx++;
		int endIdx = IndexOf('>',idx);
		int spaceIdx = IndexOf(' ', idx);

		// The tag name ends at the first space or at '>', whichever comes first, so attributes and
		// a trailing " /" are dropped.
		if(spaceIdx == -1 || endIdx < spaceIdx)
			spaceIdx = endIdx;
		
		if(endIdx == -1)
			return false;
		
        // For "<Id> 7 </Id>": idx is 1, endIdx 3 and the first space 4, so tagName is "Id" and
        // content " 7 " is trimmed to "7"; the next Read finds "/Id" and reports closing tag Id.
        tagName = xmlString.Substring(idx, spaceIdx - idx);

        idx = endIdx;

        // For closing tags, content keeps its previous value.
        if (tagName.StartsWith("/"))
        {
            isOpeningTag = false;
            tagName = tagName.Remove(0, 1);
        }
        else // <$br /> wont have content
        {
            isOpeningTag = true;
        }

        // get content
        if (isOpeningTag)
        {
            int contentEndIdx = xmlString.IndexOf("<", idx);

            // An opening tag with no later '<' ends reading, even though tagName was already set.
            if (contentEndIdx == -1)
            {
                return false;
            }

            content = xmlString.Substring(idx + 1, contentEndIdx - idx - 1);
            content = content.Trim();
        }
        return true;
    }
	
	// will read until ending tag is found, or it will run out of xml to read at which case it returns false
	// you can still read tag arguments when it returns false
	public bool Read(string endingTag)
	{
		bool result = Read();
                                                                                                              
        // Only the closing form of endingTag stops the loop; any other tag, closing ones included,
        // still returns true.
        if (tagName == endingTag && !isOpeningTag)
        {
            result = false;
        }

        return result;
	}
}
