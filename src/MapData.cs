/*
 * Holds map-side data: branch histories that tell whether two route positions lie on different
 * branches, and per-surface settings read from an XML text. SurfaceProperties.Initialize parses
 * the text once and makes a SurfaceProp from each child element. Each one is keyed by its tex
 * attribute, and GetSurfaceProperty looks entries up by that key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KartGame.KartSystems;
using System.IO;

public class BranchId
{
    private BranchIdElem[]  history_ = null;
    
    public BranchId() {}
    
    /// <summary>
    /// A size of zero or less leaves no history, which IsExclusive treats as never excluding;
    /// otherwise the first historySize entries are copied, so history must hold at least that many.
    /// </summary>
    public BranchId( BranchIdElem[] history, int historySize ) {
        if ( historySize <= 0 ) {
            this.history_ = null;
        } else {
            this.history_ = new BranchIdElem[ historySize ];
            System.Array.Copy( history, this.history_, historySize );
        }
    }
    
    /// <summary>
    /// Walks both histories in step up to the shorter length: the first differing node gives false,
    /// and a shared node with differing branches gives true. E.g. [3/0][5/1] vs [3/1] gives true,
    /// [3/0] vs [4/0] gives false, and a prefix of the other gives false.
    /// </summary>
    static public bool IsExclusive( BranchId lparam, BranchId rparam ) {
        if (    lparam.history_ == null
                || rparam.history_ == null )
        {
            return false;
        }
        int size = Math.Min( lparam.history_.Length, rparam.history_.Length );
        for ( int i = 0 ; i < size ; ++i ) {
            if ( lparam.history_[ i ].node_ != rparam.history_[ i ].node_ ) {
                return false;
            }
            if ( lparam.history_[ i ].branch_ != rparam.history_[ i ].branch_ ) {
                return true;
            }
        }
        return false;
    }
    
    public override string ToString() {
        if ( this.history_ == null ) {
            return "No Branch";
        } else {
            string str = string.Empty;
            for ( int i = 0 ; i < this.history_.Length ; ++i ) {
                str += string.Format( "[{0}/{1}]", this.history_[ i ].node_, this.history_[ i ].branch_ );
            }
            return str;
        }
    }
}

public class SurfaceProp {
	
	private string	tex_;
	private string	surface_;
	private string	dust_;
	private float	dustVel_;
	private string	sound_;
	private string	rail_;

	public SurfaceProp()
	{
	}

	public bool Load(XMLElement elem) {
		this.tex_ = elem.getStringAttribute("tex");
		this.surface_ = elem.getStringAttribute("surface");
		this.dust_ = elem.getStringAttribute("dust");
		this.dustVel_ = (float)elem.getDoubleAttribute("dustvel");
		this.sound_ = elem.getStringAttribute("sound");
		this.rail_ = elem.getStringAttribute("rail");
		Debug.Log("tex_:"+tex_);
		Debug.Log("tex_:"+tex_);
		Debug.Log("surface_:"+surface_);
		Debug.Log("dust_:"+dust_);
		Debug.Log("dustVel_:"+dustVel_);

		return true;
	}

	public string	Tex {
		get {
			return this.tex_;
		}
	}

	public string	Surface {
		get {
			return this.surface_;
		}
	}

	public string	Dust {
		get {
			return this.dust_;
		}
	}

	public float	DustVel {
		get {
			return this.dustVel_;
		}
	}

	public string	Sound {
		get {
			return this.sound_;
		}
	}

	public string	Rail {
		get {
			return this.rail_;
		}
	}
}

//路面ごとのプロパティ情報
public class SurfaceProperties {
	bool	isInitialized_ = false;
	
	public Dictionary<string, SurfaceProp>	assets_ = new Dictionary<string, SurfaceProp>();

	public SurfaceProperties()
	{
	}

	/// <summary>
	/// Runs only once; the flag is set even when textAsset is null, so a later call with real text
	/// loads nothing.
	/// </summary>
	public void Initialize(TextAsset textAsset) {
		if (this.isInitialized_) {
			return;
		}
		if (textAsset != null) {
			System.IO.StringReader	reader = new System.IO.StringReader(textAsset.text);

			if (reader != null)
			{
				XMLElement	elem = new XMLElement();
				elem.parseFromReader(reader);
				for (System.Collections.IEnumerator it = elem.getChildren ().GetEnumerator(); it.MoveNext();)
				{
					XMLElement	child = (XMLElement)it.Current;
					SurfaceProp	asset = new SurfaceProp();
					if (asset.Load(child)) {
						// Add throws on a tex already present, so a duplicate tex stops the load
						// there and the flag stays unset.
						this.assets_.Add(asset.Tex, asset);
					}
				}
				reader.Close();
			}
		}
		this.isInitialized_ = true;
	}
	

	public SurfaceProp GetSurfaceProperty(string tex) {
		// An unknown tex yields null rather than an exception.
		return this.assets_.ContainsKey(tex)? this.assets_[tex]: null;
	}

	public bool IsInitialized() { return this.isInitialized_; }
	
}
