/*
 * Shows popups by staging message data on msgBox and then spawning a named prefab through
 * MENUScript.playPrefab, with one lazily created instance serving all callers. The ShowMessageBox
 * overloads fill missing title, time and callback arguments with string.Empty, 0.0f and null, and
 * funnel into open. The purchase, versus and NXMP variants spawn their own prefabs instead. The
 * spawned object is remembered in goMsgBox and an optional MonoBehaviourEx in _delegate, and close
 * uses both to hide the box and notify the delegate.
 */
using UnityEngine;

public class popupManager
{
    // -------------------------------
    // Singleton
    // -------------------------------
    public static popupManager instance_ = null;
    public static class MessageType { public const int SINGLE = 2, CONFIRM = 2; }
    public static class MessageBoxType { public const int BT_OK = 2; }

    public static popupManager Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new popupManager();
            }

            return instance_;
        }
    }

    /// <summary>
    /// Only the most recent popup is held, since each open overwrites it, so close can hide only
    /// the last one spawned.
    /// </summary>
    GameObject goMsgBox = null;
    /// <summary>
    /// Set by the MonoBehaviourEx overloads and cleared by close right after its ClosePopupDelegate
    /// call, so each registration is notified at most once.
    /// </summary>
    MonoBehaviourEx _delegate = null;

    public void Initialize()
    {
        Debug.Log("popupManager >> Initialize");
    }

    public void Start() { }
    public void ShowMessageBox (int type, string msg) 										{ this.open (type, null, string.Empty, msg, 0.0f, null, null); }
    public void ShowMessageBox (int type, string msg, float time)							{ this.open (type, null, string.Empty, msg, time, null, null); }
    public void ShowMessageBox (MonoBehaviourEx del, int type, string msg)					{ _delegate = del; this.open (_delegate, type, null, string.Empty, msg, 0.0f); }
    public void ShowMessageBox (int type, string title, string msg) 						{ this.open (type, null, title, msg, 0.0f, null, null); }
    public void ShowMessageBox (int type, string title, string msg, float time) 			{ this.open (type, null, title, msg, time, null, null); }
    public void ShowMessageBox (int type, string title, string msg, string cback1)			{ this.open (type, null, title, msg, 0.0f, cback1, null); }
    /// <summary>
    /// Unlike the three-argument delegate overload, this goes through the seven-argument open,
    /// which never touches _delegate, so the delegate stored here still reaches close.
    /// </summary>
    public void ShowMessageBox (MonoBehaviourEx del, int type, string title, string msg)	{ _delegate = del; this.open (type, null, title, msg, 0.0f, null, null); }
    public void ShowMessageBox (int type, string title, string msg, string cback1, float time)	{ this.open (type, null, title, msg, time, cback1, null); }
    public void ShowMessageBox (int type, Object obj, string msg, float time, string cback1) { this.open (type, obj, string.Empty, msg, time, cback1, null); }
    public void ShowMessageBox (int type, string msg, float time, string cback1, string cback2) 	{ this.open (type, null, string.Empty, msg, time, cback1, cback2); }
    // PURCHASEPOPUP
    public void ShowPurchaseMessageBox (int type, string title, string msg, string cback1) { this.openForPurchase (type, null, title, msg, 0.0f, cback1, null); }
    public void ShowVSEventMessageBox ()	 { this.openForVSEvent (); }

    public void ShowNXMPMessageBox (int type, string msg) 									{ openNXMP (type, null, string.Empty, msg, 0.0f); }

    public void open (int type, Object obj, string title, string msg, float time, string cback1, string cback2)
    {
        msgBox.setMsg (type, obj, title, msg, time, cback1, cback2);
        goMsgBox = MENUScript.playPrefab ("msgBox");
    }

    public void open (MonoBehaviourEx _del, int type, Object obj, string title, string msg, float time)
    {
        _delegate = _del;
        msgBox.setMsg (type, obj, title, msg, time, null, null);
        goMsgBox = MENUScript.playPrefab ("msgBox");
    }
    
    // PURCHASEPOPUP
    public void openForPurchase (int type, Object obj, string title, string msg, float time, string cback1, string cback2)
    {
        msgBox.setMsg (type, obj, title, msg, time, cback1, cback2);
		goMsgBox = MENUScript.playPrefab ("msgBox2");
    }

    public void openForVSEvent()
    {
        // There is no setMsg call here, so the versus popup gets no text, title or callbacks from
        // this class.
        goMsgBox = MENUScript.playPrefab("popup_vs");
    }

    public void openNXMP (int type, Object obj, string title, string msg, float time)
    {
        msgBox.setMsg (type, obj, title, msg, time, null, null);
        goMsgBox = MENUScript.playPrefab ("msgBox_nxmp");
    }

    public void close (int type)
    {
		// Hides rather than destroys the box, and the null check covers close being called before
		// any popup was opened.
		if (goMsgBox != null)
        	goMsgBox.SetActive (false);

        if (_delegate != null)
        {
            _delegate.ClosePopupDelegate ();
            _delegate = null;
        }
    }
}
