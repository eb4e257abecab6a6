/*
 * Previews a kart with its character and items, where each change is rebuilt in two steps.
 * ChangeKartCharacter (and either SetResourceType, which forces a rebuild) only asks
 * ResourceLoader for the asset bundles the definition managers list and stores the wanted contents
 * in request_. Update then waits until ResourceLoader.IsDone, detaches the parts it may reuse,
 * regenerates the kart body, the character if it changed, and every item, and attaches them under
 * the prefab root. ViewElem snapshots are compared to decide what to regenerate. When the rebuild
 * is done, request_ becomes current_. The singleton Instance must exist first, because the public
 * methods check the static instance_.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A snapshot of what the viewer shows. The value 0xff in an item slot means nothing is equipped
/// there.
/// </summary>
class ViewElem
{
    /// <summary>
    /// A default ViewElem describes kart 0 and character 0, with all four item slots empty.
    /// </summary>
    public byte kart_ = 0;
    public byte character_ = 0;
    public int kartColor_ = 0;
    public int characterColor_ = 0;
    public byte itemHand_ = 0xff;
    public byte itemHead_ = 0xff;
    public byte itemFace_ = 0xff;
    public byte itemKart_ = 0xff;
    /// <summary>
    /// The plate defaults to 1, the same default as the kartPlate parameter of ChangeKartCharacter.
    /// </summary>
    public int kartPlate_ = 1;
    public int kartNumber_ = 0;
    public ViewElem()
    { }

    /// <summary>
    /// The order of the parameters differs from the order of the fields: the four item slots come
    /// before the two colors, so positional callers must follow this order.
    /// </summary>
    public ViewElem(byte kart, byte character, byte itemHand, byte itemHead, byte itemFace, byte itemKart, int kartColor, int characterColor, int kartPlate, int kartNumber)
    {
        kart_ = kart;
        character_ = character;
        itemHand_ = itemHand;
        itemHead_ = itemHead;
        itemFace_ = itemFace;
        itemKart_ = itemKart;
        kartColor_ = kartColor;
        characterColor_ = characterColor;
        kartPlate_ = kartPlate;
        kartNumber_ = kartNumber;
    }

    /// <summary>
    /// Compares all ten fields and dereferences e, so e must not be null. ChangeKartCharacter uses
    /// this to drop a request that equals what is already shown.
    /// </summary>
    public bool IsSameContents(ViewElem e)
    {
        return kart_ == e.kart_ && character_ == e.character_
            && itemHand_ == e.itemHand_ && itemHead_ == e.itemHead_
            && itemFace_ == e.itemFace_ && itemKart_ == e.itemKart_ && kartColor_ == e.kartColor_ && characterColor_ == e.characterColor_ && kartPlate_ == e.kartPlate_ && kartNumber_ == e.kartNumber_;
    }
    /// <summary>
    /// These fields decide whether the kart's gear has to be detached again. The kart body itself
    /// is rebuilt on every update anyway.
    /// </summary>
    public bool IsSameKart(ViewElem e)
    {
        return kart_ == e.kart_ && itemKart_ == e.itemKart_ && kartColor_ == e.kartColor_ && kartPlate_ == e.kartPlate_ && kartNumber_ == e.kartNumber_;
    }

    /// <summary>
    /// The five fields that belong to the character. When any of them differs, or an update is
    /// forced, Update destroys the character model and generates it again.
    /// </summary>
    public bool IsSameCharacter(ViewElem e)
    {
        return character_ == e.character_ && itemHand_ == e.itemHand_ && itemHead_ == e.itemHead_ && itemFace_ == e.itemFace_ && characterColor_ == e.characterColor_;
    }
}

/// <summary>
/// A singleton preview of a kart, its character and their items. Update rebuilds the models only
/// after ResourceLoader reports that the requested bundles have loaded.
/// </summary>
public class TmpKartViewer : MonoBehaviour
{
    /// <summary>
    /// current_ describes what is on screen and starts as the default ViewElem. request_ is
    /// non-null only while a change waits for its bundles to load, and Update moves it into
    /// current_.
    /// </summary>
    ViewElem current_ = new ViewElem();
    ViewElem request_ = null;
    /// <summary>
    /// Passed to AttachKartNCharacterItemEx in Update. ChangeKartCharacter sets it only when a kart
    /// item is given.
    /// </summary>
    string balloonName = string.Empty;
    /// <summary>
    /// The last local position given to ChngePos.
    /// </summary>
    Vector3 offset_ = Vector3.zero;

    ///////////////////////////////////////////////////////////////////////////
    // 各要素のTransform
    ///////////////////////////////////////////////////////////////////////////
    private Transform kartBodyRoot_;

    /// <summary>
    /// Each transform points at a generated object that Update destroys or detaches and then
    /// replaces during a rebuild.
    /// </summary>
    private Transform kartBodyTransform_;

    private Transform characterTransform_;

    private Transform itemHandGearTransform_;

    private Transform itemHeadBandTransform_;

    private Transform itemGoggleTransform_;

    private Transform itemKartGearTransform_;

    private float KartCharacterAngle;

    private ResourceType resourceType_;
    /// <summary>
    /// Set by either SetResourceType and cleared at the end of a rebuild in Update. While it is
    /// set, the kart gear is detached and the character is regenerated even if nothing differs.
    /// </summary>
    private bool isForcedUpdate_= false;

    public static TmpKartViewer instance_ = null;
    /// <summary>
    /// Creates the viewer lazily on first access. It instantiates the tmp_kart_viewer prefab from
    /// Resources and takes its TmpKartViewer component as the singleton.
    /// </summary>
    public static TmpKartViewer Instance
    {
        get
        {
            if ( instance_ == null )
            {
                GameObject obj = (GameObject)Object.Instantiate( Resources.Load( "Prefabs/tmp_kart_viewer" ) );
                Debug.Log( "Create TmpKartViewer Instance 11111" );

                if ( obj != null )
                {
                    Debug.Log( "Create TmpKartViewer Instance 22222" );
                    instance_ = obj.GetComponent<TmpKartViewer>();
                    if ( instance_ != null )
                    {
                        Debug.Log( "Create TmpKartViewer Instance 33333" );
                        // Keeps the viewer across scene loads, so the cached transforms stay
                        // valid.
                        DontDestroyOnLoad( instance_ );
                        GameObject robj = obj.transform.GetChild( 0 ).gameObject;
                        // The camera sits on the prefab's first child. Its pixel rectangle is the
                        // size of the screen, shifted by 288 pixels horizontally and -64
                        // vertically.
                        robj.camera.pixelRect = new Rect( 288, -64, Screen.width, Screen.height );

                        // The prefab root becomes the parent of the rig. Update passes it by ref
                        // to AttachKartNCharacterItemEx and relayers every transform under it.
                        instance_.kartBodyRoot_ = obj.transform;
                        if ( Debug.isDebugBuild )
                        {
                            Debug.Log( "Create TmpKartViewer Instance" );
                        }
                    }
                }
            }

            return instance_;
        }
    }

    /// <summary>
    /// Lets callers test for the singleton without creating it, which reading Instance would do.
    /// </summary>
    public static bool IsInstantiated()
    {
        return instance_ != null;
    }

    /// <summary>
    /// Collects the bundle names for the pending request, or for the current contents if there is
    /// none. Kart and character come first, then each item slot that is not 0xFF. Each name is
    /// requested with the mobile flag derived from rcType.
    /// </summary>
    public void SetResourceType( ResourceType rcType )
    {
        // ResourceLoaderがなければ作成
        resourceType_ = rcType;
        ResourceLoader.Instance.Initialize();

        // A pending request takes priority over what is currently shown, so its assets are the
        // ones loaded.
        ViewElem e = (request_ == null) ? current_ : request_;
        List<string> assets = new List<string>();
        Debug.Log("elem -  " + e.kart_ + " resource - " + assets.ToString());
        KartAssetDefinitionManager.Instance.GetAssets( e.kart_, ref assets );
        CharacterAssetDefinitionManager.Instance.GetAssets(e.character_, ref assets);
        if (e.itemFace_ != 0xFF)
        {
            ItemAssetDefinitionManager.Instance.GetAssets(e.itemFace_, ref assets);
        }
        if (e.itemHand_ != 0xFF)
        {
            ItemAssetDefinitionManager.Instance.GetAssets(e.itemHand_, ref assets);
        }
        if (e.itemHead_ != 0xFF)
        {
            ItemAssetDefinitionManager.Instance.GetAssets( e.itemHead_, ref assets );
        }
        if( e.itemKart_ != 0xFF )
        {
            ItemAssetDefinitionManager.Instance.GetAssets( e.itemKart_, ref assets );
        }
        foreach( string name in assets )
        {
            ResourceLoader.Instance.RequestAssetBundleByEditor( name, (resourceType_ == ResourceType.MOBILE) );
        }
        // Forces a full rebuild on the next completed load, even if the contents are unchanged.
        isForcedUpdate_ = true;
    }

    /// <summary>
    /// Same collection and request as the overload above, but it uses the resourceType_ stored
    /// earlier. If that overload was never called, this is the field's default enum value.
    /// </summary>
    public void SetResourceType()
    {
        // ResourceLoaderがなければ作成
        ResourceLoader.Instance.Initialize();

        ViewElem e = (request_ == null) ? current_ : request_;
        List<string> assets = new List<string>();
        KartAssetDefinitionManager.Instance.GetAssets(e.kart_, ref assets);
        CharacterAssetDefinitionManager.Instance.GetAssets(e.character_, ref assets);

        if (e.itemFace_ != 0xFF)
        {
            ItemAssetDefinitionManager.Instance.GetAssets(e.itemFace_, ref assets);
        }
        if (e.itemHand_ != 0xFF)
        {
            ItemAssetDefinitionManager.Instance.GetAssets(e.itemHand_, ref assets);
        }
        if (e.itemHead_ != 0xFF)
        {
            ItemAssetDefinitionManager.Instance.GetAssets(e.itemHead_, ref assets);
        }
        if (e.itemKart_ != 0xFF)
        {
            ItemAssetDefinitionManager.Instance.GetAssets(e.itemKart_, ref assets);
        }

        foreach (string name in assets)
        {
            ResourceLoader.Instance.RequestAssetBundleByEditor(name, (resourceType_ == ResourceType.MOBILE));
        }
        isForcedUpdate_ = true;
    }

    /// <summary>
    /// Deactivates the whole singleton hierarchy. If a character exists, its animation is started
    /// again afterwards.
    /// </summary>
    public void Hide()
        {
            if (TmpKartViewer.instance_ != null)
            {
                TmpKartViewer.instance_.gameObject.SetActiveRecursively(false);

                if (characterTransform_ != null)
                    characterTransform_.gameObject.animation.Play();
            }
        }

    /// <summary>
    /// Reactivates the singleton hierarchy that Hide turned off.
    /// </summary>
    public void Show()
        {
            if (TmpKartViewer.instance_ != null)
            {
                TmpKartViewer.instance_.gameObject.SetActiveRecursively(true);
            }
        }

    // キャラ、カートのデータを変更
    public void ChangeKartCharacter(byte kart, byte character, byte itemHand, byte itemHead, byte itemFace, byte itemKart, int kartColor = 0, int characterColor = 0, int kartPlate = 1, int kartNumber = 0)
        {
            // Does nothing until the singleton exists, so calls made before Instance is read are
            // lost.
            if (TmpKartViewer.instance_ == null)
                return;

            ViewElem e = new ViewElem(kart, character, itemHand, itemHead, itemFace, itemKart, kartColor, characterColor, kartPlate, kartNumber);
            // Requests that match what is shown are ignored, so no loads are queued for them.
            if (current_.IsSameContents(e))
            {
                request_ = null;
                return;
            }

            List<string> assets = new List<string>();
            // Kart and character assets are looked up by id here, whereas SetResourceType uses
            // GetAssets for them. Items use GetAssets in both places.
            KartAssetDefinitionManager.Instance.GetAssetsById( kart, ref assets );
            CharacterAssetDefinitionManager.Instance.GetAssetsById( character, ref assets );
            if( itemHand != 0xFF )
                ItemAssetDefinitionManager.Instance.GetAssets( itemHand, ref assets );
            if( itemHead != 0xFF )
                ItemAssetDefinitionManager.Instance.GetAssets( itemHead, ref assets );
            if( itemFace != 0xFF )
                ItemAssetDefinitionManager.Instance.GetAssets(itemFace, ref assets);
            if (itemKart != 0xFF)
            {
                ItemAssetDefinitionManager.Instance.GetAssets( itemKart, ref assets );
                balloonName = ItemAssetDefinitionManager.Instance.GetMainAsset( itemKart );
                Debug.Log("balloon Name is " + balloonName);
            }

            Debug.Log("changing KartCharacter Viewer : face - " + itemFace + " hand - " + itemHand + " head - " + itemHead + " kart - " + itemKart );
            foreach ( string name in assets )
            {
                // Uses the overload without the mobile flag, unlike SetResourceType.
                ResourceLoader.Instance.RequestAssetBundleByEditor( name );
            }

            // Only records the request here. The models are swapped in Update once loading has
            // finished.
            request_ = e;
        }

    // Moves the viewer to a screen's place, and back.
    public void ChngePos(Vector3 pos)
    {
        // The position is local, so it is relative to the viewer's parent, if there is one.
        offset_ = pos;
        transform.localPosition = offset_;
    }

    public void ResetPos()
    {
        ChngePos(Vector3.zero);
    }

    private void LateUpdate()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // A rebuild runs only when a change is pending or forced. Without one, only the mouse
        // rotation below runs.
        if (request_ != null || isForcedUpdate_)
        {
            // Until every requested bundle has loaded, request_ stays pending and this check
            // repeats on the following frames.
            if (ResourceLoader.Instance.IsDone())
            {
                if (characterTransform_ != null)
                {
                    // Detaches the reused objects before the kart is destroyed. Otherwise
                    // DestroyImmediate of the kart would take them with it.
                    characterTransform_.parent = null;
                    characterTransform_.localPosition = Vector3.zero;
                    characterTransform_.localRotation = Quaternion.identity;
                    characterTransform_.animation.Stop();
                }

                if (itemHeadBandTransform_ != null)
                {
                    itemHeadBandTransform_.parent = null;
                    itemHeadBandTransform_.localPosition = Vector3.zero;
                    itemHeadBandTransform_.localRotation = Quaternion.identity;
                }

                if (itemGoggleTransform_ != null)
                {
                    itemGoggleTransform_.parent = null;
                    itemGoggleTransform_.localPosition = Vector3.zero;
                    itemGoggleTransform_.localRotation = Quaternion.identity;
                }

                if (itemHandGearTransform_ != null)
                {
                    itemHandGearTransform_.parent = null;
                    itemHandGearTransform_.localPosition = Vector3.zero;
                    itemHandGearTransform_.localRotation = Quaternion.identity;
                }

                // Only a forced update gets here without a request, and it rebuilds what is
                // currently shown.
                if (request_ == null)
                {
                    request_ = current_;
                    Debug.Log( "Request is NULL" );
                }

                // The kart gear is detached only when the kart changes or the update is forced.
                if( !current_.IsSameKart( request_ ) || isForcedUpdate_ )
                {
    	            if (itemKartGearTransform_ != null)
        	   		{
                        itemKartGearTransform_.parent = null;
                        itemKartGearTransform_.localPosition = Vector3.zero;
                        itemKartGearTransform_.localRotation = Quaternion.identity;
                  }
                }

                if (kartBodyTransform_ != null)
                {
                    DestroyImmediate(kartBodyTransform_.gameObject);
                    kartBodyTransform_ = null;
                }
                // The kart body is rebuilt on every update, whatever has changed.
                kartBodyTransform_ = TelvimexUtil.GenerateKartById(request_.kart_).transform;
                kartBodyTransform_.position = new Vector3(0, 0, 0);
                kartBodyTransform_.Rotate(Vector3.up, 30);
                // Turns off the booster under each of the four port children. Only direct children
                // of the kart body are searched, and ports without a booster are skipped.
                foreach (Transform cst in kartBodyTransform_)
                {
                    if ((cst.name == "port0") || (cst.name == "port01") ||
                           (cst.name == "port02") || (cst.name == "port03"))
                    {
                        Transform booster = cst.Find("booster");
                        if (booster != null)
                            booster.gameObject.SetActiveRecursively(false);
                    }
                }

                // When the character is unchanged, the instance detached above is reused, and so
                // is its animation state apart from the Stop.
                if (!current_.IsSameCharacter( request_ ) || isForcedUpdate_)
                {
                    if( characterTransform_ != null )
                    {
                        DestroyImmediate( characterTransform_.gameObject );
                        characterTransform_ = null;
                    }

                    characterTransform_ = TelvimexUtil.GenerateCharacter(request_.character_).transform;

                }

                // Unlike the kart gear and the character, each of the four items is destroyed and
                // generated again on every rebuild. Writing the slot into current_ first has no
                // lasting effect, because current_ is replaced by request_ at the end.
                current_.itemHand_ = request_.itemHand_;
                if (itemHandGearTransform_ != null)
                {
                    DestroyImmediate(itemHandGearTransform_.gameObject);
                    itemHandGearTransform_ = null;
                }
                if (current_.itemHand_ != 0xFF)
                    itemHandGearTransform_ = TelvimexUtil.GenerateItem(current_.itemHand_).transform;

                current_.itemHead_ = request_.itemHead_;
                if (itemHeadBandTransform_ != null)
                {
                    DestroyImmediate(itemHeadBandTransform_.gameObject);
                    itemHeadBandTransform_ = null;
                }
                if (current_.itemHead_ != 0xFF)
                    itemHeadBandTransform_ = TelvimexUtil.GenerateItem(current_.itemHead_).transform;

                current_.itemFace_ = request_.itemFace_;
                if (itemGoggleTransform_ != null)
                {
                    DestroyImmediate(itemGoggleTransform_.gameObject);
                    itemGoggleTransform_ = null;
                }
                if (current_.itemFace_ != 0xFF)
                    itemGoggleTransform_ = TelvimexUtil.GenerateItem(current_.itemFace_).transform;

                current_.itemKart_ = request_.itemKart_;
                if (itemKartGearTransform_ != null)
                {
                    DestroyImmediate(itemKartGearTransform_.gameObject);
                    itemKartGearTransform_ = null;
                }
                if (current_.itemKart_ != 0xFF)
                    itemKartGearTransform_ = TelvimexUtil.GenerateItem(current_.itemKart_).transform;


                // Combines the root, the kart body, the character and the items into one rig.
                // Every transform is passed by ref, so the call can replace them.
                TelvimexUtil.AttachKartNCharacterItemEx(ref kartBodyRoot_, ref kartBodyTransform_, ref characterTransform_, ref itemHandGearTransform_, ref itemHeadBandTransform_, ref itemGoggleTransform_, ref itemKartGearTransform_, balloonName );
                Transform[] allChildren = kartBodyRoot_.GetComponentsInChildren<Transform>();
                
                foreach (Transform child in allChildren)
                {
                    // Moves the whole rig onto layer 10 so the viewer's camera can see it.
                    child.gameObject.layer = 10;
                }

                // characterTransform_ is set at this point, either reused from before or generated
                // above.
                characterTransform_.gameObject.animation.Play();


                // Stores the request as the current contents, so later requests are compared
                // against it.
                current_ = request_;
                // Clearing both flags lets the next Update skip the rebuild until another change
                // or SetResourceType call.
                request_ = null;
                isForcedUpdate_ = false;
            }
        }

        // Runs every frame, including frames where loading is still pending, as long as a kart
        // body exists. The angle accumulates from the 30 degrees set at creation.
        if ( Input.GetMouseButton( 0 ) && kartBodyTransform_ != null )
        {
            // While the left mouse button is held, horizontal mouse movement turns the kart around
            // the up axis.
            kartBodyTransform_.Rotate( Vector3.up * Input.GetAxis( "Mouse X" ) );
        }
    }
}
