/// <summary>
/// A purchased product as GarageManager keeps it; ToString gives its saved form,
/// "purchaseId/productId/assetType/assetId/useType/remains;".
/// </summary>
public class RushProductInfo
{
	private RushItemInfo info_;

	public RushProductInfo()
	{
	}

	public RushProductInfo(RushItemInfo info)
	{
		SetRushItemInfo(info);
	}

	public void SetRushItemInfo(RushItemInfo info)
	{
		info_ = info;
	}

	public override string ToString()
	{
		return string.Format("{0}/{1}/{2}/{3}/{4}/{5};", info_.purchasedId_, info_.productId_, (int)info_.assetType_,
			info_.assetId_, (int)info_.useType_, info_.remains_);
	}
}
