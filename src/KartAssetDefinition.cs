/*
 * Kart definition. After the base checks succeed, it reads Id and Asset and keeps the element, so
 * the kart's values (MaxSpeed, Shadow, Grade ...) come through GetXmlData. GetAssets adds the base name.
 */
using UnityEngine;
using System.Collections.Generic;

public class KartAssetDefinition : AssetDefinition
{
	protected int id_;
	protected string assetName_;
	protected XMLElement elem_;

	public KartAssetDefinition() : base(AssetType.KART)
	{
	}

	public override bool Initialize(XMLElement elem)
	{
		if (base.Initialize(elem) == false)
		{
			return false;
		}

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
}
