/*
 * Shows a paged challenge list. Start resets to page one, sends a request message built with 0 and
 * 74, and caches the previous and next arrow buttons along with the sprites shown when those
 * directions are unusable. showChallengeList rebuilds the scroll list from getChallengeListPacket
 * and sets each arrow from the page position, while click_next and click_pre change the page and
 * request again. changeTo checks getAcceptChallengePacket before changeToAcceptChallenge destroys
 * this UI and fills comp_menuChallenge. Paging state lives in currentPage and pageCount, and Start
 * must assign the arrow fields before showChallengeList runs.
 */
using UnityEngine;

public class challengelist : MonoBehaviour
{
    /// <summary>
    /// One-based page number; it never drops below 1 because click_pre only decrements from 2 or
    /// more.
    /// </summary>
    public int currentPage;
    /// <summary>
    /// Reset to DEFAULTCOUNT on every page change, so the paging checks reduce to comparing
    /// groupcount with currentPage times DEFAULTCOUNT.
    /// </summary>
    public int pageCount;
    public static int DEFAULTCOUNT = 6;


    public UIScrollList list;
    private Component[] btnArray;

    UIButton arrowpre;
    UIButton arrownext;
    
    /// <summary>
    /// Placeholder sprites shown in place of an arrow button when that direction is unusable; each
    /// is always toggled opposite to its button.
    /// </summary>
    AutoSprite arrowprenouse;
    AutoSprite arrownextnouse;

    // Use this for initialization
    void Start()
    {
        currentPage = 1;
        pageCount = DEFAULTCOUNT;

        requestListInfo();
        
        
        
        
         // Searches the parent and all its descendants, inactive ones included, so arrows that sit
         // beside this script object and start hidden are still found.
         Component[] csArray = (transform.parent).gameObject.GetComponentsInChildren(typeof(AutoSprite), true);
         Component[] csArrayButton = (transform.parent).gameObject.GetComponentsInChildren(typeof(UIButton), true);
         
        for (int i = 0; i < csArray.Length; i++)
        {
            if (((Component)csArray[i]).name == "arrownextnouse")
            {
                arrownextnouse = (AutoSprite)csArray[i];
                arrownextnouse.gameObject.SetActive(true);
            }
            else if (((Component)csArray[i]).name == "arrowpreviousnouse")
            {
                arrowprenouse = (AutoSprite)csArray[i];
                arrowprenouse.gameObject.SetActive(true);
                
            }
           
        }
        // Both buttons start hidden, so no paging click is possible until showChallengeList
        // evaluates the page position.
        for (int i = 0; i < csArrayButton.Length; i++)
        {
            if (((Component)csArrayButton[i]).name == "arrownext")
            {
                arrownext = (UIButton)csArrayButton[i];
                arrownext.gameObject.SetActive(false);
            }
            else if (((Component)csArrayButton[i]).name == "arrowprevious")
            {
                arrowpre = (UIButton)csArrayButton[i];
                arrowpre.gameObject.SetActive(false);

            }

        }

    }

    private void requestListInfo()
    {
        MonoBehaviourMessage2Param<int, int> packet = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
        // The message carries no page number, so currentPage is used only by the arrow logic here.
        packet.Initialize(0, 74);
        MonoBehaviourExCenter.Instance.SendMessage(0, 1024, packet);
    
       
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Destroys the parent rather than only this component, so the whole list popup and its arrows
    /// go away.
    /// </summary>
    private void close()
    {

        TmpKartViewer.Instance.Show();
        Destroy(transform.parent.gameObject);

    }
    public void showChallengeList()
    {
        // Clearing first stops rows from a previous page piling up, since CreateItem appends one
        // row per call.
        list.ClearList(true);

        // Each row comes from the same prefab, which is loaded again on every pass; this loop
        // passes no data to the rows.
        int count = RushPacketFactory.Inst.getChallengeListPacket.listcount;
        for (int i = 0; i < count; i++)
        {
            string filename = string.Format("Prefabs/default/list/list_challenge_list");
            GameObject gameObject = (GameObject)Resources.Load(filename);
            list.CreateItem(gameObject);
        }

        // The previous arrow is usable only past page one; otherwise the placeholder sprite takes
        // its place.
        if (currentPage > 1)
        {
            arrowpre.gameObject.SetActive(true);
            arrowprenouse.gameObject.SetActive(false);
        
        }
        else
        {
            arrowpre.gameObject.SetActive(false);
            arrowprenouse.gameObject.SetActive(true);
            
        }
        
        
        // Counts the groups left after this page. With groupcount 14 on page 2 this gives 14 - 6 -
        // 6 = 2, so next is shown; on page 3 it gives 14 - 12 - 6 = -4, so the placeholder shows
        // instead.
        if (RushPacketFactory.Inst.getChallengeListPacket.groupcount - (currentPage - 1) * DEFAULTCOUNT - pageCount > 0)
        {
            arrownext.gameObject.SetActive(true);
            arrownextnouse.gameObject.SetActive(false);
        }
        else
        {
            arrownext.gameObject.SetActive(false);
            arrownextnouse.gameObject.SetActive(true);
          
        
        }

    }
    public void showListDetail()
    {
       
            // Reuses an existing detail popup by calling its init rather than creating a second
            // copy; the lookup goes by the clone's name path.
            if (GameObject.Find("challengelist_detail(Clone)/_script"))
            {

                GameObject.Find("challengelist_detail(Clone)/_script").GetComponent<challengelist_detail>().init();
            }
            else
            {
                string filename = string.Format("Prefabs/default/list/challengelist_detail");
                GameObject gameObject = (GameObject)Resources.Load(filename);
                GameObject.Instantiate(gameObject);
            }
      

        // The loading indicator is stopped in both branches, once the detail is on screen.
        RushUIManager.Instance.StopLoading("RoomCreate");
    }
    private void click_next()
    {
        // Uses the same remaining-group count as showChallengeList, so a click advances only when
        // the next arrow would be showing.
        int nextgroup = RushPacketFactory.Inst.getChallengeListPacket.groupcount - (currentPage - 1) * DEFAULTCOUNT - pageCount;
        
        if (nextgroup > 0)
        {
            currentPage++;
            pageCount = DEFAULTCOUNT;
            requestListInfo();
        }
    }
    private void click_pre()
    {
        if (currentPage > 1)
        {
            currentPage--;
            pageCount = DEFAULTCOUNT;
            requestListInfo();
        }
    }
    public void reqDetail()
    {
        MonoBehaviourMessage2Param<int, int> packet = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
        // Requests the challenge detail with 0 and 75; no group or index is put into the message.
        packet.Initialize(0, 75);
        MonoBehaviourExCenter.Instance.SendMessage(0, 1024, packet);
        
       
      
    }
    public void changeTo()
    {

        // isIn of 0 lets the accept go ahead unless hasAccept is already set; CHALLENGE_OVER and
        // any other value each get their own error box.
        if (RushPacketFactory.Inst.getAcceptChallengePacket.isIn==0)
        {
	        if (RushPacketFactory.Inst.getAcceptChallengePacket.hasAccept==false)
	        {
		        KartOptions.Instance.launchchallenge = false;
		        // Fills the result packet from the first acceptInfos entry, so that array must
		        // hold at least one element; -1 is passed as the third value.
		        RushPacketFactory.Inst.getAcceptChallengeResultPacket.initializeData(RushPacketFactory.Inst.getAcceptChallengePacket.groupId, 
				        RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[0].UserID,-1,RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[0].UserName);
		        
		        // changeToAcceptChallenge destroys the list's parent, but Unity destroys objects
		        // at the end of the frame, so the TmpKartViewer call below still runs.
		        changeToAcceptChallenge();
                
		        TmpKartViewer.Instance.Show();
		        
	        }else
	        {
		        popupManager.Instance.ShowMessageBox(2,SysTextManager.Inst.GetText("ACCEPT_ERROR"));   
	        }
        }
        else if (RushPacketFactory.Inst.getAcceptChallengePacket.isIn == AcceptChallengePacket.CHALLENGE_OVER)
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ACCEPT_ERROR_OVER"));
        
        }else
        {
            popupManager.Instance.ShowMessageBox(2, SysTextManager.Inst.GetText("ACCRPT_ERROR_WRONG"));
       
        }

        
    }
    public void changeToAcceptChallenge(){
		
        Destroy(transform.parent.gameObject);
		KartOptions.Instance.launchchallenge = false;
		// Assumes a comp_menuChallenge clone with a _script child exists; otherwise Find returns
		// null and the GetComponent call throws.
		comp_menuChallenge cm = GameObject.Find("comp_menuChallenge(Clone)/_script").GetComponent<comp_menuChallenge>();
		cm.btnText.Text = MenuTextManager.Inst.GetText("MENU_ACCEPT_CHALLENGE");
		cm.needpowerTip.gameObject.SetActive(false);
		// launchchallenge was just set to false, so the cancel label is shown and the challenge
		// tip is hidden.
		cm.cancelLable.gameObject.SetActive(!KartOptions.Instance.launchchallenge);
		cm.challengeTip.gameObject.SetActive(KartOptions.Instance.launchchallenge);
		
		cm.cancelText.Text = RushPacketFactory.Inst.getAcceptChallengeResultPacket.creatorName + SysTextManager.Inst.GetText("CHALLANGE_NAME");
        // gamemodel 0 selects the item-mode label and any other value selects the speed-mode
        // label.
        cm.model_text.Text = RushPacketFactory.Inst.getAcceptChallengePacket.gamemodel == 0 ? MenuTextManager.Inst.GetText("MENU_CHALLENGE_ITEM") : MenuTextManager.Inst.GetText("MENU_CHALLENGE_SPEED");
		int trackid = RushPacketFactory.Inst.getAcceptChallengePacket.gametrackid; ;
        cm.track_text.Text = TextManager.Instance.getValue((int)AssetType.TRACK, (int)RushPacketFactory.Inst.getAcceptChallengePacket.gametrackid, "Name");

		
		cm.why.gameObject.SetActive(false);
		
		int getcount = RushPacketFactory.Inst.getAcceptChallengePacket.groupCount;
		
		// Passes the accepted group's groupCount to MENUScript.listController together with 15.
		MENUScript.listController(15, getcount);

    }
}
