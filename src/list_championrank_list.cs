/*
 * Fills one row of the speed-champion ranking list, either the all-players board or the friends
 * board as comp_speedchampion_ranking.RANK_TYPE_ALL selects, reading from the packets held by
 * RushPacketFactory.Inst. Start uses the row's list index to decide whether the row is the
 * player's own entry or which ranking record it shows. It then sets up the buttons, name, time,
 * badges and photo, and draws the rank as digit images. getMyRankIndex gives the row the player's
 * own entry occupies, and every other row index is mapped around it. VsBtns stores the row in
 * KartOptions.addfriendIndex, and Update watches KartOptions.addfriendResult for that row to swap
 * the add button for the message button.
 */
using System;
using UnityEngine;

public class list_championrank_list : MonoBehaviour {
	
	
	private GameObject go;
	private Component[] spriteArray;
	private Component[] spriteTextArray;
	
	private Component[] btnArray;
	
	/// <summary>
	/// Ranking record for this row; it stays unset on the player's own row, so every read of it is
	/// behind an isMyself check.
	/// </summary>
	private SpeedChampionRankingPacket.SpeedChampionRoleInfo speedChampionRoleInfo;
	
	private bool isMyself; // 現在のアイテムの役割が自分自身か
	private int userid;
	private string username;
	
	private IUIListObject newItem;
	
	private UIButton addBtn;
	private UIButton messBtn;
	
	/// <summary>
	/// True when the row has no time to show: the player's own friend-board row without a rank or
	/// time, or a friend taken from hasnoGameRoleInfos. It blanks the time, keeps the "narank"
	/// label and hides all rank digits and rankTop1.
	/// </summary>
	private bool hasnoGame;
	
	void Start () {
		
		// The script sits on a child of the list item, so the item and its IUIListObject are on
		// the parent.
		go = transform.parent.gameObject;
		
		newItem = (IUIListObject)go.GetComponent( typeof( IUIListObject ) );
		
		// The player's own entry is placed at getMyRankIndex(), so rows before it map straight
		// onto the record array and rows after it are shifted down by one.
		if (getMyRankIndex() == newItem.Index) {
			isMyself = true;
			
			// Only the friend board marks the player's own row as having no game; on the all board
			// an unranked player still gets digits, from the 9999 set further down.
			if(!comp_speedchampion_ranking.RANK_TYPE_ALL) {
				if(RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.myrank == SpeedChampionRankingPacket.NOT_JOIN ||
					RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.mytime == 0) {
					hasnoGame = true;
				}
			}
			
		} else if(newItem.Index < getMyRankIndex()){
			isMyself = false;
			
			if(comp_speedchampion_ranking.RANK_TYPE_ALL){
				// Before the player's row, the list index equals the record index.
				speedChampionRoleInfo = RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[newItem.Index];
			} else {
				speedChampionRoleInfo = RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.SpeedChampionRoleInfos[newItem.Index];
			}
			
			userid = speedChampionRoleInfo.id;
			username = speedChampionRoleInfo.name;
			
		} else {
			isMyself = false;
			
			if(comp_speedchampion_ranking.RANK_TYPE_ALL){
				// After the player's row, one is subtracted to skip it. Example: with the player
				// at index 2, row 3 reads record 2.
				speedChampionRoleInfo = RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[newItem.Index-1];
			} else {
				
				// Rows past the ranked friends plus the player's own row come from
				// hasnoGameRoleInfos. Example: with 4 entries in speedChampionFriendInfos, row 5
				// reads hasnoGameRoleInfos[0] and row 6 reads hasnoGameRoleInfos[1].
				if(newItem.Index >= RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.speedChampionFriendInfos.Count+1) {
					
					hasnoGame = true;
					speedChampionRoleInfo = RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.hasnoGameRoleInfos[newItem.Index-(1 + RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.speedChampionFriendInfos.Count)];
				} else {
					speedChampionRoleInfo = RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.SpeedChampionRoleInfos[newItem.Index-1];
				}
			}
			
			userid = speedChampionRoleInfo.id;
			username = speedChampionRoleInfo.name;
		}
		
		// The lookup includes inactive children. Both buttons are kept in fields even when hidden,
		// because Update toggles them later.
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
	    for (int i = 0; i < btnArray.Length; i++)
        {
            if (btnArray[i].name == "MesBtn")
            {
				messBtn = (UIButton)btnArray[i];
				if(isMyself || !userData.Instance.isFriendRelation(speedChampionRoleInfo.id)) {	// 友達ではない場合ボタンを表示しない
					((UIButton)btnArray[i]).gameObject.SetActive( false );
				} 
            }
			
			if(btnArray[i].name == "rankVsBtns")
			{
				addBtn = (UIButton)btnArray[i];
				if(isMyself || userData.Instance.isFriendRelation(speedChampionRoleInfo.id) || userid < 0) {			// すでに友人関係であるか、IDが負の場合
					((UIButton)btnArray[i]).gameObject.SetActive( false );
				}
			}
        }
		Transform rnum = null;
		// Searches inactive children too and keeps the first transform named "ranknum"; rnum stays
		// null when there is none, and the tip step checks for that.
		Component[] transforms = go.GetComponentsInChildren(typeof(Transform), true);
	    for (int i = 0; i < transforms.Length; i++)
        {
            if (transforms[i].name == "ranknum")
            {
				rnum = (Transform)transforms[i].transform;
				break;
            }
        }
		
		// 名前やタイムを表示
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
	    for (int i = 0; i < spriteTextArray.Length; i++)
        {
            if (spriteTextArray[i].name == "name")
            {
				SpriteText name = (SpriteText)spriteTextArray[i];
				if(isMyself) {
					name.Text = KartOptions.Instance.DefaultUserName;
				} else {
					name.Text = speedChampionRoleInfo.name;
				}
            } else if(spriteTextArray[i].name == "text")
			{
				SpriteText time = (SpriteText)spriteTextArray[i];
				
				if(isMyself) {
					if(comp_speedchampion_ranking.RANK_TYPE_ALL) {
						if(RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_JOIN ||
							RushPacketFactory.Inst.getSpeedChampionRankingPacket.mytime == 0){
							time.Text = "--:--:--";
						} else {
							time.Text = RushPacketFactory.Inst.getSpeedChampionRankingPacket.mytime_str;
						}
					} else {
						if(RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.mytime == 0 ||
							RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.myrank == SpeedChampionRankingPacket.NOT_JOIN){
							time.Text = "--:--:--";
						} else {
							time.Text = RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.mytime_str;
						}
					}
				} else {
					if(hasnoGame) {
						time.Text = "--:--:--";
					} else {
						time.Text = speedChampionRoleInfo.t_str;
					}
				}
				} else if(spriteTextArray[i].name == "tip")
				{
					// The tip stays visible only on the all board while the player is unranked
					// (NOT_UP or NOT_JOIN); on the friend board it is always hidden.
					bool isExist = true;
					if(comp_speedchampion_ranking.RANK_TYPE_ALL) {
						if(RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_UP ||
							RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_JOIN){
							isExist = false;
						}
					}
					
					if(isExist) {
						((SpriteText)spriteTextArray[i]).gameObject.SetActive(false);
						
						// When the tip is hidden, the rank number moves 1.8 units right along
						// world x, once per Start.
						if(rnum!=null) {
							(( Transform )rnum).position = new Vector3(((Transform)rnum).position.x + 1.8f, ((Transform)rnum).position.y, ((Transform)rnum).position.z);
						}
					}
				} else if(spriteTextArray[i].name == "narank")
				{
					// The "narank" label is kept only on rows without a game.
					if(!hasnoGame) {
						spriteTextArray[i].gameObject.SetActive(false);
					}
				}
		}
		
		int rank = 0;
		if(isMyself) {
			
			if(comp_speedchampion_ranking.RANK_TYPE_ALL) {
				rank = RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank;
				
				if(RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_UP ||
					RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_JOIN) {
					// An unranked player on the all board gets four digit images, each a 9.
					rank = 9999;
				}
			} else {
				// On the friend board myrank is used as it is; a row without a game hides its
				// digits below anyway.
				rank = RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.myrank;
			}
		} else {
			rank = speedChampionRoleInfo.rank;
		}
		
		// Splits the rank into thousands, hundreds, tens and units, and the branches below move
		// the leading digit into side1 so the image slots fill from the left. Example: rank 42
		// gives side3 4 and side4 2; x2 then moves them to side1 4 and side2 2, so rankTop2 and
		// rankTop3 show 4 and 2 and rankTop4 and rankTop5 are hidden.
		int side1 = rank/1000;
		int side2 = rank%1000/ 100;
		int side3 = rank%100/ 10;
		int side4 = rank%10;
		
		bool nashi = false;		// 4ケタ以上
		bool x3 = false;		// 3ケタ
		bool x2 = false;		// 2ケタ
		bool x1 = false;		// 1ケタ
		
		// Ranks above 999 keep all four digits. Example: 1234 shows 1, 2, 3 and 4 in rankTop2
		// through rankTop5.
		if(rank > 999) {
			nashi = true;
		} else if(rank > 99) {
			x3 = true;
			side1 = side2;
			side2 = side3;
			side3 = side4;
		} else if(rank > 9) {
			x2 = true;
			side1 = side3;
			side2 = side4;
		} else {
			x1 = true;
			side1 = side4;
		}

		// Setting all four flags hides every digit slot.
		if(hasnoGame) {
			nashi = true;
			x3 = true;
			x2 = true;
			x1 = true;
		}
		
		spriteArray = ((IUIObject)newItem).gameObject.GetComponentsInChildren(typeof(AutoSprite), true);
	    for (int i = 0; i < spriteArray.Length; i++)
        {
            if (spriteArray[i].name == "photoImg")
            {
				if(isMyself) {
					
					// LoadImage replaces the 16x16 placeholder with the decoded image and its
					// size; without photo bytes the sprite keeps its current texture.
					if(KartOptions.Instance.myPhotoString!=null && KartOptions.Instance.myPhotoString.Length > 0) {
						Texture2D tx2dRadar = new Texture2D(16,16);
						
						tx2dRadar.LoadImage(KartOptions.Instance.myPhotoString);
						((AutoSprite)spriteArray[i]).renderer.material.SetTexture("_MainTex",tx2dRadar);
					}
				} else {
					if(speedChampionRoleInfo.head!=null && speedChampionRoleInfo.head.Length > 0) {
						Texture2D tx2dRadar = new Texture2D(16,16);
							
						tx2dRadar.LoadImage(speedChampionRoleInfo.head);
						((AutoSprite)spriteArray[i]).renderer.material.SetTexture("_MainTex",tx2dRadar);
					}
				}
					
            } else if( spriteArray[i].name == "rankTop1")
			{
				// On the all board this hides rankTop1 on every row while the player is unranked,
				// since it tests myrank and not this row's rank; on the friend board it hides only
				// on rows without a game.
				if(comp_speedchampion_ranking.RANK_TYPE_ALL) {
					if(RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_UP ||
						RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_JOIN) {
						((AutoSprite)spriteArray[i]).gameObject.SetActive(false);
					}
				} else {
					if(hasnoGame) {
						((AutoSprite)spriteArray[i]).gameObject.SetActive(false);
					}
				}
				
			} else if(spriteArray[i].name == "myself")
			{
				if(!isMyself) {
					((AutoSprite)spriteArray[i]).gameObject.SetActive(false);
				}
				
			} else if(spriteArray[i].name == "rankTop2")
			{
				// hasnoGame always sets nashi, so this slot hides exactly on rows without a game;
				// otherwise it shows the leading digit, loaded from image/rank/num/ followed by
				// the digit.
				if(hasnoGame && nashi) {
					((AutoSprite)spriteArray[i]).gameObject.SetActive(false);
				} else {
					AutoSprite side_ = (AutoSprite)spriteArray[i];
					
					Texture2D tx2 = null;
					string rank_ = string.Format("image/rank/num/{0}", side1);
					
					tx2 = (Texture2D)UnityEngine.Resources.Load(rank_,typeof(Texture2D));
			   			
					side_.renderer.material.SetTexture("_MainTex",tx2);
				}
				
			} else if(spriteArray[i].name == "rankTop3") 
			{
				// The second digit slot is hidden for one-digit ranks.
				if(x1) {
					((AutoSprite)spriteArray[i]).gameObject.SetActive(false);
				} else {
					AutoSprite side_ = (AutoSprite)spriteArray[i];
					
					Texture2D tx2 = null;
					string rank_ = string.Format("image/rank/num/{0}", side2);
					
					tx2 = (Texture2D)UnityEngine.Resources.Load(rank_,typeof(Texture2D));
			   			
					side_.renderer.material.SetTexture("_MainTex",tx2);
				}

				
			} else if(spriteArray[i].name == "rankTop4") 
			{
				// The third digit slot is hidden for ranks below 100.
				if(x2 || x1) {
					((AutoSprite)spriteArray[i]).gameObject.SetActive(false);
				} else {
					AutoSprite side_ = (AutoSprite)spriteArray[i];
					
					Texture2D tx2 = null;
					string rank_ = string.Format("image/rank/num/{0}", side3);
					
					tx2 = (Texture2D)UnityEngine.Resources.Load(rank_,typeof(Texture2D));
			   			
					side_.renderer.material.SetTexture("_MainTex",tx2);
				}

				
			} else if(spriteArray[i].name == "rankTop5") 
			{
				// The fourth digit slot shows only for ranks above 999.
				if(x3 || x2 || x1) {
					((AutoSprite)spriteArray[i]).gameObject.SetActive(false);
				} else {
					AutoSprite side_ = (AutoSprite)spriteArray[i];
					
					Texture2D tx2 = null;
					string rank_ = string.Format("image/rank/num/{0}", side4);
					
					tx2 = (Texture2D)UnityEngine.Resources.Load(rank_,typeof(Texture2D));
			   			
					side_.renderer.material.SetTexture("_MainTex",tx2);
				}

			} 

		}
	}
	
	// 自分自身の順位地点を取得する
	private int getMyRankIndex() {
		// On the all board an unranked player is placed first, at index 0. Otherwise the result is
		// the first record whose rank is greater than the player's, or the record count when there
		// is none. Example: ranks 3, 5 and 8 with myrank 6 give index 2.
		if(comp_speedchampion_ranking.RANK_TYPE_ALL) {
			if(RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_UP ||
				RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_JOIN) {
				return 0;
			}
			for(int i=0; i<RushPacketFactory.Inst.getSpeedChampionRankingPacket.rankingRoleNum; i++) {
				if(RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank < RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[i].rank) {
					return i;
				}
			}
			return RushPacketFactory.Inst.getSpeedChampionRankingPacket.rankingRoleNum;
		} else {
			// This friend-board test reads NOT_JOIN from the all-board packet and then places the
			// player after all friend records.
			if(RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_JOIN) {
				return RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.SpeedChampionRoleInfos.Count;
			}
			// Same insertion search as on the all board, over speedChampionFriendInfos.
			for(int i=0; i<RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.speedChampionFriendInfos.Count; i++) {
				if(RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.myrank < RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.speedChampionFriendInfos[i].rank) {
					return i;
				}
			}
			return RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.speedChampionFriendInfos.Count;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, but only the row whose index VsBtns stored reacts. Clearing both
		// fields makes that happen once. Nothing in this class sets addfriendResult.
		if(KartOptions.Instance.addfriendResult && newItem.Index == KartOptions.Instance.addfriendIndex){
			
			KartOptions.Instance.addfriendResult = false;
			KartOptions.Instance.addfriendIndex = -1;
			
			addBtn.gameObject.SetActive(false);
			messBtn.gameObject.SetActive(true);

			// Nothing happens when the ranking screen or its script is missing.
			if(GameObject.Find("comp_speedchampion_ranking(Clone)/_script")!=null
				&& GameObject.Find("comp_speedchampion_ranking(Clone)/_script").GetComponent<comp_speedchampion_ranking>() !=null){
				GameObject.Find("comp_speedchampion_ranking(Clone)/_script").GetComponent<comp_speedchampion_ranking>().initFriendRank = false;	// 友人一覧の再初期化のため
			}
		}
		
	}
	
	private void mesBtn() {

		string path = string.Format ("Prefabs/default/controller/comp_friend_chat");
		GameObject main = (GameObject)Resources.Load (path);
		GameObject mes = (GameObject)Instantiate (main);
		mes.GetComponentInChildren<comp_friend_chat>().friendUserId = userid;
		mes.GetComponentInChildren<comp_friend_chat>().friendname.Text = username;
		
		// The photo comes from the first FriendsInfo entry with this row's user id; without a
		// match this method sets no userImg.
		for(int i=0; i<KartOptions.Instance.FriendsInfo.Count; i++) {
			if(KartOptions.Instance.FriendsInfo[i].UserID == userid){
				Texture2D Friendphoto =new Texture2D(16,16);
				byte[] photoGetByte = KartOptions.Instance.GetPhoto (KartOptions.Instance.FriendsInfo[i].photeoid, false);
				Friendphoto.LoadImage (photoGetByte);
				mes.GetComponentInChildren<comp_friend_chat>().userImg = Friendphoto;
				break;
			}
		}
		
		// Sets the static flag on comp_friend_chat, then stores the ranking screen and its script
		// in KartOptions and deactivates the screen without destroying it.
		comp_friend_chat.speedChampion = true;
		if(GameObject.Find ("comp_speedchampion_ranking(Clone)")!=null
			&& GameObject.Find ("comp_speedchampion_ranking(Clone)").GetComponentInChildren<comp_speedchampion_ranking>()!=null){
			KartOptions.Instance.speedChampionRank =  GameObject.Find ("comp_speedchampion_ranking(Clone)");
			KartOptions.Instance.speedChampionRankScript = KartOptions.Instance.speedChampionRank.GetComponentInChildren<comp_speedchampion_ranking>();
			KartOptions.Instance.speedChampionRank.SetActive(false);
		}
	}
	
	private void VsBtns() {
		MonoBehaviourMessage2Param<int ,int> msg2 = (MonoBehaviourMessage2Param<int, int>) MonoBehaviourMessageFactory.Instance.GetMessage( MonoBehaviourMessageType.RUSHCLIENT_MESSAGE );
        msg2.Initialize( this.userid, 66 );//友人追加
        MonoBehaviourExCenter.Instance.SendMessage( 0,1024, msg2 );
		
		// Records the requesting row so that Update on that row swaps the buttons once the result
		// flag is set.
		KartOptions.Instance.addfriendIndex = newItem.Index;
	}
}
