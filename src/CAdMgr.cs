/*
 * Holds one shared list of banner entries, reached through the lazily created Inst, and answers
 * counts and lists of those entries by their type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class CAdMgr
{
    static CAdMgr _instance;
    List<CAdInfo> _AdInfo = new List<CAdInfo>();
    public CAdMgr()
    {

    }
    public static CAdMgr Inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CAdMgr();
            }

            return _instance;
        }
    }

    public bool isExistAd(string stype)
    {
        return CountAd(stype) > 0;
    }

    public int CountAd(string sname)
    {
        int num = 0;
        foreach (var info in _AdInfo)
        {
            // String == compares ordinally and case-sensitively, so "bottom" does not match
            // "Bottom".
            if(info.sType == sname)
            {
                num++;
            }
        }
        return num;
    }
    public void AddInfo(CAdInfo info)
    {
        // CAdInfo does not override Equals, so this is a reference check: two separate objects
        // with identical fields are both stored.
        if (_AdInfo.Contains(info) == false)
        {
            _AdInfo.Add(info);
        }
    }

    public List<CAdInfo> GetAd(string sname)
    {
        // A new list is built on each call, so callers can change it without touching the stored
        // entries; an unknown type gives an empty list.
        List<CAdInfo> list = new List<CAdInfo>();
        foreach (var info in _AdInfo)
        {
            if (info.sType == sname)
            {
                list.Add(info);
            }
        }

        return list;
    }
}
