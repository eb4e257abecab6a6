/*
 * Track definition. After the base checks succeed, it reads Id, Asset and Maxlap, hands the raw
 * strings to RushProtectData like the mission definition does, and keeps the element for node
 * lookups. GetMedalTime reads the bronze, silver and gold times of a game mode from one node.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackAssetDefinition : AssetDefinition
{
	// One node a GameMode, in the enum's order: "bronze,silver,gold" finish times in seconds.
	private static readonly string[] MEDAL_NODES = { "ItemMedal", "SpeedMedal", "MissionMedal" };

	protected int id_;
	protected string assetName_;
	protected int maxLap_;
	protected XMLElement elem_;

	public TrackAssetDefinition() : base(AssetType.TRACK)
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
		string maxLap = elem.getNodeValue("Maxlap");
		RushProtectData.Instance.encTrackID = id;
		RushProtectData.Instance.encTrackName = asset;
		RushProtectData.Instance.encMaxLap = maxLap;
		id_ = int.Parse(id);
		assetName_ = asset;
		maxLap_ = int.Parse(maxLap);
		elem_ = elem;

		return true;
	}

	public float[] GetMedalTime(GameMode mode)
	{
		string[] values = elem_.getNodeValue(MEDAL_NODES[(int)mode]).Split(',');
		float[] times = new float[values.Length];
		for (int i = 0; i < values.Length; ++i)
		{
			times[i] = float.Parse(values[i], System.Globalization.CultureInfo.InvariantCulture);
		}
		return times;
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

	public int MaxLap
	{
		get { return maxLap_; }
	}
}
