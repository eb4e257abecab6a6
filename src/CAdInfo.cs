/*
 * Describes one banner by type, page name and icon, and checks whether the store given at
 * construction appears in its comma-separated store list. It also builds the banner's page and
 * icon addresses from the server name and the default language.
 */
using System;

public class CAdInfo
{
    public int nChanceEnd;
    public int nChanceStart;
    public string sType;
    public string sName;
    public string sStores;
    private string sStore;
    public string sIcon;

    public CAdInfo(string store)
    {
        sStore = store;
    }

    public bool IsShowStore()
    {
        bool bret = false;
        if(sStores != null)
        {
            // Split keeps spaces, so "a, b" yields " b", which matches only a store named with
            // that leading space; a null list means the banner is never shown.
            string[] strs = sStores.Split(',');
            foreach(var s in strs)
            {
                string ss = sStore;
                if(ss != null && ss.Equals(s))
                {
                    bret = true;
                }
            }
        }
        return bret;
    }

    public string GetUrl()
    {
        string url = null;
        // Returns null unless store, name and type are all non-empty, although the store itself
        // does not appear in the address.
        if (sStore != null && sStore.Length > 0 && sName != null && sName.Length > 0 && sType != null && sType.Length > 0)
        {
            url = string.Format(iOSUtil.HttpServerName + @"config/banner/" + sType + "/" + KartOptions.Instance.DefaultLanguage + "/" + sName + ".html");
        }

        return url;
    }

    public string GetIcon()
    {
        string url = null;
        // Only Bottom banners get an icon address, for example icon "x" gives the server name
        // followed by "config/banner/Bottom/", the language, and "/x.png".
        if(sType == "Bottom")
        {
            url = string.Format(iOSUtil.HttpServerName + @"config/banner/" + sType + "/" + KartOptions.Instance.DefaultLanguage + "/" + sIcon + ".png" );
        }
        return url;
    }
}
