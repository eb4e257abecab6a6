/*
 * Fills the speed champion panel from the stored ranking packet: the player name, own rank and
 * track name, the glove, portrait and track images, and a list of entry rows. The start button
 * sends a verify-challenge request. If the reply allows it, gameStart sets the race parameters and
 * buys any chosen start items before switching to the game stage. The purchase shares state
 * through KartOptions: BuyStartItem fills m_ItemReceived, and SendBuyMessage shows the loading
 * prefabs and sets a deadline. The WaitForBuyItemResult coroutine then polls the result flag and
 * the item list each frame until one of them changes or the deadline passes.
 */
using System.Collections;
using UnityEngine;

public class comp_explain_speedchampion : MonoBehaviour {
	GameObject go;
    Component[] spriteTextArray;
	Component[] autoSpriteArray;
	
	int trackIdx;
	string assetName;
	float fLoadingTime;
	/// <summary>
	/// The purchase wait lasts this many seconds; ShowLoading adds it to Time.time to get
	/// fLoadingTime.
	/// </summary>
	float fDefaultWaitTime = 3f;
	/// <summary>
	/// Public so it can be assigned in the Unity inspector; initPlayer fills it with rows.
	/// </summary>
	public UIScrollList list;

	void Start() {
		// The track comes from the ranking packet, not from the menu selection, and gameStart
		// later uses the same trackIdx.
		trackIdx = RushPacketFactory.Inst.getSpeedChampionRankingPacket.trackId;
		assetName = TrackAssetDefinitionManager.Instance.GetXmlDataById("Asset", trackIdx);

		go = transform.parent.gameObject;
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		for(int i=0; i<spriteTextArray.Length; i++) {
            if (spriteTextArray[i].name == "name_text") {
                ((SpriteText)spriteTextArray[i]).Text = KartOptions.Instance.DefaultUserName;
            }
	        else if (spriteTextArray[i].name == "ranknum") {
				// myrank can hold two sentinel values, shown as dashes or as a localized message;
				// any other value is printed as the number.
				if (RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_JOIN) {
					((SpriteText)spriteTextArray[i]).Text = "--";
				}
				else if (RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank == SpeedChampionRankingPacket.NOT_UP) {
					((SpriteText)spriteTextArray[i]).Text = SysTextManager.Inst.GetText("NOT_UP_RANK");
				}
				else {
					((SpriteText)spriteTextArray[i]).Text = RushPacketFactory.Inst.getSpeedChampionRankingPacket.myrank.ToString();
				}
			}
			else if (spriteTextArray[i].name == "trackname") {
				((SpriteText)spriteTextArray[i]).Text = TextManager.Instance.getValue(2, trackIdx, "Name");
			}
        }
			
		autoSpriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);

		for(int i=0; i<autoSpriteArray.Length; i++) {
            if (autoSpriteArray[i].name == "glove_img") {
                AutoSprite m = (AutoSprite)autoSpriteArray[i];

				// The glove image path depends on the player's RushPoint.
				Texture2D texture2D = (Texture2D)Resources.Load(KartManager.GetMyGloveImagePath(KartOptions.Instance.RushPoint) , typeof(Texture2D));
                m.renderer.material.SetTexture("_MainTex", texture2D);
            }
			else if (autoSpriteArray[i].name == "head_img") {
				AutoSprite c = (AutoSprite)autoSpriteArray[i];
                if (KartOptions.Instance.myPhotoString != null && KartOptions.Instance.myPhotoString.Length > 0)
                {
                    // The 16x16 size is only a starting value; LoadImage replaces it with the size
                    // of the decoded image.
                    Texture2D texture2D = new Texture2D(16, 16);
                    texture2D.LoadImage(KartOptions.Instance.myPhotoString);
                    c.renderer.material.SetTexture("_MainTex", texture2D);
                }
                else
                {
                    // Without photo bytes, a fixed character image is used instead.
                    string imagePath = string.Format("image/character/{0}", "dao");
                    Texture texture = (Texture)Resources.Load(imagePath);
                    c.renderer.material.SetTexture("_MainTex", texture);
                }
			}
			else if (autoSpriteArray[i].name == "trackImg") {
				string path = string.Format("image/track/{0}", assetName);
                Texture2D texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
												
				AutoSprite s = (AutoSprite)autoSpriteArray[i];
                s.renderer.material.SetTexture("_MainTex", texture);
				
			}
			else if (autoSpriteArray[i].name == "selectImg"){
				string path = "image/common/slot_select_bg";
				Texture2D texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
												
				AutoSprite s = (AutoSprite)autoSpriteArray[i];
                s.renderer.material.SetTexture("_MainTex", texture);
				
			}
        }
		this.initPlayer();
	}
	

	// Update is called once per frame
	void Update () {
	}
	
	void initPlayer()
	{
		// The list is cleared first so repeated calls do not stack rows; then one row per
		// SPEED_CHAMPION_MAXNUM is created from the same prefab.
		list.ClearList(true);
		
		for (int i = 0; i < SpeedChampionGameResultPacket.SPEED_CHAMPION_MAXNUM; i++) {
			string iFrontResPath = string.Format("Prefabs/default/list/list_speedchampion_menu_front");
			GameObject iFrontResPrefab = (GameObject)Resources.Load(iFrontResPath);
			list.CreateItem(iFrontResPrefab);
		}
	}
	
	
	void startBtn(){
		MonoBehaviourMessage2Param<int, int> objMessage = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		// Sets game type 5 on the shared packet before sending; gameStart reads haspower from the
		// reply.
		RushPacketFactory.Inst.getVerifyChallengePacket.gameType = 5;
		RushPacketFactory.Inst.getVerifyChallengePacket.type = 1;
		objMessage.Initialize(0, 71);
		MonoBehaviourExCenter.Instance.SendMessage(0, 1024, (MonoBehaviourMessage)objMessage);
	}

	void gameStart()
	{
		if (RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 0) {
			RushProtectData.Instance.encSelList = trackIdx.ToString();
			KartManager.Instance.parameter_.gameType_ = GameType.SPEED_CHAMPION;
			KartManager.Instance.parameter_.gameMode_ = GameMode.SPEED_MODE;
			KartOptions.Instance.SelectSpeedTrack = trackIdx;
			
			// The stage change happens inside BuyStartItem or its coroutine, not here.
			BuyStartItem();
		}
		else if (RushPacketFactory.Inst.getVerifyChallengePacket.haspower == 1062) {
			comp_menuChallenge.addPower();
		}
	}
	
	IEnumerator WaitForBuyItemResult()
	{
	
		// Loops while items are still pending and the deadline from ShowLoading has not passed.
		// Each pass waits one frame while the result flag is 0 and leaves as soon as the flag is
		// non-zero.
		while (KartOptions.Instance.m_ItemReceived.Count > 0
	       	   && fLoadingTime > Time.time) 
		{
			// 서버에서 아이템을 주었는 지 확인
			if (KartOptions.Instance.m_bBuyStartItemResult == 0)
			{
				yield return null;
			}
			else
			{
				break;
			}
		}
		
		ShowLoading(false);
		
		// The game starts only when the flag is 0 and the item list is empty. In every other case,
		// including a timeout with items left, the flag is reset to 0 and the player stays on the
		// menu.
		if(KartOptions.Instance.m_bBuyStartItemResult != 0
	       || KartOptions.Instance.m_ItemReceived.Count > 0)
		{
			KartOptions.Instance.m_bBuyStartItemResult = 0;
        }
		else
		{
			StageController.Instance.ChangeStage(StageType.GAME);
		}
		
	}
	
	void BuyStartItem()
	{
		// Sums the Lucci price of each chosen start item; int.Parse throws if a Price is not an
		// integer string.
		int result = 0;
		KartOptions.Instance.m_ItemReceived.Clear();
        // An id of zero or less means that slot has no item.
        if (KartOptions.Instance.m_StartItemState.iBoosterStartId > 0)
		{
			result += int.Parse(shopManager.Instance.productToProductID(KartOptions.Instance.m_StartItemState.iBoosterStartId).Price);
			KartOptions.Instance.m_ItemReceived.Add(KartOptions.Instance.m_StartItemState.iBoosterStartId);
		}
        if (KartOptions.Instance.m_StartItemState.iBoostTimeId > 0)
		{
			result += int.Parse(shopManager.Instance.productToProductID(KartOptions.Instance.m_StartItemState.iBoostTimeId).Price);
			KartOptions.Instance.m_ItemReceived.Add(KartOptions.Instance.m_StartItemState.iBoostTimeId);
		}
        if (KartOptions.Instance.m_StartItemState.iN2OStrengthId > 0)
		{
			result += int.Parse(shopManager.Instance.productToProductID(KartOptions.Instance.m_StartItemState.iN2OStrengthId).Price);
			KartOptions.Instance.m_ItemReceived.Add(KartOptions.Instance.m_StartItemState.iN2OStrengthId);
        }

        // Example: prices of 100 and 50 against 120 Lucci total 150, so the purchase box appears
        // and nothing starts.
        if (result > KartOptions.Instance.Lucci)
        {
            popupManager.Instance.ShowPurchaseMessageBox(1, string.Empty, SysTextManager.Inst.GetText("SHOP_NEED_LUCCI"), "Purchaseneedlucci");
        }
		else if (KartOptions.Instance.m_ItemReceived.Count > 0)
		{
			// SendBuyMessage must run first because it sets fLoadingTime, which the coroutine's
			// loop compares with Time.time.
			SendBuyMessage();
			StartCoroutine(WaitForBuyItemResult());
		}
		else
		{
			StageController.Instance.ChangeStage(StageType.GAME);
		}
	}
	
	void SendBuyMessage()
	{
		this.ShowLoading(true);
		// Reads index 0, which always exists here because BuyStartItem calls this only when the
		// list is not empty.
		Debug.Log ("buy start is send !!!  count is " + KartOptions.Instance.m_ItemReceived.Count + "  id is " + KartOptions.Instance.m_ItemReceived[0]);
		
		MonoBehaviourMessage2Param<int, int> objMessage = 
			(MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		objMessage.Initialize (0, 85);
		MonoBehaviourExCenter.Instance.SendMessage(0, 1024, (MonoBehaviourMessage)objMessage);
	}

	void ShowLoading(bool load)
	{
		if(load)
        {
			// Showing the loading prefabs also restarts the deadline; hiding removes the same two
			// prefabs by name.
			fLoadingTime = Time.time + fDefaultWaitTime;
            MENUScript.playPrefab("ui_login_wait");
            MENUScript.playPrefab("comp_loading_bar");

        }
        else
        {
			MENUScript.removePrefab("ui_login_wait");
			MENUScript.removePrefab("comp_loading_bar");
        }
	}
	
}
