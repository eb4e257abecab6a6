/*
 * Base for assets defined in XML. Initialize reads the Asset node into the name and the Id node
 * into the id. Subclasses call it first, then read their own nodes. The virtual getters return
 * empty, -1 or nothing until a subclass overrides them.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetDefinition
{
    public AssetType assetType_;
    protected string name_;
    protected int index_;
	protected int dj;


    private bool lock_ = true;

	
    public AssetDefinition(AssetType type)
    {
        assetType_ = type;
    }

    public virtual bool Initialize(XMLElement elem)
    {
        if (elem == null)
        {
            return false;
        }

        name_ = elem.getNodeValue("Asset");
        // An empty Asset node fails initialization. An Id value that isn't an integer makes
        // int.Parse throw.
        if (name_ == string.Empty)
        {
            Debug.LogError("No 'Asset' NODE");
            return false;
        }
		dj = int.Parse(elem.getNodeValue("Id"));
        return true;
    }

    public virtual string GetXmlData(string nodeValue) { return string.Empty; }
    public virtual string GetMainAsset() { return string.Empty; }
    public virtual int GetAssetId() { return -1; }
    public virtual void GetAssets(ref List<string> assetbundleList) { }

    public string Name
    {
        get { return name_; }
    }

    public int Id
    {
       get { return dj; }
       set { dj = value;}
    }

    public int Index
    {
       get { return index_; }
       set { index_ = value; }
    }
}
