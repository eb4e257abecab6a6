/*
 * Item definition. After the base checks succeed, it reads the asset name, id, Wear text and four
 * numbers: Lucci, Rp, Def and Effect. It keeps the element for other node lookups. GetAssets
 * contributes only the base name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class ItemAssetDefinition : AssetDefinition
{
    protected int id_;
    protected string assetName_;
    protected string wear_;
    protected float lucci_;
    protected float rp_;
    protected float def_;
    protected float effect_;

    protected XMLElement elem_;

    public ItemAssetDefinition() : base(AssetType.ITEM) 
    {
    }

    public override bool Initialize(XMLElement elem)
    {
        if (base.Initialize(elem) == false)
        {
            return false;
        }

        elem_ = elem;

        assetName_ = elem.getNodeValue("Asset");
        id_ = int.Parse(elem.getNodeValue("Id"));
        wear_ = elem.getNodeValue("Wear");
        // All four values go through float.Parse. If any of these nodes is not numeric, Initialize
        // throws and the fields already read stay set.
        lucci_ = float.Parse(elem.getNodeValue("Lucci"), CultureInfo.InvariantCulture);
        rp_ = float.Parse(elem.getNodeValue("Rp"), CultureInfo.InvariantCulture);
        def_ = float.Parse(elem.getNodeValue("Def"), CultureInfo.InvariantCulture);
        effect_ = float.Parse(elem.getNodeValue("Effect"), CultureInfo.InvariantCulture);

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

    // RP, 기스티나 부스터 금액 체크를 위해
    // 애셋 정의에서 기스티나 금액 조회. GetMainAsset()과 유사함.
    public float GetAssetLucci()
    {
        return lucci_;
    }

    // RP, 기스티나 부스터 금액 체크를 위해
    // 애셋 정의에서 RP 금액 조회. GetMainAsset()과 유사함.
    public float GetAssetRP()
    {
        return rp_;
    }

    // RP 아이템 추가
    // 애셋 정의에서 def 금액 조회. GetMainAsset()과 유사함.
    public float GetAssetDef()
    {
        return def_;
    }

    // RP 아이템 추가
    // 애셋 정의에서 effect 금액 조회. GetMainAsset()과 유사함.
    public float GetAssetEffect()
    {
        return effect_;
    }

    public override string GetXmlData(string nodeValue)
    {
        // Reads any node from the stored element; before a successful Initialize, elem_ is null.
        return elem_.getNodeValue(nodeValue);
    }

    public override void GetAssets(ref List<string> assetbundleList)
    {
        // This adds the name the base read from the same Asset node, so it equals assetName_.
        assetbundleList.Add(name_);
    }

    public string Wear
    {
        get { return wear_; }
    }

    public override string ToString()
    {
        return string.Format("ToString: ");
    }
}
