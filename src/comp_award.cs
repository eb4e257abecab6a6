/*
 * Fills the award popup's infoText with the remaining time from getSpeedChampionRankingPacket,
 * then sends a message built with 0 and 81. ShowAward rebuilds the scroll list with one row per
 * awardInfos entry, and closeBtn destroys the whole popup.
 */
using UnityEngine;
using System;

public class comp_award : MonoBehaviour {
	public UIScrollList list;
	
	void Start () {
		// text
		Component[] spriteTextArray = (transform.gameObject.transform.parent).GetComponentsInChildren(typeof(SpriteText), true);
		for (int i = 0; i < spriteTextArray.Length; i++)
        {
			if (((Component)spriteTextArray[i]).name == "infoText")
            {
				int time = RushPacketFactory.Inst.getSpeedChampionRankingPacket.remaintime;
				
				// remaintime is split as minutes. For 1505, min is 1505 % 60 = 5, hour is 25 % 24
				// = 1 and day is 25 / 24 = 1, and each nonzero part adds its localized piece in
				// day, hour, minute order.
				int min = time % 60;
				int hour = (time / 60) % 24;
				int day = (time / 60) / 24;
				
				string timeInfo = String.Empty;
				
				if (day > 0)
				{
					string temp = String.Format(SysTextManager.Inst.GetText("AWARD_INFO_DAY"), day);
					timeInfo += temp;
				}
				if (hour > 0)
				{
					string temp = String.Format(SysTextManager.Inst.GetText("AWARD_INFO_HOUR"), hour);
					timeInfo += temp;
				}
				if (min > 0)
				{
					string temp = String.Format(SysTextManager.Inst.GetText("AWARD_INFO_MIN"), min);
					timeInfo += temp;
				}
				
				// For a remaintime of 0 or less every part is zero or negative, so nothing is
				// added and the error text is used.
				if (timeInfo.Equals(String.Empty))
				{
					timeInfo = SysTextManager.Inst.GetText("AWARD_INFO_ERROR");
				}
				
				
				((SpriteText)spriteTextArray[i]).Text = String.Format(SysTextManager.Inst.GetText("AWARD_DETAIL"), timeInfo);
            	// Only the first infoText found is filled.
            	break;
            }
		}
		
		MonoBehaviourMessage2Param<int, int> packet = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
        packet.Initialize(0, 81);
        
        MonoBehaviourExCenter.Instance.SendMessage(0, 1024, packet);
	}
	public void ShowAward(){
		
		// Rows hold no data of their own; list_award reads its entry by row index from awardInfos,
		// so the row count must match that list.
		list.ClearList(true);
		
		int count = KartOptions.Instance.awardInfos.Count;
        for (int i = 0; i < count; i++)
        {
            string filename = string.Format("Prefabs/default/list/list_award");
            GameObject gameObject = (GameObject)Resources.Load(filename);
            list.CreateItem(gameObject);
        }
	}
	
	private void closeBtn(){
		Destroy(transform.gameObject.transform.parent.gameObject);
	}
	
	
}
