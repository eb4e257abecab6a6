/*
 * Scrolls a notice like a ticker. Init finds the scroll list, two list items and two text labels
 * by child name. Start puts the notice into both labels and sets the list's starting position.
 * Update then advances the scroll each frame and resets it once the first label is hidden.
 */
using UnityEngine;

public class comp_display : MonoBehaviour {
	
	UIScrollList scroll;
	int nTextLenght = 0;
	UIListItem[] list_item = new UIListItem[2];
	SpriteText[] st_item = new SpriteText[2];
	
	void Init(){
		
		GameObject obj = transform.gameObject;
		
		Component[] scrollList = obj.GetComponentsInChildren(typeof(UIScrollList), true);
		foreach(var item in scrollList){
			if (item.name.Equals("dis_ScrollList")){
				scroll = (UIScrollList)item;
			}
		}
		
		Component[] obj_list_item = obj.GetComponentsInChildren(typeof(UIListItem), true);
		foreach(UIListItem item in obj_list_item){
			if(item.name.Equals("dis_item0")){
				list_item[0] = item;
			}else if(item.name.Equals("dis_item1")){
				list_item[1] = item;
			}
		}
		
		Component[] st_list = obj.GetComponentsInChildren(typeof(SpriteText), true);
		foreach(SpriteText item in st_list){
			if (item.name.Equals("dis_text0")){
				st_item[0] = item;
				// changeFont's return value replaces the stored reference, so later text writes go
				// to the object it returns.
				st_item[0] = fontManager.changeFont(st_item[0], KartOptions.Instance.DefaultLanguage,"normal");
			}else if(item.name.Equals("dis_text1")){
				st_item[1] = item;
				st_item[1] = fontManager.changeFont(st_item[1], KartOptions.Instance.DefaultLanguage,"normal");
			}
		}
	}
	
	
	// Use this for initialization
	void Start () {
		Init ();
		
		if (iOSUtil.cKartNotice != null){
			// With no notice the length stays 0, so Update never scrolls.
			nTextLenght = iOSUtil.cKartNotice.Length;
			st_item[1].Text = iOSUtil.cKartNotice;
			st_item[0].Text = iOSUtil.cKartNotice;
			
		}
		scroll.RepositionItems();
		scroll.ScrollPosition = -1.0f;
	}
	
	// Update is called once per frame
	
	void Update () {
		// The step is inversely tied to text length, so longer notices move more slowly per frame;
		// with length 0 there is no text to scroll.
		if (nTextLenght == 0) return;
		// E.g. a 50-char notice moves 0.25/50 = 0.005 per frame.
		scroll.ScrollListTo(scroll.ScrollPosition + 0.25f / nTextLenght);
		if(st_item[0].IsHidden()){
			scroll.RepositionItems();
			// The reset starts further back than Start's -1.0.
			scroll.ScrollPosition = -1.5f;
		}
	}
}
