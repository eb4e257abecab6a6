/*
 * Fills one row of a friend ranking list from the weekly or monthly ranking. The parent's `Para`
 * picks which ranking, and the parent's `Index` picks the entry. `Start` walks the row's child
 * sprites, sprite texts and buttons by name. Rows 1–3 get their own rank, background and head
 * images plus an up/down marker. Later rows hide those images and build the rank number from a
 * "NO" sprite and two digit images. The buttons call back into this script: `mesBtn` opens a chat
 * with the row's player, and `VsBtns` starts a challenge flow. Both read the `Ranking` and
 * `newItem` that `Start` set, so `Start` must have run first.
 */
using UnityEngine;

using System.Collections.Generic;


public class list_rank_list : MonoBehaviour {
	
	string language;
	/// <summary>
	/// List object on the parent; its Index is the zero-based row position used to index Ranking
	/// everywhere in this class, and its Para selects the ranking period.
	/// </summary>
	IUIListObject newItem;    // User interface list objects manager is empty
	/// <summary>
	/// Set in Start from userData; mesBtn and VsBtns read the same list with newItem.Index.
	/// </summary>
	public  List<RushChallengeRanking.RankingInfo> Ranking;

	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {


		
		// Any failure, such as an Index at or beyond Ranking.Count or a parent without an
		// IUIListObject, is caught below and logged, and the rest of the row's setup is skipped.
		try{
			GameObject go = transform.parent.gameObject;
			newItem = (IUIListObject)go.GetComponent(typeof(IUIListObject));
			
			// Para "1" selects the weekly ranking; any other value selects the monthly one.
			if(newItem.Para == "1")
				Ranking = userData.Instance.weekRanking;
			else
				Ranking = userData.Instance.monthRanking;


			// The true argument includes inactive children, so buttons that start hidden are still
			// found and wired.
			Component[] buttonArray = go.GetComponentsInChildren(typeof(UIButton), true);

			Component[] spriteArray = newItem.gameObject.GetComponentsInChildren(typeof(AutoSprite), true);
			Component[] spriteTextArray = newItem.gameObject.GetComponentsInChildren(typeof(SpriteText), true);
			language = MENUScript.LANGUAGE;
			
			for(int i = 0; i < spriteArray.Length; i ++){
				// Index is zero-based, so 0, 1 and 2 are ranks 1 to 3.
				if(newItem.Index < 3){
					if(spriteArray[i].name == "rankTop"){
						AutoSprite s = (AutoSprite)spriteArray[i];						
						
						Texture2D texture = new Texture2D(16, 16);
						// For example, Index 0 loads "image/rank/num/NO.1".
						string path = string.Format("image/rank/num/NO.{0}",newItem.Index+1);
						texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
						s.renderer.material.SetTexture("_MainTex", texture);
					}
					// Top-three rows hide the digit sprites that later rows use to compose the
					// rank.
					if(spriteArray[i].name == "rankTop1" || spriteArray[i].name == "rankTop2" || spriteArray[i].name == "rankTop3" ){
						AutoSprite s = (AutoSprite)spriteArray[i];
							s.gameObject.SetActive ( false );
					}
					if(spriteArray[i].name == "photoBg"){
						AutoSprite s = (AutoSprite)spriteArray[i];						
						
						Texture2D texture = new Texture2D(16, 16);
						string path = string.Format("image/rank/{0}",newItem.Index+1);
						texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
						s.renderer.material.SetTexture("_MainTex", texture);
					}	
					if(spriteArray[i].name == "head"){
						AutoSprite s = (AutoSprite)spriteArray[i];						
						
						Texture2D texture = new Texture2D(16, 16);
						string path = string.Format("image/rank/head{0}",newItem.Index+1);
						texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
						s.renderer.material.SetTexture("_MainTex", texture);
					}	
					if(spriteArray[i].name == "rankcha"){
						AutoSprite s = (AutoSprite)spriteArray[i];						
						
						Texture2D texture = new Texture2D(16, 16);
						// A change of zero shows the same "up" image as a positive change; only a
						// negative change shows "down".
						if ( Ranking[newItem.Index].chang == 0 ){
							string path = "image/rank/up";
							texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
							s.renderer.material.SetTexture("_MainTex", texture);
						}
						if ( Ranking[newItem.Index].chang > 0 ){
							string path = "image/rank/up";
							texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
							s.renderer.material.SetTexture("_MainTex", texture);
						}
						if ( Ranking[newItem.Index].chang < 0 ){
							string path = "image/rank/down";
							texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
							s.renderer.material.SetTexture("_MainTex", texture);
						}
					}	
				}else{
					// Rows from rank 4 on hide the medal and head sprites and show the composed
					// digits instead.
					if(spriteArray[i].name == "rankTop" || spriteArray[i].name == "head"){
						AutoSprite s = (AutoSprite)spriteArray[i];
							s.gameObject.SetActive ( false );
					}					
					if(spriteArray[i].name == "rankTop1"){						
						Texture2D texture = new Texture2D(33, 18);
						AutoSprite s = (AutoSprite)spriteArray[i];
						string path = string.Format("image/rank/num/NO");
						texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
						s.renderer.material.SetTexture("_MainTex", texture);
					}
					if(spriteArray[i].name == "rankTop2"){						
						Texture2D texture = new Texture2D(12, 18);
						AutoSprite s = (AutoSprite)spriteArray[i];
						// Tens digit of the one-based rank: Index 13 is rank 14, and 14 / 10 = 1
						// loads "image/rank/num/1".
						string path = string.Format("image/rank/num/{0}",(newItem.Index+1)/10);
						texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
						s.renderer.material.SetTexture("_MainTex", texture);
					}
					if(spriteArray[i].name == "rankTop3"){						
						Texture2D texture = new Texture2D(12, 18);
						AutoSprite s = (AutoSprite)spriteArray[i];
						// Units digit: rank 14 gives 14 % 10 = 4, so "image/rank/num/4".
						string path = string.Format("image/rank/num/{0}",(newItem.Index+1)%10);
						texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
						s.renderer.material.SetTexture("_MainTex", texture);
					}					
				}
				
				// The photo is filled for every row, whatever its rank.
				if(spriteArray[i].name == "photoImg"){
					
					// Each friend whose UserID equals the row's friend_idx loads its photo; there
					// is no break, so a later match overwrites an earlier one.
					for (int j = 0; j < KartOptions.Instance.FriendsInfo.Count; j++)
					{
						if(KartOptions.Instance.FriendsInfo[j].UserID== Ranking[newItem.Index].friend_idx)
						{
							AutoSprite s = (AutoSprite)spriteArray[i];						
							Texture2D texture = new Texture2D(16, 16);
							byte[] bytePhotoString = KartOptions.Instance.GetPhoto(KartOptions.Instance.FriendsInfo[j].photeoid, false);
							// Null or empty photo bytes leave the sprite's existing texture in
							// place.
							if( bytePhotoString != null && bytePhotoString.Length != 0)
							{
								texture.LoadImage(bytePhotoString);
								
								s.renderer.material.SetTexture("_MainTex", texture);
							}
						}
					}
					// The player's own row uses the locally held photo bytes instead of the friend
					// list.
					if(Ranking[newItem.Index].friend_idx== KartOptions.Instance.CharID)
					{
						AutoSprite s = (AutoSprite)spriteArray[i];
						Texture2D texture = new Texture2D(16, 16);
						if(KartOptions.Instance.myPhotoString.Length != 0)
						{
							texture.LoadImage(KartOptions.Instance.myPhotoString);
							s.renderer.material.SetTexture("_MainTex", texture);
							
						}
						
					}
				}
			}
			
			for(int i = 0; i < spriteTextArray.Length; i ++){				
				if(spriteTextArray[i].name == "text"){		
					
					
					SpriteText st = (SpriteText)spriteTextArray[i];
					// changeFont returns the SpriteText to use, so the text is set on the returned
					// object.
					st = fontManager.changeFont(st, language, "shadow");
					st.Text = string.Format("{0}",Ranking[newItem.Index].score);
					
				}
				if(spriteTextArray[i].name == "name"){		
					
					
					SpriteText st = (SpriteText)spriteTextArray[i];
					st = fontManager.changeFont(st, language, "shadow");
					st.Text = Ranking[newItem.Index].friend_name;					
				}
			}
			
			
			
			for(int i = 0; i < buttonArray.Length; i ++){		
				if(buttonArray[i].name == "closeBtn"){
					UIButton btn = (UIButton)buttonArray[i];                
					// Points the button's callback target at this script, so the method configured
					// on the button runs here.
					btn.scriptWithMethodToInvoke = this;                
				}
				if(buttonArray[i].name == "MesBtn"){
					UIButton btn = (UIButton)buttonArray[i];                
					btn.scriptWithMethodToInvoke = this;	
					// Hidden on the player's own row; mesBtn also returns early for that row.
					if(Ranking[newItem.Index].friend_idx== KartOptions.Instance.CharID)
					{
						btn.gameObject.SetActive(false );
					}
				}
				if(buttonArray[i].name == "rankVsBtns"){	
					UIButton btn = (UIButton)buttonArray[i];
					btn.scriptWithMethodToInvoke = this;					
					// The challenge button stays only for another player who is a friend; the
					// continue skips the hide below, and the own row or a non-friend hides it.
					if(Ranking[newItem.Index].friend_idx!= KartOptions.Instance.CharID && userData.Instance.isFriendRelation(Ranking[newItem.Index].friend_idx))
						continue;
					else
						btn.gameObject.SetActive(false );
				}
			}
		}catch(System.Exception e){			
			Debug.LogError(e.ToString());
		}
	}

	/// <summary>
	/// Opens a chat window with this row's player; it does nothing for the player's own row.
	/// </summary>
	void mesBtn(){
		if ( Ranking[newItem.Index].friend_idx == KartOptions.Instance.CharID ) return;

		string prefabName = "Prefabs/default/controller/comp_friend_chat";
		GameObject loadFrindchatPrefab = (GameObject)Resources.Load(prefabName);
		// The instantiated chat controller gets the row's friend id and name before the ranking
		// popup is removed.
		GameObject frindchatPrefab = (GameObject)Instantiate(loadFrindchatPrefab);
		(frindchatPrefab.GetComponentInChildren<comp_friend_chat>() as comp_friend_chat).friendUserId = Ranking[newItem.Index].friend_idx;
		(frindchatPrefab.GetComponentInChildren<comp_friend_chat>() as comp_friend_chat).friendname.Text = Ranking[newItem.Index].friend_name;
		
		
		// Attaches the friend's photo; when the bytes are missing the chat still gets the blank
		// 16x16 texture.
		for (int i = 0; i < KartOptions.Instance.FriendsInfo.Count; i++)
		{
			if(KartOptions.Instance.FriendsInfo[i].UserID== Ranking[newItem.Index].friend_idx)
			{
				Texture2D texture = new Texture2D(16, 16);
				byte[] profile = KartOptions.Instance.GetPhoto( KartOptions.Instance.FriendsInfo[i].photeoid,false);
				// The photo bytes go to LoadImage only when present, as in Start.
				if( profile != null && profile.Length != 0)
					texture.LoadImage(profile);						
				(frindchatPrefab.GetComponentInChildren<comp_friend_chat>() as comp_friend_chat).userImg= texture;
			}
		}
		// Finds the ranking popup by its clone name and destroys it, so the chat replaces it on
		// screen.
		Destroy(GameObject.Find("comp_rank_list(Clone)"));
	}
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Starts a challenge against this row's player: it closes the ranking popup and the friend
	/// list, and sets the challenge flags.
	/// </summary>
	void VsBtns()
	{		
		Destroy(GameObject.Find("comp_rank_list(Clone)"));
		KartOptions.Instance.friendList.SetActive( false );
		
		KartOptions.Instance.launchchallenge = true;
		KartOptions.Instance.needselect = false;

		// Moves the matching friend to the front of FriendsInfo; for example, a friend at position
		// 3 goes to 0 and positions 0 to 2 shift to 1 to 3, so entries after it keep their index.
		for (int i=0; i < KartOptions.Instance.FriendsInfo.Count; i++)
		{
			if(KartOptions.Instance.FriendsInfo[i].UserID== Ranking[newItem.Index].friend_idx)
			{										
				GLoginPacket.SFriendsInfo _info = new GLoginPacket.SFriendsInfo();
				_info = KartOptions.Instance.FriendsInfo[i];
				
				// add info
				KartOptions.Instance.FriendsInfo.RemoveAt(i);	
				KartOptions.Instance.FriendsInfo.Insert(0,_info);									
			}
		}

		// Both branches clear the recommended-friend list and switch to the recommend menu; only
		// with fewer than five friends is InvokeChallengeRecommendFriend called.
		if(userData.Instance.getFriendCount(0) < 5)
		{
			KartOptions.Instance.launchchallenge = true;
			RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs.Clear();
			MENUScript.SetCurrentMenu((int)UIMenuType.UI_CHANLLENGE_RECOMMEND_FRIEND_MENU);
			MENUScript.Instance.InvokeChallengeRecommendFriend();
			return;
		}
		else{
			RushPacketFactory.Inst.getChallengeRecommendFriendPacket.crfs.Clear();
			MENUScript.SetCurrentMenu((int)UIMenuType.UI_CHANLLENGE_RECOMMEND_FRIEND_MENU);
		}
	}
}
