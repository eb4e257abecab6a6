/*
 * Menu definition that keeps only the XML element after the base checks, so its values come
 * through GetXmlData. GetAssets adds the base name read from the Asset node.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuAssetDefinition : AssetDefinition
{
    protected XMLElement elem_;

    public MenuAssetDefinition() : base(AssetType.MENU)
    {
    }

    public override bool Initialize(XMLElement elem)
    {
        if (base.Initialize(elem) == false)
        {
            return false;
        }

        elem_ = elem;
          
        return true;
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
        return string.Format("ToString: ");
    }
}
