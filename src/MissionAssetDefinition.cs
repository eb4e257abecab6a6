/*
 * Mission definition. After the base checks succeed, it reads Id and Asset and passes both raw
 * strings to RushProtectData before parsing the id. It keeps the element for node lookups.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionAssetDefinition : AssetDefinition
{
    protected int id_;
    protected string assetName_;
    protected XMLElement elem_;

    public MissionAssetDefinition() : base(AssetType.MISSION)
    {
    }

    public override bool Initialize(XMLElement elem)
    {
        if (base.Initialize(elem) == false)
        {
            return false;
        }

        string id = elem.getNodeValue("Id");
        string asset = elem.getNodeValue("Asset");

        // These are written before int.Parse runs, so an Id that isn't an integer still leaves the
        // strings stored. Each mission that is initialized overwrites the previous values.
        RushProtectData.Instance.encMissionID = id;
        RushProtectData.Instance.encMissionAsset = asset; 
        id_ = int.Parse(id);
        assetName_ = asset;
        elem_ = elem;

        return true;
    }

    public override string GetMainAsset()
    {
        return assetName_;
    }

    public override int GetAssetId()
    {
        return id_;
    }

    public override string GetXmlData(string nodeValue)
    {
        return elem_.getNodeValue(nodeValue);
    }

    public override void GetAssets(ref List<string> assetbundleList)
    {
        assetbundleList.Add(name_);
    }

    public override string ToString()
    {
        return string.Format("");
    }
	
}
