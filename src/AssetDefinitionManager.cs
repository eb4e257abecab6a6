/*
 * Common logic of the asset definition managers. Initialize reads a definition XML text and makes
 * one definition from each child of its root, numbered in file order. Lookups go by that index,
 * by Id or by asset name; a name or id that is not found gives 255, an index out of range null.
 * Each manager registers under its asset type for the static GetAssetDefinition.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public abstract class AssetDefinitionManager
{
	public const int NOT_FOUND = 255;

	private static Dictionary<AssetType, AssetDefinitionManager> managers_ = new Dictionary<AssetType, AssetDefinitionManager>();

	protected List<AssetDefinition> assets_ = new List<AssetDefinition>();

	protected AssetDefinitionManager(AssetType type)
	{
		managers_[type] = this;
	}

	protected abstract AssetDefinition CreateDefinition();

	public static AssetDefinition GetAssetDefinition(AssetType type, int index)
	{
		return managers_[type].GetAssetDefinition(index);
	}

	public bool Initialize(TextAsset textAsset)
	{
		assets_.Clear();
		XMLElement root = new XMLElement();
		using (StringReader reader = new StringReader(textAsset.text))
		{
			root.parseFromReader(reader);
		}
		foreach (XMLElement child in root.getChildren())
		{
			AssetDefinition asset = CreateDefinition();
			if (asset.Initialize(child))
			{
				asset.Index = assets_.Count;
				assets_.Add(asset);
			}
		}
		return true;
	}

	public int GetAssetCount()
	{
		return assets_.Count;
	}

	public AssetDefinition GetAssetDefinition(int index)
	{
		return (index >= 0 && index < assets_.Count) ? assets_[index] : null;
	}

	protected AssetDefinition GetAssetDefinitionById(int id)
	{
		return assets_.Find(a => a.Id == id);
	}

	public int GetAssetId(int index)
	{
		AssetDefinition asset = GetAssetDefinition(index);
		return asset == null ? -1 : asset.Id;
	}

	public int GetAssetIndex(string assetName)
	{
		AssetDefinition asset = assets_.Find(a => a.Name == assetName);
		return asset == null ? NOT_FOUND : asset.Index;
	}

	public int GetAssetIndexById(int id)
	{
		AssetDefinition asset = GetAssetDefinitionById(id);
		return asset == null ? NOT_FOUND : asset.Index;
	}

	public int GetAssetIdByAssetName(string assetName)
	{
		AssetDefinition asset = assets_.Find(a => a.Name == assetName);
		return asset == null ? NOT_FOUND : asset.Id;
	}

	public string GetMainAsset(int index)
	{
		AssetDefinition asset = GetAssetDefinition(index);
		return asset == null ? null : asset.GetMainAsset();
	}

	public string GetXmlData(string nodeName, int index)
	{
		AssetDefinition asset = GetAssetDefinition(index);
		return asset == null ? null : asset.GetXmlData(nodeName);
	}

	public string GetXmlDataById(string nodeName, int id)
	{
		AssetDefinition asset = GetAssetDefinitionById(id);
		return asset == null ? null : asset.GetXmlData(nodeName);
	}

	public void GetAssets(int index, ref List<string> assetbundleList)
	{
		AssetDefinition asset = GetAssetDefinition(index);
		if (asset != null)
		{
			asset.GetAssets(ref assetbundleList);
		}
	}

	public void GetAssetsById(int id, ref List<string> assetbundleList)
	{
		AssetDefinition asset = GetAssetDefinitionById(id);
		if (asset != null)
		{
			asset.GetAssets(ref assetbundleList);
		}
	}
}
