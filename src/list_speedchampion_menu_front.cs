/*
 * Fills one row of the speed-champion ranking from the ranking packet entry at the row's list
 * index, then manages its add-friend button. A tap sends a friend request for that row's user id
 * through the message center and records the row index in KartOptions. Each frame the row checks
 * KartOptions for a successful result carrying its own index; when it finds one, it clears both
 * shared values and hides its button.
 */
using UnityEngine;

public class list_speedchampion_menu_front : MonoBehaviour {
	
	GameObject	go;
	Component[] spriteArray; 
	Component[] spriteTextArray; 
	Component[] btnArray;
	
	private SpeedChampionRankingPacket.SpeedChampionRoleInfo speedChampionRoleInfo;
	private int userid;
	private IUIListObject newItem;
	private UIButton addBtn;
	void Start() {
		
		go = this.transform.parent.gameObject;
		newItem = go.GetComponent(typeof(IUIListObject)) as IUIListObject;
		// The row index must be within the packet's role info list, because the entry is read
		// directly by that index.
		speedChampionRoleInfo = RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[newItem.Index];
		userid = speedChampionRoleInfo.id;
		
		btnArray = go.GetComponentsInChildren(typeof(UIButton),true);
		for(int i = 0; i < btnArray.Length; i++)
		{
			if(btnArray[i].name == "addBtn")
			{
				addBtn = btnArray[i] as UIButton;
				
				// The button stays visible only for a user id other than -1 who is not already a
				// friend; the loop stops at the first button named addBtn.
				if (speedChampionRoleInfo.id == -1 || userData.Instance.isFriendRelation(speedChampionRoleInfo.id))
				{
					addBtn.gameObject.SetActive(false);
				}
				break;
			}
		}
		
		
		spriteArray = go.GetComponentsInChildren(typeof(AutoSprite),true);
		for(int i = 0; i < spriteArray.Length; i++)
		{
			if(spriteArray[i].name == "head")    //写入玩家游戏头像图片
			{
				AutoSprite image = spriteArray[i] as AutoSprite;
				
				if (speedChampionRoleInfo.head != null && speedChampionRoleInfo.head.Length > 0)
				{
    				// The 16 by 16 size is only a starting point, because loading encoded image
    				// bytes resizes the texture to fit the image; a null or empty head leaves the
    				// sprite's existing texture in place.
    				Texture2D          hImg = new Texture2D(16,16);
    				hImg.LoadImage(speedChampionRoleInfo.head);
    				image.renderer.material.SetTexture("_MainTex", hImg);
				}
			}
			else if(spriteArray[i].name == "character")    //写入玩家游戏选择的角色图片
			{
				AutoSprite image = spriteArray[i] as AutoSprite;
				
				int character = speedChampionRoleInfo.character;
				string strImgName = CharacterAssetDefinitionManager.Instance.GetXmlDataById("Asset", character);
				if (strImgName != null)
				{
					string imgPath = string.Format("image/{0}/{1}", "character", strImgName);
					Texture2D cImg = Resources.Load(imgPath, typeof(Texture2D)) as Texture2D;
					image.renderer.material.SetTexture("_MainTex", cImg);
				}
			}
		}
		 
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true); 
		for(int i = 0; i < spriteTextArray.Length; ++i)
		{
			if(spriteTextArray[i].name == "nickname" && speedChampionRoleInfo.name != null)    //玩家昵称
			{
				(spriteTextArray[i] as SpriteText).Text = speedChampionRoleInfo.name;
			}
			else if (spriteTextArray[i].name == "ranknum")    //排名次数
			{
				if (speedChampionRoleInfo.rank == 0)
				{
					(spriteTextArray[i] as SpriteText).Text = "--";
				}
				else
				{
					(spriteTextArray[i] as SpriteText).Text = speedChampionRoleInfo.rank.ToString();
				}
			}
		}
	}
	
	void Update()
	{
		// Clearing the flag and resetting the index to -1 right away means one result is applied
		// to one row, once; no row index matches until another request records a new one.
		if (KartOptions.Instance.addfriendResult && newItem.Index == KartOptions.Instance.addfriendIndex)
		{
			KartOptions.Instance.addfriendResult = false;
            KartOptions.Instance.addfriendIndex = -1;
			addBtn.gameObject.SetActive(false);
		}
	}
	
	private void add_btn()
	{
		MonoBehaviourMessage2Param<int, int> msg = MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE)
			as MonoBehaviourMessage2Param<int, int>;
		msg.Initialize(userid, (int)RushClientNotification.E_ADD_FRIEND_REQUEST);
		MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourID.ID_RUSH_CLIENT, MonoBehaviourID.ID_UNITY, msg);
		KartOptions.Instance.addfriendIndex = newItem.Index;
	}
}
