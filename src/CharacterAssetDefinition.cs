/*
 * Character definition. After the base checks succeed, it keeps the XML element for later lookups
 * by node name. It reads id, type, asset, Luzzi and RP, and sets the original colour id to 1.
 * GetAssets adds three bundle names built from the asset name.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAssetDefinition : AssetDefinition
{
    protected int id_;
    protected string type_;
    protected string assetName_;
    protected string characterName_;
    protected string luzzi_;
    protected string rp_;
    protected string bone_;
    protected string modeling_;
    protected string noani_;
    protected int orgColorId_;

    protected XMLElement elem_;

    public CharacterAssetDefinition()
        : base(AssetType.CHARACTER)
    {
    }
    public override bool Initialize(XMLElement elem)
    {
        if (base.Initialize(elem) == false)
        {
            return false;
        }

        elem_ = elem;

        // Id is parsed again although the base already stored it; GetAssetId returns this copy.
        id_ = int.Parse(elem.getNodeValue("Id"));
        type_ = elem.getNodeValue("Type");
        assetName_ = elem.getNodeValue("Asset");
        luzzi_ = elem.getNodeValue("Luzzi");
        rp_ = elem.getNodeValue("RP");
        orgColorId_ = 1;
        return true;
    }

    /// <summary>
    /// Reads any node from the stored element; before a successful Initialize, elem_ is null.
    /// </summary>
    public override string GetXmlData(string nodeValue)
    {
        return elem_.getNodeValue(nodeValue);
    }

    public override string GetMainAsset()
    {
        return assetName_;
    }

    public override int GetAssetId()
    {
        return id_;
    }

    /// <summary>
    /// For asset name X, this adds X_ani, X_00 and X_noani in that order. The formatted name always
    /// contains "_noani", so it is never empty and all three names are added.
    /// </summary>
    public override void GetAssets(ref List<string> assetbundleList)
    {
        string ani = string.Format("{0}_{1}", assetName_, "ani");
        assetbundleList.Add(ani);

        string main = string.Format("{0}_{1}", assetName_, "00");
        assetbundleList.Add(main);

        string noani = string.Format("{0}_{1}", assetName_, "noani");
        if (noani != string.Empty)
        {
            assetbundleList.Add(noani); 
        }
    }

    public int OrgColorId
    {
        get { return orgColorId_; }
    }

    public override string ToString()
    {
        return string.Format("{0}", name_);
    }
}
