/*
 * Holds the kart definitions read from the kart definition XML (see AssetDefinitionManager).
 * GetRandomAsset adds the ids of karts of a grade, picked at random.
 */
using UnityEngine;
using System.Collections.Generic;

public class KartAssetDefinitionManager : AssetDefinitionManager
{
	public static KartAssetDefinitionManager instance_ = null;
	public static KartAssetDefinitionManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new KartAssetDefinitionManager();
			}
			return instance_;
		}
	}

	private KartAssetDefinitionManager() : base(AssetType.KART)
	{
	}

	protected override AssetDefinition CreateDefinition()
	{
		return new KartAssetDefinition();
	}

	// Adds count ids picked at random among the karts whose Grade node is grade; none when no kart has it.
	public void GetRandomAsset(int grade, int count, ref List<int> kartIdList)
	{
		List<AssetDefinition> graded = assets_.FindAll(a => a.GetXmlData("Grade") == grade.ToString());
		for (int i = 0; i < count && graded.Count > 0; ++i)
		{
			kartIdList.Add(graded[Random.Range(0, graded.Count)].Id);
		}
	}
}
