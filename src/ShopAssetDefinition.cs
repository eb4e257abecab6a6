/*
 * Shop definition. After the base checks succeed, it parses the id, copies the asset name and
 * keeps the element so GetXmlData can read any other node. GetAssets adds the base name, and
 * ToString returns an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopAssetDefinition : AssetDefinition
{
    protected int id_;
    protected string assetName_;
    protected XMLElement elem_;

    public ShopAssetDefinition() : base(AssetType.SHOP)
    {
    }

    public override bool Initialize(XMLElement elem)
    {
        if (base.Initialize(elem) == false)
        {
            return false;
        }

        // An Id that isn't an integer throws before the element is stored, which leaves GetXmlData
        // without an element.
        id_ = int.Parse(elem.getNodeValue("Id"));
        assetName_ = elem.getNodeValue("Asset");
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
