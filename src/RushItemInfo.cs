using System;

/// <summary>
/// One item the player owns (garage) or is buying: its product and asset, purchase id and time,
/// how it is used and how much of it remains.
/// </summary>
public class RushItemInfo
{
    public int productId_;
    public int purchasedId_;
    public AssetType assetType_;
    public int assetId_;
    public string asset_;
    public RushItemType type_;
    public RushItemUseType useType_;
    public int remains_;
    public int purchasedCnt;
    public string price_;
    public DateTime purchasedTime_;
}
