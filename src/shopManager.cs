/*
 * Builds the shop catalogue from ShopAssetDefinitionManager rows and keeps it in one lazily
 * created shopManager. InitializeStore parses each row into a RushProduct and stores it in pDict
 * by product id. It also indexes on-sale products for the current store type by asset type and
 * display slot, and groups every product by asset type and asset name. Lookups scan pDict, so
 * InitializeStore must run first. RequestProductInfo sends the billing codes to
 * iOSEvent.ProductInfo, the static success callback writes returned prices onto pDict entries, and
 * the failure callback only clears bIsGetProductInfo.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.XPath;

public class RushProduct
{
    public RushProduct(){}
    /// <summary>
    /// Leaves storeID, PriceLocal and ForSale at their defaults, while InitializeStore uses the
    /// empty constructor and sets storeID and ForSale itself.
    /// </summary>
    public RushProduct(AssetType assetType_, int Id_, int ProductId_, string Asset_, RushItemUseType ItemType_, int Cnt_, int Period_,
                                                            RushCurrencyType Currency_, string Price_, string Billingcode_, int Display_)
    {
        assetType = assetType_;
        Id = Id_;
        ProductId = ProductId_;
        Asset = Asset_;
        ItemType = ItemType_;
        Cnt = Cnt_;
        Period = Period_;
        Currency = Currency_;
        Price = Price_;
        BillingCode = Billingcode_;
        Display = Display_;
    }

    public StoredType storeID { get; set; }
    public AssetType assetType{ get; set; }
    public int Id{ get; set; }
    public int ProductId{ get; set; }
    public string Asset{ get; set; }
    public RushItemUseType ItemType{ get; set; }
    public int Cnt{ get; set; }
    public int Period{ get; set; }

    public RushCurrencyType Currency{ get; set; }
    /// <summary>
    /// Starts as the Price column text and is replaced by the store price when
    /// RequestProductInfoSuccess matches this BillingCode.
    /// </summary>
    public string Price{ get; set; }
    public string BillingCode{ get; set; }
    public int Display{ get; set; }

    /// <summary>
    /// Set only by RequestProductInfoSuccess, from the currency field of the receipt entry.
    /// </summary>
    public string PriceLocal{ get; set; }

    /// <summary>
    /// True only when the Sale column is exactly "Y", so any other text, lowercase included, means
    /// not for sale.
    /// </summary>
    public bool ForSale{ get; set; }
}

public class shopManager
{
    // singleton
    public static shopManager instance_ = null;

    public static shopManager Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new shopManager();
            }

            return instance_;
        }
    }

    // 컬렉션 정렬(Array.Sort, List.Sort, Dictionary)
    public Dictionary<int, RushProduct> SortMyDictionaryByValue(Dictionary<int, RushProduct> myDict)
    {
        // Orders by key, not by product: keys 5, 1, 3 are re-added as 1, 3, 5 into a new
        // dictionary, and the input is left as it was.
        var myList = new List<KeyValuePair<int, RushProduct>>(myDict);
        myList.Sort(
       (firstPair, secondPair) => { return firstPair.Key.CompareTo(secondPair.Key); });

        Dictionary<int, RushProduct> result = new Dictionary<int, RushProduct>();

        foreach (KeyValuePair<int, RushProduct> val in myList)
        {
            result.Add(val.Key, val.Value);
        }

        return result;
    }

    /// <summary>
    /// Keyed by asset type, then asset name, then product id, since several products can share one
    /// asset name.
    /// </summary>
    public Dictionary<AssetType, Dictionary<string, Dictionary<int, RushProduct>>> productDict = new Dictionary<AssetType, Dictionary<string, Dictionary<int, RushProduct>>>();

    /// <summary>
    /// Holds one product per display slot for each asset type, and only on-sale products of the
    /// current store type.
    /// </summary>
    public Dictionary<AssetType, Dictionary<int, RushProduct>> productDisplayDict = new Dictionary<AssetType, Dictionary<int, RushProduct>>();
    public Dictionary<int, RushProduct> pDict = new Dictionary<int, RushProduct>();

    public static List<Product> Products = null;
    public Dictionary<int, RushProduct> productsToBuy;
    public RushItemInfo itemToBuy = new RushItemInfo();

	// The power packs' product ids, as comp_menuChallenge.addPower picks them by purchase count.
	public enum ePRODUCT { PPU_KDANG_TEST = 101, PPU_TWOKDANG_TEST, PPU_THREEKDANG_TEST, PPU_FOURKDANG_TEST }

	/// <summary>
	/// Starts true; the failure callback sets it false and a later success sets it true again.
	/// </summary>
	public static bool bIsGetProductInfo = true;

    public RushProduct productToProductID(int productId)
    {
        foreach (var value in pDict)
        {
            if (value.Value.ProductId == productId)
            {
                return value.Value;
            }
        }
        return null;
    }
    public RushProduct FindProduct(AssetType _assettype, int _assetid, RushItemUseType _usetype)
    {
        foreach (var value in pDict)
        {
            if (value.Value.assetType == _assettype &&
                    value.Value.Id == _assetid &&
                    value.Value.ItemType == _usetype)
            {
                return value.Value;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first match in pDict's enumeration order, because several products can share an
    /// asset name, or null when none match.
    /// </summary>
    public RushProduct productToAsset(string asset)
    {
        foreach (var value in pDict)
        {
            if (value.Value.Asset == asset)
            {
                return value.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Must run once, because a second call throws on the repeated Add of CHARACTER. A row whose
    /// Type is not CHARACTER, KART or ITEM throws KeyNotFoundException in the indexing below, and a
    /// non-numeric number column throws from int.Parse.
    /// </summary>
    public void InitializeStore()
    {
        productDisplayDict.Add(AssetType.CHARACTER, new Dictionary<int, RushProduct>());
        productDisplayDict.Add(AssetType.KART, new Dictionary<int, RushProduct>());
        productDisplayDict.Add(AssetType.ITEM, new Dictionary<int, RushProduct>());


        for (int i = 0; i < ShopAssetDefinitionManager.Instance.GetAssetCount (); ++i)
        {
            string bOnSale = ShopAssetDefinitionManager.Instance.GetXmlData ("Sale", i);

            RushProduct productInfo = new RushProduct();
            productInfo.storeID = (StoredType)int.Parse(ShopAssetDefinitionManager.Instance.GetXmlData("Storeid", i));
            productInfo.ProductId = int.Parse(ShopAssetDefinitionManager.Instance.GetXmlData("Productid", i));
            productInfo.assetType = (AssetType)int.Parse(ShopAssetDefinitionManager.Instance.GetXmlData("Type", i));
            productInfo.Id = int.Parse(ShopAssetDefinitionManager.Instance.GetXmlData("Id", i));
            productInfo.Asset = ShopAssetDefinitionManager.Instance.GetXmlData("Asset", i);
            productInfo.ItemType = (RushItemUseType)int.Parse(ShopAssetDefinitionManager.Instance.GetXmlData("Itemtype", i));
            productInfo.Cnt = int.Parse(ShopAssetDefinitionManager.Instance.GetXmlData("Cnt", i));
            productInfo.Period = int.Parse(ShopAssetDefinitionManager.Instance.GetXmlData("Period", i));
            productInfo.Price = ShopAssetDefinitionManager.Instance.GetXmlData("Price", i);
            productInfo.Currency = (RushCurrencyType)int.Parse(ShopAssetDefinitionManager.Instance.GetXmlData("Currency", i));
            productInfo.BillingCode = ShopAssetDefinitionManager.Instance.GetXmlData("Billingcode", i);
            productInfo.Display = int.Parse(ShopAssetDefinitionManager.Instance.GetXmlData("Display", i));
            productInfo.ForSale = bOnSale == "Y";

            // A Productid repeated across rows throws here, since ids are the pDict key.
            pDict.Add(productInfo.ProductId, productInfo);

            if (bOnSale == "Y")
            {
                // A slot is claimed only by a row whose storeID equals iOSUtil.STORE_TYPE. With
                // STORE_TYPE 2, rows for slot 3 with storeID 1 and then 2 leave the second row in
                // the slot, and any later storeID 2 row for slot 3 is dropped.
                if (!productDisplayDict[productInfo.assetType].ContainsKey(productInfo.Display))
                {
                    if (iOSUtil.STORE_TYPE == (int)productInfo.storeID)
                        productDisplayDict[productInfo.assetType].Add(productInfo.Display, productInfo);
                }
            }
        }

        productDict.Add(AssetType.CHARACTER, new Dictionary<string, Dictionary<int, RushProduct>>());
        productDict.Add(AssetType.KART, new Dictionary<string, Dictionary<int, RushProduct>>());
        productDict.Add(AssetType.ITEM, new Dictionary<string, Dictionary<int, RushProduct>>());

        // Unlike the display index, this grouping takes every product, whether for sale or not and
        // whatever its store.
        foreach (var value in pDict)
        {
            if (productDict[value.Value.assetType].ContainsKey(value.Value.Asset))
            {
                if (!productDict[value.Value.assetType][value.Value.Asset].ContainsKey(value.Value.ProductId))
                {
                    productDict[value.Value.assetType][value.Value.Asset].Add(value.Value.ProductId, value.Value);
                }
                else
                {
                    Debug.Log("product key exists");
                }
                
            }
            else
            {
                productDict[value.Value.assetType].Add(value.Value.Asset, new Dictionary<int, RushProduct>());
                productDict[value.Value.assetType][value.Value.Asset].Add(value.Value.ProductId, value.Value);
            }
        }
    }
    /// <summary>
    /// Takes the PriceLocale of the first entry in Products as the shop-wide value, and otherwise
    /// returns the localized MAIN_PRICE_TEXT string.
    /// </summary>
    public string GetCurrency()
    {
        if (Products != null && Products.Count > 0)
        {
            return Products[0].PriceLocale;
        }
        else
        {
            return MenuTextManager.Inst.GetText ("MAIN_PRICE_TEXT");
        }
    }
    /// <summary>
    /// Matches Product.ID against the billing code and returns string.Empty when Products is null
    /// or nothing matches.
    /// </summary>
    public string GetPrice(string billingCode)
    {
        if (Products != null)
        {
            foreach (Product product in Products)
            {
                if (product.ID.Equals(billingCode))
                {
                    return product.PriceString;
                }
            }
        }

        return string.Empty;
    }

    public void RequestProductInfo()
    {
        List<string> ids = new List<string>();

        foreach (var key in pDict.Keys)
        {
            RushProduct p = pDict[key];

            ids.Add(p.BillingCode);
        }

        iOSEvent.ProductInfo(ids.ToArray());

    }

    public static void RequestProductInfoFail(string code)
    {
        bIsGetProductInfo = false;
    }

    public static void RequestProductInfoSuccess(string receipt)
    {
        bIsGetProductInfo = true;

        Debug.Log("successfully requested product info : " + receipt);
        try
        {
            // Entries are separated by ';' and fields by '/'. For example, "A1/USD/0.99" gives the
            // product billed as A1 a Price of "0.99" and a PriceLocal of "USD".
            string[] codes = receipt.Split(';');

            for (int i = 0; i < codes.Length; ++i)
            {
                string[] value = codes[i].Split('/'); //code / currency / price

                foreach (var key in Instance.pDict.Keys)
                {
                    RushProduct p = Instance.pDict[key];

                    // A matching entry with fewer than three fields throws, and the catch then
                    // ends the whole loop, so earlier entries stay applied and later ones are
                    // skipped.
                    if (p.BillingCode.Equals(value[0]))
                    {
                        p.Price = value[2];
                        p.PriceLocal = value[1];
                        // Only the first product with this billing code is updated.
                        break;
                    }
                }

            }
        }
        catch (System.Exception e)
        {
            Debug.Log("RequestProductInfoSuccess : " + e.ToString());
        }
    }

}
