/*
 * Builds the speed-champion ranking panel from the ranking packet held by RushPacketFactory. Start
 * fills in the remaining time, the track name and the track images by searching the parent's
 * children by name. It then calls initPlayer, which fills the scroll list for the current mode.
 * The static RANK_TYPE_ALL flag selects the all-player or the friend ranking and is read by
 * initTitleTip, initNoInRank and initPlayer, so it must be set before initPlayer runs. The friend
 * view is requested from the server only until initPlayer has built it once, which initFriendRank
 * tracks.
 */
using UnityEngine;

public class comp_speedchampion_ranking : MonoBehaviour
{
	/// <summary>
	/// Parent of this script's object; every child lookup in Start searches below it, including
	/// inactive children.
	/// </summary>
	GameObject go;
	Component[] autoSpriteArray;
	Component[] spriteTextArray;

	public int trackIdx;
	public string assetName;
	public UIScrollList list;
	/// <summary>
	/// Set in Start from the child named "nodatatip"; initNoInRank dereferences it, so that child
	/// must exist before initPlayer runs.
	/// </summary>
	AutoSprite nodata;
	public UIButton changeToFriend;
    public UIButton changeToAll;
	/// <summary>
	/// Becomes true once initPlayer has built the friend view; until then changeToFriendFun sends a
	/// request instead of rebuilding the list.
	/// </summary>
	public bool initFriendRank;
	
	SpriteText titleTip;

    /// <summary>
    /// Static, so all instances share it; Start resets it to true so each panel opens on the
    /// all-player ranking.
    /// </summary>
    public static bool RANK_TYPE_ALL = true;

	void Start ()
	{
		RANK_TYPE_ALL = true;
		initFriendRank = false;

		trackIdx = RushPacketFactory.Inst.getSpeedChampionRankingPacket.trackId;
		assetName = TrackAssetDefinitionManager.Instance.GetXmlDataById("Asset",trackIdx);

		go = transform.parent.gameObject;
		// Treated as minutes: for 1500, min = 1500 % 60 = 0, hour = 25 % 24 = 1 and day = 1500 /
		// 1440 = 1.
		int remaintime = RushPacketFactory.Inst.getSpeedChampionRankingPacket.remaintime;
		int min = remaintime%60;
		int hour = (remaintime/60)%24;
		int day = ((remaintime/60)/24);
		bool bHideDay = false;
		bool bHideHour = false;
		bool bHideMin = false;
		// Only the largest nonzero unit stays visible: 1500 (day 1) shows just the day, 90 (day 0,
		// hour 1) shows just the hour, 30 shows just the minutes, and 0 hides all three.
		if(day<=0)
		{
			bHideDay = true;
			if(hour<=0)
			{
				bHideHour = true;
				if(min<=0)
				{
					bHideMin = true;
				}
				else
				{
					bHideMin = false;
				}
			}
			else
			{
				bHideHour = false;
				bHideMin = true;
			}
		}
		else
		{
			bHideDay = false;
			bHideHour = true;
			bHideMin = true;
		}
		// Also finds Transforms of inactive children; matching objects are only deactivated here
		// and never reactivated.
		Component[] tArray = go.GetComponentsInChildren(typeof(Transform), true);
		for(int i = 0; i < tArray.Length; i++)
		{
			if(tArray[i].name == "remaintimeday" && bHideDay)
			{
				tArray[i].transform.gameObject.SetActive(false);
			}
			else if(tArray[i].name == "remaintimehour" && bHideHour)
			{
				tArray[i].transform.gameObject.SetActive(false);
			}
			else if(tArray[i].name == "remaintimemin" && bHideMin)
			{
				tArray[i].transform.gameObject.SetActive(false);
			}
		}
		
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		for(int i = 0; i < spriteTextArray.Length; i++)
		{
			if(spriteTextArray[i].name == "timedaydetail")
			{
				(spriteTextArray[i] as SpriteText).Text = day.ToString();
			}
			else if(spriteTextArray[i].name == "timehourdetail")
			{
				(spriteTextArray[i] as SpriteText).Text = hour.ToString();
			}
			else if(spriteTextArray[i].name == "timemindetail")
			{
				(spriteTextArray[i] as SpriteText).Text = min.ToString();
			}
			else if(spriteTextArray[i].name == "titletip")
			{
				// Kept for initTitleTip, which runs from initPlayer and needs this set first.
				titleTip = spriteTextArray[i] as SpriteText;
			}
		}
		
		for(int i = 0; i < spriteTextArray.Length; i++)
		{
			if(spriteTextArray[i].name == "trackname")
			{
				(spriteTextArray[i] as SpriteText).Text = TextManager.Instance.getValue(2, trackIdx, "Name");
				break;
			}
		}
		
		autoSpriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);
		for(int i = 0; i < autoSpriteArray.Length; i++)
		{
			if(autoSpriteArray[i].name == "trackImg")
			{
				string texPath = string.Format("image/track/{0}", assetName);
				Texture2D trackTexture = (Texture2D)Resources.Load(texPath, typeof(Texture2D)); 					
				(autoSpriteArray[i] as AutoSprite).renderer.material.SetTexture("_MainTex", trackTexture);
			}
			else if(autoSpriteArray[i].name == "nodatatip")
			{
				nodata = (autoSpriteArray[i] as AutoSprite);					
			}
			else if(autoSpriteArray[i].name == "selectImg")
			{
				string texPath = "image/common/slot_select_bg";
				Texture2D trackTexture = (Texture2D)Resources.Load(texPath, typeof(Texture2D)); 					
				(autoSpriteArray[i] as AutoSprite).renderer.material.SetTexture("_MainTex", trackTexture);
			}	
		}
		
		// Must come after the searches above, because initTitleTip and initNoInRank use titleTip
		// and nodata.
		initPlayer();

		// Setting a result of 0 to -1 consumes it, so the rank-change prefab appears at most once
		// per result, and only when the old and new ranks differ.
		if(RushPacketFactory.Inst.getSpeedChampionGameResultPacket.result==0)
		{
			// 显示排名
			RushPacketFactory.Inst.getSpeedChampionGameResultPacket.result = -1;
			if(RushPacketFactory.Inst.getSpeedChampionGameResultPacket.oldrank != RushPacketFactory.Inst.getSpeedChampionGameResultPacket.newrank)
			{
				string connPath = string.Format("Prefabs/comp_ranknum");		
				GameObject comppath = (GameObject)Resources.Load(connPath);
				Instantiate(comppath);
			}
		}
	}

	void initNoInRank()
	{
		bool hasInRank = true;
		// In friend mode hasInRank stays true, so the no-data tip is always hidden there; in
		// all-player mode it shows when myrank equals NOT_UP or NOT_JOIN.
		if(RANK_TYPE_ALL)
		{
			if(RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank==SpeedChampionRankingPacket.NOT_UP || 
				RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank==SpeedChampionRankingPacket.NOT_JOIN)
			{
				hasInRank = false;
			}
		}

		if(hasInRank)
		{
			nodata.gameObject.SetActive(false);
		}
		else
		{
			nodata.gameObject.SetActive(true);
		}
	}

	void initTitleTip()
	{
		if(RANK_TYPE_ALL)
		{
			titleTip.Text = SysTextManager.Inst.GetText("RANKING_TYPTE_ALL");
		}
		else
		{
			titleTip.Text = SysTextManager.Inst.GetText("RANKING_TYPTE_FRIEND");
		}
	}

	public void initPlayer()
	{
		initTitleTip();
		initNoInRank();
		
		// Clearing first lets initPlayer be called again on each mode switch without stacking
		// items.
		list.ClearList(true);
		
		if(RANK_TYPE_ALL)
		{
			changeToFriend.gameObject.SetActive(true);
			changeToAll.gameObject.SetActive(false);

			// Creates one item more than the packet's count: a rankingRoleNum of 10 creates 11
			// items.
			int itemNum = RushPacketFactory.Inst.getSpeedChampionRankingPacket.rankingRoleNum+1;
			for(int i = 0; i<itemNum; ++i)
			{
				string roomPath = string.Format("Prefabs/default/list/list_championrank_list");
				GameObject game = (GameObject)Resources.Load(roomPath);
				list.CreateItem(game);
			}
		}
		else
		{
			changeToAll.gameObject.SetActive(true);
			changeToFriend.gameObject.SetActive(false);
			
			// Follows the same one-extra rule with the friend packet's count, so 4 friends create
			// 5 items.
			int itemNum = RushPacketFactory.Inst.getSpeedChampionFriendRnakingPacket.speedChampionFriendNum+1;
			for(int i = 0; i<itemNum; ++i)
			{
				string roomPath = string.Format("Prefabs/default/list/list_championrank_list");
				GameObject game = (GameObject)Resources.Load(roomPath);
				list.CreateItem(game);
			}
			initFriendRank = true;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void changeToFriendFun()
	{
		RANK_TYPE_ALL = false;
		// The first switch only sends the friend-ranking request and leaves the list as it is;
		// once initFriendRank is set, later switches rebuild from the stored friend packet.
		if(!initFriendRank)
		{
			MonoBehaviourMessage2Param<int, int> pos = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
            pos.Initialize(0, (int)RUSH_CLIENT_MESSAGE_ID.CM_RUSH_SPEEDCHAMPIONRANKING_FRIEND_REQ);
        	MonoBehaviourExCenter.Instance.SendMessage(0, 1024, pos);
		}
		else
		{
			initPlayer();
		}
	}

	void changeToAllFun()
	{
		// Rebuilds at once, since the all-player packet is already loaded.
		RANK_TYPE_ALL = true;
		initPlayer();
	}

	/// <summary>
	/// Clears the references KartOptions holds to this panel before destroying the parent object.
	/// </summary>
	void closeBtn()
	{
		KartOptions.Instance.speedChampionRank = null;
		KartOptions.Instance.speedChampionRankScript = null;
		Destroy(gameObject.transform.parent.gameObject);
	}
    
    /// <summary>
    /// Hides the friend list, destroys this panel and then switches the menu to 16.
    /// </summary>
    void startCompete()
    {
        KartOptions.Instance.friendList.SetActive(false);
        Destroy(gameObject.transform.parent.gameObject);
        MENUScript.SetCurrentMenu(16);
    }

    /// <summary>
    /// Opens the award prefab on top without closing the ranking panel.
    /// </summary>
    void checkaward()
    {
        string fullPath = string.Format("Prefabs/default/controller/comp_award");
        GameObject awardPrefab = (GameObject)Resources.Load(fullPath);
        Instantiate(awardPrefab);
    }
}
