/*
 * Keeps an in-memory garage of owned characters, karts and items: one dictionary per asset type,
 * keyed by asset id, plus a purchase record dictionary also keyed by asset id, which is saved as
 * one delimited string in PlayerPrefs. Initialize must run first, because every other method
 * indexes myItems by asset type and would throw KeyNotFoundException without it. RefreshMyItemList
 * rebuilds the mission-granted items. LoadRushPurchasedProductList replays saved records through
 * AddShopItemToGarage, which merges counts and remaining amounts with the existing entry and then
 * updates both dictionaries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GarageManager 
{
	/// <summary>
	/// Backing field for RushPurchasedDict, created lazily on first read.
	/// </summary>
	private Dictionary<int, RushProductInfo> purchasedProductDict_;
	/// <summary>
	/// The inner dictionary is keyed by asset id, so each asset has at most one entry per type, and
	/// a later purchase replaces the earlier entry.
	/// </summary>
	public Dictionary<AssetType, Dictionary<int, RushItemInfo>> myItems = new Dictionary<AssetType, Dictionary<int, RushItemInfo>>();

	public static GarageManager instance_ = null;
	/// <summary>
	/// Lazy singleton with no locking; instance_ is public, so callers can also replace it.
	/// </summary>
	public static GarageManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new GarageManager();
			}

			return instance_;
		}
	}

	public void Initialize()
	{
		// Clearing first lets Initialize run again, as ClearRushPurchasedProductList does;
		// otherwise Add would throw ArgumentException on the existing keys.
		myItems.Clear();

		myItems.Add(AssetType.CHARACTER, new Dictionary<int, RushItemInfo>());
		myItems.Add(AssetType.KART, new Dictionary<int, RushItemInfo>());
		myItems.Add(AssetType.ITEM, new Dictionary<int, RushItemInfo>());

		RefreshMyItemList();
	}

	/// <summary>
	/// 현재 가지고있는 아이템을 갱신한다.
	/// </summary>
	public void RefreshMyItemList()
	{
		// Shop items are dropped too and only mission items are re-added below, so owned shop
		// items reappear only after LoadRushPurchasedProductList.
		myItems[AssetType.CHARACTER].Clear();
		myItems[AssetType.KART].Clear();
		myItems[AssetType.ITEM].Clear();

		AddMissionItemToGarage("dao");
		AddMissionItemToGarage("practice0");

		// Grants Reward1 for missions 0 to TotalClearedMission-1; with 3 cleared missions,
		// missions 0, 1 and 2 are rewarded.
		for (int i = 0; i < KartOptions.Instance.TotalClearedMission; ++i)
			AddMissionReward1ToGarage( i );
	}

	private string RushPurchasedListLocalPath
	{
		get
		{
			// Builds recordPath/ranking/plist.db and creates the ranking folder whenever the
			// property is read.
			string path = TelvimexUtil.recordPath;
			path = Path.Combine(path, "ranking");
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);

			return Path.Combine(path, "plist.db");
		}
	}

	/// <summary>
	/// 로컬위치에서 구매내역리스트를 초기화한다.
	/// </summary>
	public void ClearRushPurchasedProductList()
	{
		// Rebuilding myItems leaves only mission items, so shop items leave the garage before the
		// record dictionary and the stored key are cleared.
		Initialize();
		RushPurchasedDict.Clear();

		PlayerPrefs.DeleteKey("GarageInfo");
	}

	/// <summary>
	/// 구매내역 리스트를 로컬에 저장한다.
	/// </summary>
	/// <returns>저장 성공 여부</returns>
	public bool SaveRushPurchasedProductList()
	{
		try
		{
			// Records are concatenated in dictionary order with no separator added here, while the
			// loader splits on ';'.
			string cont = null;

			// ';' 단위로 1개의 구매내역을 저장한다. 구매내역 6개의 / 단위 구분자. purchaseId/productId/assetType/assetId/ItemType/remains

			// get all products key values...
			Dictionary<int, RushProductInfo>.KeyCollection values = RushPurchasedDict.Keys;
			foreach (int key in values)
			{
				cont += RushPurchasedDict[key].ToString();
			}

			PlayerPrefs.SetString("GarageInfo", cont);
		}
		catch (Exception exc)
		{
			Debug.Log("Garage Exception : " + exc.ToString());
		}

		// Returns true even after a caught exception; a failure only shows in the log.
		return true;
	}

	/// <summary>
	/// 로컬에 저장되어있는 구매내역을 불러온다.
	/// </summary>
	/// <returns>불러오기 성공여부</returns>
	public bool LoadRushPurchasedProductList()
	{
		try
		{
			string cont = PlayerPrefs.GetString("GarageInfo");

			// Unity's GetString returns an empty string for a missing key, so a first run skips
			// parsing.
			if (cont.Length > 0)
			{
				string[] items = cont.Split(';');
				// One buffer is reused for every record; AddShopItemToGarage builds its own
				// object, so no stored entry shares this instance.
				RushItemInfo iInfo = new RushItemInfo();

				foreach (string item in items)
				{
					if (item.Length <= 0)
						continue;
					
					string[] values = item.Split('/');
					// Records with fewer than six fields are skipped, and any fields after the
					// sixth are ignored.
					if (values.Length < 6)
						continue;
					
					// Index 3 is the asset id, the key of RushPurchasedDict. A malformed number
					// throws FormatException, and because the try surrounds the whole loop, the
					// remaining records are not loaded.
					int purchasedId = Convert.ToInt32(values[3]);
					RushProductInfo pInfo = null;                                                           
					if (!RushPurchasedDict.ContainsKey(purchasedId)) // pInfo가 없다면 생성 있다면 Get();
					{
						pInfo = new RushProductInfo();
					}
					else
					{
						pInfo = RushPurchasedDict[purchasedId];
					}
					
					iInfo.purchasedId_ = Convert.ToInt32(values[0]);
					iInfo.productId_ = Convert.ToInt32(values[1]);
					iInfo.assetType_ = (AssetType)Convert.ToInt32(values[2]);
					iInfo.assetId_ = purchasedId;
					iInfo.useType_ = (RushItemUseType)Convert.ToInt32(values[4]);
					iInfo.remains_ = Convert.ToInt32(values[5]);

					// The saved remains are stacked onto the current entry; for a consumable saved
					// with 5 and nothing owned, the garage ends with 5.
					AddShopItemToGarage(iInfo.purchasedId_, iInfo.productId_, iInfo.assetType_, iInfo.assetId_, iInfo.useType_, iInfo.remains_);

					// purchasedTime_ is set to the load time, not the original purchase time, and
					// only if the entry was added.
					SetLoginTime(iInfo.assetType_, iInfo.assetId_, DateTime.Now);
				}
			}
		}
		catch (Exception exc)
		{
			Debug.Log("Garage Exception : " + exc.ToString());
		}
		
		return true;
	}

	/// <summary>
	/// 구매내역을 담는 연관배열.
	/// </summary>
	public Dictionary<int, RushProductInfo> RushPurchasedDict
	{
		get
		{
			if (purchasedProductDict_ == null)
			{
				purchasedProductDict_ = new Dictionary<int, RushProductInfo>();
			}

			return purchasedProductDict_;
		}

		set
		{
			purchasedProductDict_ = value;
		}
	}

	/// <summary>
	/// 로그인 일자를 설정한다.
	/// </summary>
	/// <param name="assetType"></param>
	/// <param name="assetId"></param>
	/// <param name="time"></param>
	public void SetLoginTime(AssetType assetType, int assetId, System.DateTime time)
	{
		// Does nothing for an asset that isn't owned.
		if (myItems[assetType].ContainsKey(assetId))
		{
			myItems[assetType][assetId].purchasedTime_ = time;
		}
	}   

	public void AddShopItemToGarage(int purchaseId, int productId, AssetType assetType, int assetId, RushItemUseType useType, int nCount)
	{
		try
		{
			RushItemInfo iInfo = new RushItemInfo();
			RushProduct product = shopManager.Instance.pDict[productId];

			if (product == null)
			{
				Debug.Log("*************************************************************************************");
				Debug.Log("Could not find the product " + purchaseId + " Asset : " + assetType + " ID : " + assetId + " Please check XML");
				Debug.Log("*************************************************************************************");
				return;
			}

			// Asset id, asset type and use type come from the product definition; the caller's
			// assetType and assetId arguments are not used.
			iInfo.productId_ = product.ProductId;
			iInfo.assetId_ = product.Id;
			iInfo.assetType_ = product.assetType;
			iInfo.purchasedId_ = purchaseId;
			iInfo.asset_ = product.Asset;
			iInfo.type_ = RushItemType.SHOP_ITEM;
			iInfo.useType_ = product.ItemType;

			switch (product.ItemType)
			{
			// Permanent items always get 1, whatever nCount is.
			case RushItemUseType.USE_PERMANENT: // 영구구매의 경우 일단무조건 1
				iInfo.remains_ = 1;
				break;				
			case RushItemUseType.USE_CONSUMABLE: // 소모품류의 경우
				RushItemInfo temp2 = GetGarageItem(iInfo.assetType_, iInfo.assetId_);
                // Existing count 2 and remains 3 with nCount 5 give purchasedCnt 3 and remains 8.
                iInfo.purchasedCnt = 1 + HasGarageItemCnt(iInfo.assetType_, iInfo.assetId_);
                iInfo.remains_ = nCount + HasGarageItemRemain(iInfo.assetType_, iInfo.assetId_);
				break;
			case RushItemUseType.USE_SUBSCRIPTION: // 구독의 경우
				// 매달 1일로 지정 left days를 가져온다.
				if (product.Currency == RushCurrencyType.CURRENCY_MONTH_EVENT)
                {
					// nowTime is the 1st of this month and finishTime is 00:00 on the last day, so
					// a 30-day month gives 29 days, or 2,505,600 seconds. The remains are raised
					// to that if lower, and nCount is ignored.
					System.DateTime nowTime = new System.DateTime(System.DateTime.Now.Year, DateTime.Now.Month, 1);
					System.DateTime finishTime = nowTime.AddMonths(1).AddDays(-1);
					TimeSpan span1 = finishTime - nowTime;
					
					iInfo.remains_ = HasGarageItemRemain(iInfo.assetType_, iInfo.assetId_);
					
					if( iInfo.remains_ < span1.TotalSeconds )
						iInfo.remains_ = (int)span1.TotalSeconds;
				}
				else
				    iInfo.remains_ = nCount + HasGarageItemRemain(iInfo.assetType_, iInfo.assetId_);

				break;
			case RushItemUseType.USE_TREASURE:
				RushItemInfo temp3 = GetGarageItem(iInfo.assetType_, iInfo.assetId_);
                iInfo.purchasedCnt = 1 + HasGarageItemCnt(iInfo.assetType_, iInfo.assetId_);
                // Treasure stacks its count and remains the same way as consumables.
                iInfo.remains_ = nCount + HasGarageItemRemain(iInfo.assetType_, iInfo.assetId_);
				break;
			}

			// The whole entry is replaced; the stacking above is what carries the old counts
			// forward.
			if (myItems[iInfo.assetType_].ContainsKey(iInfo.assetId_))
			{
				myItems[iInfo.assetType_][iInfo.assetId_] = iInfo;
			}
			else
			{
				myItems[iInfo.assetType_].Add(iInfo.assetId_, iInfo);
			}

			// 이전에 구매되었음을 저장
			if (RushPurchasedDict.ContainsKey(iInfo.assetId_))
			{
				RushPurchasedDict[iInfo.assetId_].SetRushItemInfo(iInfo);
			}
			else
			{
				RushPurchasedDict.Add(iInfo.assetId_, new RushProductInfo(iInfo));
			}
		}
		catch (Exception exc)
		{
			// An exception here can leave myItems updated while the purchase record is not.
			Debug.LogError("ERROR : " + exc.ToString());
		}
	}

	public void AddMissionItemToGarage(string AssetName)
	{
		// Asset Type과 AssetName을 가지고..
		int asset_id = -1;
		AssetType asset_type = AssetType.CHARACTER;

		// 255 is treated as "not found". Characters are checked first, then karts, then items, so
		// a name defined in several managers resolves to the first match. Each manager that
		// matches is queried twice.
		if( CharacterAssetDefinitionManager.Instance.GetAssetIdByAssetName( AssetName ) != 255 )
		{
			asset_id = CharacterAssetDefinitionManager.Instance.GetAssetIdByAssetName( AssetName );
			asset_type = AssetType.CHARACTER;
		}
		else if( KartAssetDefinitionManager.Instance.GetAssetIdByAssetName( AssetName ) != 255 )
		{
			asset_id = KartAssetDefinitionManager.Instance.GetAssetIdByAssetName( AssetName );
			asset_type = AssetType.KART;
		}
		else if( ItemAssetDefinitionManager.Instance.GetAssetIdByAssetName( AssetName ) != 255 )
		{
			asset_id = ItemAssetDefinitionManager.Instance.GetAssetIdByAssetName( AssetName );
			asset_type = AssetType.ITEM;
		}

		// Names that match no manager add nothing.
		if (asset_id > -1)
		{
			RushItemInfo iInfo = new RushItemInfo();
			iInfo.assetId_ = asset_id;
			iInfo.asset_ = AssetName;            
			iInfo.assetType_ = asset_type;
			
			iInfo.productId_ = -1;
			iInfo.remains_ = 1;
			iInfo.type_ = RushItemType.MISSION_ITEM;
			iInfo.useType_ = RushItemUseType.USE_PERMANENT;

			// An existing entry, including a shop item with the same id, is kept, and the mission
			// item is discarded.
			if (myItems[asset_type].ContainsKey(asset_id))
			{
				Debug.Log("Key Already Exists");
			}
			else
			{
				myItems[asset_type].Add(asset_id, iInfo);
			}
		}
	}

	public RushItemInfo GetGarageItem(AssetType assetType, int assetId)
	{
		// Scans all values instead of indexing by id, and returns the first match or null.
		Dictionary<int, RushItemInfo>.Enumerator enumerator = myItems[assetType].GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value.assetType_ == assetType && enumerator.Current.Value.assetId_ == assetId)
			{
				return enumerator.Current.Value;
			}
		}

		return null;
	}

    public int HasGarageItemCnt(AssetType assetType, int assetId)
    {
		Dictionary<int, RushItemInfo>.Enumerator enumerator = myItems[assetType].GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value.assetType_ == assetType && enumerator.Current.Value.assetId_ == assetId)
			{
                return enumerator.Current.Value.purchasedCnt;
			}
		}

		// Returns 0 for an asset that isn't owned.
		return 0;
    }
	/// <summary>
	/// 가지고 있는 리모드 값(제한시간)을 가져온다.
	/// </summary>
	/// <param name="assetType"></param>
	/// <param name="assetId"></param>
	/// <returns></returns>
	public int HasGarageItemRemain(AssetType assetType, int assetId)
	{
		Dictionary<int, RushItemInfo>.Enumerator enumerator = myItems[assetType].GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.assetType_ == assetType && enumerator.Current.Value.assetId_ == assetId)
            {                              
                // A permanent item returns its remains even when they are 0 or less; other items
                // count only when positive, otherwise the result is 0.
                if (enumerator.Current.Value.useType_ == RushItemUseType.USE_PERMANENT)
                {
                    return enumerator.Current.Value.remains_;
                }                
                else if (enumerator.Current.Value.remains_ > 0)
                {
                    return enumerator.Current.Value.remains_;
                }
            }
        }
		
		
        return 0;
	}

	/// <summary>
	/// 아이템을 1개 소모한다.
	/// </summary>
	/// <param name="assetType"></param>
	/// <param name="assetId"></param>
	/// <returns></returns>
	public int UseGarageItem(AssetType assetType, int assetId)
	{
		Dictionary<int, RushItemInfo>.Enumerator enumerator = myItems[assetType].GetEnumerator();
		while (enumerator.MoveNext())
		{
			// Only consumables are decremented. A result of 0 can mean the last one was used, or
			// that nothing matched, so callers cannot tell these apart.
			if (enumerator.Current.Value.assetType_ == assetType && enumerator.Current.Value.assetId_ == assetId
				&& enumerator.Current.Value.useType_ == RushItemUseType.USE_CONSUMABLE)
            {                              		
				if ( enumerator.Current.Value.remains_ > 0)
				{
                    enumerator.Current.Value.remains_--;
					return enumerator.Current.Value.remains_;
				}
			}		
		}


		return 0;
    }

	public bool CanBuyItem(AssetType assetType, int assetId)
	{
		// Returns true for any input.
		return true;
	}

	/// <summary>
	/// 스토리 달성보상을 지급한다
	/// </summary>
	/// <param name="missionId"></param>
	public void AddMissionReward1ToGarage(int missionId)
	{
		try
		{
			string val = MissionAssetDefinitionManager.Instance.GetXmlData("Reward1", missionId);

			// Reward entries are comma-separated asset names, used as split without trimming. An
			// exception stops the remaining names from being granted.
			string[] values = val.Split(',');
			foreach (string value in values)
			{
				AddMissionItemToGarage(value);
			}
		}
		catch (Exception exc)
		{
			Debug.LogError("ERROR : " + exc.ToString());
		}
		
	}

	/// <summary>
	/// 획득보상을 지급한다
	/// </summary>
	/// <param name="missionId"></param>
	public void AddMissionReward2ToGarage(int missionId)
	{
		try
		{      
			// RefreshMyItemList replays only Reward1, so items granted here are not restored by a
			// refresh.
			string val = MissionAssetDefinitionManager.Instance.GetXmlData("Reward2", missionId);
			
			string[] values = val.Split(',');
			foreach (string value in values)
			{
				AddMissionItemToGarage(value);
          }
		}
        catch (Exception exc)
        {
            Debug.LogError("ERROR : " + exc.ToString());            
        }

	}
}
