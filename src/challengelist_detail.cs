/*
 * Shows one challenge's details from the packets held by RushPacketFactory: named text fields, up
 * to six round rows, and previous/next arrows that step between self-created entries of the list
 * packet. Start finds and hides the open challenge list, keeps its challengelist component in cl,
 * then calls init; challengelist.showListDetail calls init again on the open view instead of
 * creating a second one. click_pre and click_next store a new detailindex and send the request
 * through cl.reqDetail. backBtn shows the hidden list again and rebuilds its rows, while closeBtn
 * destroys both views and shows the kart viewer.
 */
using UnityEngine;

/// <summary>
/// Detail view of one challenge. It hides the challenge list while it is open and restores or
/// destroys that list on back or close.
/// </summary>
public class challengelist_detail : MonoBehaviour
{
    /// <summary>
    /// Root of the hidden challenge list; backBtn reactivates it and closeBtn destroys it.
    /// </summary>
    public GameObject go;
    /// <summary>
    /// List component that sends the detail requests for click_pre and click_next.
    /// </summary>
    public challengelist cl;


    /// <summary>
    /// Both arrays are searched again on every init, so rows or fields hidden earlier are found
    /// once more.
    /// </summary>
    private Component[] spriteTextArray;
    private Component[] autoSprite;
    /// <summary>
    /// Each arrow is a pair: a clickable button and a disabled-look sprite, and only one of each
    /// pair is shown.
    /// </summary>
    UIButton arrowpre;
    UIButton arrownext;

    AutoSprite arrowprenouse;
    AutoSprite arrownextnouse;




    // Use this for initialization
    void Start()
    {
        // The list is kept in go, not destroyed, so backBtn can show it again.
        go = GameObject.Find("challengelist(Clone)");
        // Needs an active "challengelist(Clone)" object, since GameObject.Find skips inactive
        // ones; a refresh through init does not rerun Start, so the list being hidden by then does
        // not matter.
        cl = go.GetComponentInChildren<challengelist>();
        // Deactivated only after cl is taken, so the list keeps its state for backBtn.
        go.SetActive(false);

        init();


    }

    /// <summary>
    /// Re-run on every detail reply, so it rewrites every field and resets the arrows each time.
    /// </summary>
    public void init()
    {

        
         // The true argument includes inactive children, so fields under hidden parents are filled
         // as well.
         spriteTextArray = (transform.parent).gameObject.GetComponentsInChildren(typeof(SpriteText), true);
        for (int i = 0; i < spriteTextArray.Length; i++)
        {
            // Each field has its own catch, so one bad value leaves the other fields filled.
            try
            {
                if (((Component)spriteTextArray[i]).name == "name")
                {
                    ((SpriteText)spriteTextArray[i]).Text = RushPacketFactory.Inst.getChallengeListPacket.listInfos[RushPacketFactory.Inst.getChallengeListDetailPacket.detailindex].grougName;
                }
                else if (((Component)spriteTextArray[i]).name == "sumaword")
                {
                    ((SpriteText)spriteTextArray[i]).Text = RushPacketFactory.Inst.getChallengeListDetailPacket.awordscore.ToString(); ;
                }
                else if (((Component)spriteTextArray[i]).name == "sumscore")
                {
                    ((SpriteText)spriteTextArray[i]).Text = RushPacketFactory.Inst.getChallengeListDetailPacket.rankscore.ToString(); ;
                }
                else if (((Component)spriteTextArray[i]).name == "mapdetail")
                {

                    
                    // The map id goes through two lookups, an asset name from the XML data and
                    // then its asset id, before the localized track name is read.
                    string trackID = MissionAssetDefinitionManager.Instance.GetXmlData("Asset", RushPacketFactory.Inst.getChallengeListDetailPacket.mapID);
                    int trackasset = MissionAssetDefinitionManager.Instance.GetAssetIdByAssetName(trackID);
                    ((SpriteText)spriteTextArray[i]).Text = TextManager.Instance.getValue((int)AssetType.TRACK, trackasset, "Name");
                }
                else if (((Component)spriteTextArray[i]).name == "totalscore")
                {
                    ((SpriteText)spriteTextArray[i]).Text = RushPacketFactory.Inst.getChallengeListDetailPacket.totalscore.ToString();
                }
                else if (((Component)spriteTextArray[i]).name == "timedetail")
                {
                    int time = RushPacketFactory.Inst.getChallengeListDetailPacket.remaindTime;
                    // The remaining time is in seconds: 7500 gives 2 hours 5 minutes; under an
                    // hour, only minutes are shown.
                    int hour = time / 3600;


                    // Leftover seconds are dropped: 7559 seconds still shows 2 hours 5 minutes,
                    // and 59 seconds shows 0 minutes.
                    int min = (time - (hour * 3600)) / 60;
                    ((SpriteText)spriteTextArray[i]).Text =
                        (hour > 0 ? hour + SysTextManager.Inst.GetText("HOURS") : string.Empty) +
                        min + SysTextManager.Inst.GetText("MINUTES");
                }
                else if (((Component)spriteTextArray[i]).name == "modeldetail")
                {
                    ((SpriteText)spriteTextArray[i]).Text = RushPacketFactory.Inst.getChallengeListDetailPacket.model == 0 ? MenuTextManager.Inst.GetText("MENU_CHALLENGE_ITEM") : MenuTextManager.Inst.GetText("MENU_CHALLENGE_SPEED");
                }
               
            }
            catch (System.Exception e)
            {

                Debug.LogError("ERROR : " + e.ToString());
            }
        }

       

        // Every Transform, active or not, is collected, so a row hidden by an earlier init is
        // found and reactivated before the count test.
        autoSprite = (transform.parent).gameObject.GetComponentsInChildren(typeof(Transform), true);


        for (int i = 0; i < autoSprite.Length; i++)
        {
            // This local hides the component's own transform only inside the loop; later uses of
            // transform.parent read the member again.
            Transform transform = (Transform)autoSprite[i];
            if (((Component)transform).name == "title1" || ((Component)transform).name == "title2" ||
                ((Component)transform).name == "title3" || ((Component)transform).name == "title4" ||
                ((Component)transform).name == "title5" || ((Component)transform).name == "title6")
            {
                // Rows title1 to title6 map to detail entries 0 to 5; rows past the entry count
                // are hidden.
                int index = int.Parse(((Component)transform).name.Substring(5));
                ((Component)transform).gameObject.SetActive(true);
                // With 4 detail entries, title5 and title6 are hidden and title4 reads entry 3.
                if (index > RushPacketFactory.Inst.getChallengeListDetailPacket.ChallegelistDetails.Count)
                {
                    ((Component)transform).gameObject.SetActive(false);
                }
                else
                {



                    // Text fields are looked up under each row, so same-named fields in other rows
                    // are untouched.
                    Component[] ui = ((Component)transform).gameObject.GetComponentsInChildren(typeof(SpriteText), true);
                    Debug.Log("dsetttttew");
                    for (int j = 0; j < ui.Length; j++)
                    {
                        if (((Component)ui[j]).name == "accepter")
                        {
                            ((SpriteText)ui[j]).Text = RushPacketFactory.Inst.getChallengeListDetailPacket.ChallegelistDetails[index - 1].round.ToString();
                        }
                        else if (((Component)ui[j]).name == "rank")
                        {
                            // Rows whose acceptor equals the default user name show empty rank
                            // and name text.
                            if (RushPacketFactory.Inst.getChallengeListDetailPacket.ChallegelistDetails[index - 1].acceptor != KartOptions.Instance.DefaultUserName)
                            {
                                ((SpriteText)ui[j]).Text = RushPacketFactory.Inst.getChallengeListDetailPacket.ChallegelistDetails[index - 1].award.ToString();
                            }
                            else
                            {
                                ((SpriteText)ui[j]).Text = string.Empty;
                            }
                        }
                        else if (((Component)ui[j]).name == "score")
                        {
                            // The same default-user test as the rank field, so both texts are
                            // filled or both are blank.
                            if (RushPacketFactory.Inst.getChallengeListDetailPacket.ChallegelistDetails[index - 1].acceptor != KartOptions.Instance.DefaultUserName)
                            {
                                ((SpriteText)ui[j]).Text = RushPacketFactory.Inst.getChallengeListDetailPacket.ChallegelistDetails[index - 1].acceptor;
                            }
                            else
                            {
                                ((SpriteText)ui[j]).Text = string.Empty;
                            }
                        }
                        else if (((Component)ui[j]).name == "round")
                        {
                            ((SpriteText)ui[j]).Text = RushPacketFactory.Inst.getChallengeListDetailPacket.ChallegelistDetails[index - 1].score.ToString();
                        }
                        else if (((Component)ui[j]).name == "aword")
                        {
                            ((SpriteText)ui[j]).Text = RushPacketFactory.Inst.getChallengeListDetailPacket.ChallegelistDetails[index - 1].position.ToString();
                        }
                    }

                }
            }

        }

        // Arrow references are taken again and both pairs reset to the disabled look before
        // changeArrowState decides.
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
        // Must run last, since it uses the arrow fields set just above.
        changeArrowState();
    }
    void changeArrowState()
    {

        // Walks back to the nearest self-created entry. The loop stops at index 0 without checking
        // it, and 0 is tested below.
        int index = RushPacketFactory.Inst.getChallengeListDetailPacket.detailindex - 1;
        // With detailindex 3, the search starts at 2 and stops at the first self-created entry, or
        // at 1 and then 0 if none.
        while (index > 0 && index < RushPacketFactory.Inst.getChallengeListPacket.listInfos.Count) {
            if (RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isSelfCreate()){break;}
            index--;
        }

        
        // index only goes below 0 when detailindex is 0.
        if (index < 0)
        {
            arrowprenouse.gameObject.SetActive(true);
            arrowpre.gameObject.SetActive(false);
        }

        
        if (
        index >= 0 
            )
        {
            // When entry 0 is reached and is not self-created, nothing changes, so the disabled
            // look set by init stays.
            if(	RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isSelfCreate()){
	            arrowprenouse.gameObject.SetActive(false);
	            arrowpre.gameObject.SetActive(true);
            }
            
        }
        // Walks forward to the next self-created entry; running past the end disables next.
        index = RushPacketFactory.Inst.getChallengeListDetailPacket.detailindex + 1;
        while (index >= 0 && index < RushPacketFactory.Inst.getChallengeListPacket.listInfos.Count    ) {
            if (RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isSelfCreate()){break;}
            index++;
        }
        
        // With 5 entries and detailindex 3, only entry 4 is checked; if it is not self-created,
        // index becomes 5 and next is disabled.
        if (index < RushPacketFactory.Inst.getChallengeListPacket.listInfos.Count
        )
        {
	        if(	RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isSelfCreate()){
	       
                arrownext.gameObject.SetActive(true);
                arrownextnouse.gameObject.SetActive(false);
            }else
            {
                arrownext.gameObject.SetActive(false);
                arrownextnouse.gameObject.SetActive(true);
            }
     
        }
        else
        {
            arrownext.gameObject.SetActive(false);
            arrownextnouse.gameObject.SetActive(true);

        }
    }
	
    // Update is called once per frame
    void Update()
    {

    }
    private void backBtn()
    {
        // A destroyed list also compares equal to null here, so both back and close skip it then.
        if (go != null)
		
        {
			
            go.SetActive(true);
            // Rebuilds the rows and page arrows from the last list packet, which this view has not
            // changed.
            go.GetComponentInChildren<challengelist>().showChallengeList();
        }
		
		
        // Removes the whole detail view, the parent of this script's object.
        Destroy(transform.parent.gameObject);
    }

    private void closeBtn()
    {
        if (go != null)
		
        {
			
            // Closing removes the hidden list as well, so nothing of it is left to show again.
            Destroy(go);
        }

        // Shows the kart viewer again, as challengelist.close does.
        TmpKartViewer.Instance.Show();
        Destroy(transform.parent.gameObject);
    }
    /// <summary>
    /// Moves to the previous self-created challenge and asks the server for its details; a failure
    /// is only logged.
    /// </summary>
    private void click_pre()
    {
        try
        {
            // Same backward search as changeArrowState, so a click moves only where the enabled
            // arrow points.
            int index = RushPacketFactory.Inst.getChallengeListDetailPacket.detailindex - 1;
            while (index  >  0  && index < RushPacketFactory.Inst.getChallengeListPacket.listInfos.Count  ) {
			    if (RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isSelfCreate()){break;}
			    index--;
		    }
		    
            if (
	              index >=  0 
                    )
            {
                if(	RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isSelfCreate()){
                    // detailindex is changed before the request, so reqDetail asks for this entry
                    // and the next init and arrow search start from it.
                    RushPacketFactory.Inst.getChallengeListDetailPacket.detailindex = index;
                    // Nothing is redrawn here; this view changes only when init runs again.
                    cl.reqDetail();
                }
            }
        }
        catch (System.Exception e)
        {
            // A failure leaves detailindex and the view as they were, apart from what ran before
            // the throw.
            Debug.LogError("challengelist_detail:click_pre()" + e.ToString());
        
        }
    
    }
     /// <summary>
     /// Moves to the next self-created challenge; nothing is requested when none follows.
     /// </summary>
     private void click_next()
    {
         try {
            
             // Same forward search as changeArrowState; a click at the last self-created entry
             // finds nothing and sends no request.
             int index = RushPacketFactory.Inst.getChallengeListDetailPacket.detailindex + 1;
             while ( index  >=  0 && index < RushPacketFactory.Inst.getChallengeListPacket.listInfos.Count ) {
			    if (RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isSelfCreate()){break;}
			    index++;
		    }
             
            if (
		        index <  RushPacketFactory.Inst.getChallengeListPacket.listInfos.Count 
                    )
            {
                if(	RushPacketFactory.Inst.getChallengeListPacket.listInfos[index].isSelfCreate()){
                    // Stored before the request, as in click_pre, so message 75 asks for this
                    // entry.
                    RushPacketFactory.Inst.getChallengeListDetailPacket.detailindex = index;
                    cl.reqDetail();
                }
            }
        }
        catch (System.Exception e)
        {
            // Errors are logged under this method's name and not passed on to the caller.
            Debug.LogError("challengelist_detail:click_next()" + e.ToString());
        
        }
    }
}
