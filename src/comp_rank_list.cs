/*
 * Shows weekly and monthly ranking lists behind two toggles. When a period's ranking is already
 * loaded in userData, the list is filled from it; otherwise a ranking request is sent, with period
 * 1 for week or 2 for month. Start calls ShowWeekRanking before it loads the row prefab. On that
 * first call the list_prefeb_front check therefore fails and a request is sent instead.
 */
using UnityEngine;

public class comp_rank_list : MonoBehaviour {
	public UIStateToggleBtn type1;
	public UIStateToggleBtn type2;
	public UIScrollList m_weeklist;
	public UIScrollList m_monthlist;
	public SpriteText m_myranking;
	public int goindex = 0;

	private GameObject list_prefeb_front;
	// Use this for initialization
	void Start () {
		// Only the month toggle is set here; the week toggle keeps the state it has in the scene.
		type2.SetToggleState("off");
		m_myranking = fontManager.changeFont(m_myranking, MENUScript.LANGUAGE, "shadow");
		
		m_myranking.Text = string.Format(SysTextManager.Inst.GetText("MYRANKING"), userData.Instance.myweekranking);
		ShowWeekRanking();


		string path = string.Format("Prefabs/default/list/list_rank_list");
		list_prefeb_front = (GameObject)Resources.Load(path);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void rankTypeweek()
	{
		type1.SetToggleState("on");
		type2.SetToggleState("off");
		ShowWeekRanking();
	}

	void rankTypemonth()
	{
		type1.SetToggleState("off");
		type2.SetToggleState("on");
		ShowMonthRanking();
	}




	void closeBtn(){
		Destroy(gameObject.transform.parent.gameObject);
	}

	public void ShowWeekRanking(){
		if (userData.Instance.weekgetranking == true && list_prefeb_front != null) {
			// goindex holds the player's own rank for the period being shown.
			goindex = userData.Instance.myweekranking;
			m_myranking = fontManager.changeFont(m_myranking, MENUScript.LANGUAGE, "shadow");
			m_myranking.Text = string.Format(SysTextManager.Inst.GetText("MYRANKING"), userData.Instance.myweekranking);
			m_weeklist.ClearList(true);
			m_weeklist.activateWhenAdding = true;
			// One row is created per ranking entry, each with parameter "1" for week; this call
			// passes no entry data to the row.
			for (int i = 0; i < userData.Instance.weekRanking.Count; i++) {
				m_weeklist.CreateItemPara (list_prefeb_front,"1");
			}
				
		} else {
			MonoBehaviourMessage2Param<int, int> eventmsg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			eventmsg.Initialize (1, (int)MsgClass_0.CL0_USER_RANKING);
			MonoBehaviourExCenter.Instance.SendMessage ((int)MonoBehaviourMessageChannel.CHANNEL_0, (int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, eventmsg);
		}
	}

	public void ShowMonthRanking(){
		// Unlike the week path, this checks neither that the row prefab is loaded nor sets
		// activateWhenAdding.
		if(userData.Instance.monthgetranking == true)
		{
			goindex = userData.Instance.mymonthranking;
			m_myranking = fontManager.changeFont(m_myranking, MENUScript.LANGUAGE, "shadow");
			m_myranking.Text = string.Format(SysTextManager.Inst.GetText("MYRANKING"), userData.Instance.mymonthranking);
			m_monthlist.ClearList(true);
			for (int i = 0; i < userData.Instance.monthRanking.Count; i++) {
				m_monthlist.CreateItemPara (list_prefeb_front,"2");
			}
		}
		else
		{
			MonoBehaviourMessage2Param<int, int> eventmsg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			eventmsg.Initialize (2, (int)MsgClass_0.CL0_USER_RANKING);
			MonoBehaviourExCenter.Instance.SendMessage ((int)MonoBehaviourMessageChannel.CHANNEL_0, (int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, eventmsg);
		}
	}

	public void watchBtn(){
		// Scrolls the week list to index 20 over 3 seconds; goindex is not used here.
		m_weeklist.ScrollToItem (20, 3.0f);
	}
}
