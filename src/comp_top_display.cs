/*
 * Scrolls a one-line notice leftward and swaps in the next notice after each full pass. Start
 * picks the text from the circle queue, else the trigger queue, else the trimmed cKartNotice, and
 * places it at fRestartPos. When Update finds the text past fStartPos minus its width,
 * ChangeNotice stores the next text in iOSUtil.cKartNotice, clones this object and destroys this
 * one. The clone's Start then dequeues the same item that Update only peeked at.
 */
using UnityEngine;
using NXMPUnity;

public class comp_top_display : MonoBehaviour {
    SpriteText display_text;
    float fMaxWidth;
    public GameObject top_display;
    float fStartPos;
    /// <summary>
    /// Example: with fStartPos at 84.3 and a text 200 units wide, a pass runs from 350 until x
    /// drops below -115.7, which takes 583 frames at 0.8 per frame.
    /// </summary>
    float fRestartPos = 350f;
    /// <summary>
    /// This step is not scaled by deltaTime, so the scroll speed follows the frame rate.
    /// </summary>
    float fOneStep = 0.8f;
    bool isShow = false;

    public comp_top_display()
    {
    }

    private void Init()
         {
        GameObject referenceObject = this.gameObject;        
        // The true argument includes inactive children. If several children are named top_text,
        // the last one found wins; if none is, display_text stays null.
        var dispArray = referenceObject.GetComponentsInChildren(typeof(SpriteText), true);
        
        foreach (SpriteText spriteText in dispArray)
        {
            if (spriteText.name == "top_text")
            {
                display_text = spriteText;
                display_text = fontManager.changeFont(display_text, MENUScript.LANGUAGE, "normal");
            }
        }
    }

    void Start() {
        Init();
        if (iOSUtil.cKartNotice != null)
        {
            if (iOSUtil.cNoticeCircleList.Count > 0)
            {
                display_text.Text = iOSUtil.cNoticeCircleList.Dequeue();
            }
            else if (iOSUtil.cNoticeTriggerList.Count > 0)
            {
                display_text.Text = iOSUtil.cNoticeTriggerList.Dequeue();
            }
            else
            {
                display_text.Text = iOSUtil.cKartNotice.Trim();
            }
            // The width is measured after the text is set, so it belongs to this notice.
            fMaxWidth = display_text.renderer.bounds.size.x;
            display_text.transform.position = new Vector3(84.3f, 11.6f, 11.4f);
            fStartPos = display_text.transform.position.x;
            display_text.transform.position = new Vector3(fRestartPos, display_text.transform.position.y, display_text.transform.position.z);
        }
    }

    private void ChangeNotice(string _notice)
    {
        iOSUtil.cKartNotice = _notice;
        Object obj = Instantiate(this.gameObject);
        GameObject tempObj = obj as GameObject;
        tempObj.transform.position = this.gameObject.transform.position;
        tempObj.transform.parent = GameObject.Find("comp_cyletixBtn(Clone)").transform;
        Destroy(gameObject);
    }

    private void ChangeText(string _notice)
    {
        iOSUtil.cKartNotice = _notice;
        Object obj = Instantiate(this.gameObject);
        GameObject tempObj = obj as GameObject;
        tempObj.transform.parent = GameObject.Find("comp_cyletixBtn(Clone)").transform;
        Destroy(gameObject);
    }
    void Update() {
        display_text.transform.position = new Vector3(display_text.transform.position.x - fOneStep, display_text.transform.position.y, display_text.transform.position.z);
        if (display_text.transform.position.x < (fStartPos - fMaxWidth))
        {
            if (iOSUtil.cNoticeCircleList.Count > 0)
            {
                ChangeNotice(iOSUtil.cNoticeCircleList.Peek());
            }
            else if (iOSUtil.cNoticeTriggerList.Count > 0)
            {
                ChangeNotice(iOSUtil.cNoticeTriggerList.Peek());
            }
            else
            {
                // With both queues empty, a rebuild happens only when the shown text differs from
                // cKartNoticeOld; otherwise the same text simply restarts its pass.
                if (display_text.Text != iOSUtil.cKartNoticeOld)
                {
                    ChangeNotice(iOSUtil.cKartNoticeOld);
                }
            }
            // Destroy is deferred to the end of the frame, so this line still moves the object
            // that is being replaced.
            display_text.transform.position = new Vector3(fRestartPos, display_text.transform.position.y, display_text.transform.position.z);
        }
    }
}
