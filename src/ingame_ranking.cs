/*
 * Draws a six-slot race ranking board. Start finds six rank-number sprites and six name labels by
 * name, loads a normal and a highlighted texture per slot, hides everything, then fills the slots
 * once from KartManager. Update repaints every frame: each kart's rank from the course object
 * picks its slot, the player's slot gets the highlighted texture, a wider sprite and a yellow
 * name, and other slots get the normal texture and a white name. MULTI and MULTI_SINGLE walk every
 * kart slot and skip empty ones, while other modes walk the first GetGoKartCount karts.
 */
using UnityEngine;

public class ingame_ranking : MonoBehaviour
{
	private GameObject go;
	private Component[] spriteArray;
	private Component[] spriteTextArray;

	private string language;

	private float xx;

	/// <summary>
	/// Slot k of each array belongs to rank position k, so slot 0 is first place and loads
	/// ranking_1; rank indices used below must stay within 0 to 5.
	/// </summary>
	private Texture2D[] texture = new Texture2D[6];
	private Texture2D[] texture_me = new Texture2D[6];
	private SpriteText[] RankName = new SpriteText[6];
	private AutoSprite[] RankNumber = new AutoSprite[6];
	
	void Start()
	{
		this.language = MENUScript.LANGUAGE;
		go = transform.parent.gameObject;
		spriteArray = go.GetComponentsInChildren(typeof(AutoSprite), true);
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		
		// Each ranking{k}_bg sprite starts with its normal texture and hidden; a renderer is
		// enabled only when a kart is placed in that slot.
		for(int i=0; i<spriteArray.Length; i++){
			if(spriteArray[i].name == "ranking1_bg"){
				RankNumber[0] = (AutoSprite)spriteArray[i];
				texture[0] = (Texture2D)Resources.Load("image/ingame/ranking_1", typeof(Texture2D));
				texture_me[0] = (Texture2D)Resources.Load("image/ingame/ranking_1_me", typeof(Texture2D));
				RankNumber[0].renderer.material.SetTexture("_MainTex", texture[0]);
				RankNumber[0].renderer.enabled = false;
			}else if(spriteArray[i].name == "ranking2_bg"){
				RankNumber[1] = (AutoSprite)spriteArray[i];
				texture[1] = (Texture2D)Resources.Load("image/ingame/ranking_2", typeof(Texture2D));
				texture_me[1] = (Texture2D)Resources.Load("image/ingame/ranking_2_me", typeof(Texture2D));
				RankNumber[1].renderer.material.SetTexture("_MainTex", texture[1]);
				RankNumber[1].renderer.enabled = false;
			}else if(spriteArray[i].name == "ranking3_bg"){
				RankNumber[2] = (AutoSprite)spriteArray[i];
				texture[2] = (Texture2D)Resources.Load("image/ingame/ranking_3", typeof(Texture2D));
				texture_me[2] = (Texture2D)Resources.Load("image/ingame/ranking_3_me", typeof(Texture2D));
				RankNumber[2].renderer.material.SetTexture("_MainTex", texture[2]);
				RankNumber[2].renderer.enabled = false;
			}else if(spriteArray[i].name == "ranking4_bg"){
				RankNumber[3] = (AutoSprite)spriteArray[i];
				texture[3] = (Texture2D)Resources.Load("image/ingame/ranking_4", typeof(Texture2D));
				texture_me[3] = (Texture2D)Resources.Load("image/ingame/ranking_4_me", typeof(Texture2D));
				RankNumber[3].renderer.material.SetTexture("_MainTex", texture[3]);
				RankNumber[3].renderer.enabled = false;
			}else if(spriteArray[i].name == "ranking5_bg"){
				RankNumber[4] = (AutoSprite)spriteArray[i];
				texture[4] = (Texture2D)Resources.Load("image/ingame/ranking_5", typeof(Texture2D));
				texture_me[4] = (Texture2D)Resources.Load("image/ingame/ranking_5_me", typeof(Texture2D));
				RankNumber[4].renderer.material.SetTexture("_MainTex", texture[4]);
				RankNumber[4].renderer.enabled = false;
			}else if(spriteArray[i].name == "ranking6_bg"){
				RankNumber[5] = (AutoSprite)spriteArray[i];
				texture[5] = (Texture2D)Resources.Load("image/ingame/ranking_6", typeof(Texture2D));
				texture_me[5] = (Texture2D)Resources.Load("image/ingame/ranking_6_me", typeof(Texture2D));
				RankNumber[5].renderer.material.SetTexture("_MainTex", texture[5]);
				RankNumber[5].renderer.enabled = false;
			}
		}
		
		for(int j=0; j<spriteTextArray.Length; j++){
			if(spriteTextArray[j].name == "ranking1_text"){
				RankName[0] = (SpriteText)spriteTextArray[j];
				RankName[0] = fontManager.changeFont(RankName[0], this.language, "normal");
				// Names start empty and hidden so unused slots stay blank.
				RankName[0].text = string.Empty;
				RankName[0].renderer.enabled = false;
			}else if(spriteTextArray[j].name == "ranking2_text"){
				RankName[1] = (SpriteText)spriteTextArray[j];
				RankName[1] = fontManager.changeFont(RankName[1], this.language, "normal");
				RankName[1].text = string.Empty;
				RankName[1].renderer.enabled = false;
			}else if(spriteTextArray[j].name == "ranking3_text"){
				RankName[2] = (SpriteText)spriteTextArray[j];
				RankName[2] = fontManager.changeFont(RankName[2], this.language, "normal");
				RankName[2].text = string.Empty;
				RankName[2].renderer.enabled = false;
			}else if(spriteTextArray[j].name == "ranking4_text"){
				RankName[3] = (SpriteText)spriteTextArray[j];
				RankName[3] = fontManager.changeFont(RankName[3], this.language, "normal");
				RankName[3].text = string.Empty;
				RankName[3].renderer.enabled = false;
			}else if(spriteTextArray[j].name == "ranking5_text"){
				RankName[4] = (SpriteText)spriteTextArray[j];
				RankName[4] = fontManager.changeFont(RankName[4], this.language, "normal");
				RankName[4].text = string.Empty;
				RankName[4].renderer.enabled = false;
			}else if(spriteTextArray[j].name == "ranking6_text"){
				RankName[5] = (SpriteText)spriteTextArray[j];
				RankName[5] = fontManager.changeFont(RankName[5], this.language, "normal");
				RankName[5].text = string.Empty;
				RankName[5].renderer.enabled = false;
			}
		}
		
		// Multiplayer kart arrays can have gaps, so rankCount counts only non-null karts and fills
		// slots without holes; with karts at indices 0, 2 and 3 the board uses slots 0 to 2.
		if(KartManager.Instance.parameter_.gameType_ == GameType.MULTI || KartManager.Instance.parameter_.gameType_ == GameType.MULTI_SINGLE) {
			int rankCount = 0;
			for (int i = 0; i < KartManager.PLAYER_MAX_KART; i++) {
				
				if (KartManager.Instance.parameter_.kart_[i] != null) {
					int index = KartManager.Instance.goCourse_.GetRank(rankCount);
				
					// The slot is highlighted when GetRank(rankCount) equals GetMyRank; the name
					// shown is that of the kart at array index i.
					if (KartManager.Instance.goCourse_.GetMyRank() == index) {
						RankNumber[rankCount].renderer.material.SetTexture("_MainTex", texture_me[rankCount]);
						RankNumber[rankCount].renderer.enabled = true;
							
						RankName[rankCount].text = KartManager.Instance.parameter_.kart_[i].name_;
						RankName[rankCount].renderer.enabled = true;
						RankName[rankCount].color = Color.yellow;
					} else {
						RankNumber[rankCount].renderer.material.SetTexture("_MainTex", texture[rankCount]);
						RankNumber[rankCount].renderer.enabled = true;
						
						RankName[rankCount].text = KartManager.Instance.parameter_.kart_[i].name_;
						RankName[rankCount].renderer.enabled = true;
						RankName[rankCount].color = Color.white;
					}
					rankCount++;
				}
			}
		} else {
			// Slot i is highlighted when i equals GetMyRank and then shows the player kart's name;
			// other slots show kart i's name if that kart exists. With GetMyRank() returning 1,
			// slot 1 shows the player's name in yellow.
			for(int i = 0; i < KartManager.Instance.GetGoKartCount(); i++) {
				if(i == KartManager.Instance.goCourse_.GetMyRank()) {
					RankNumber[i].renderer.material.SetTexture("_MainTex", texture_me[i]);
					RankNumber[i].renderer.enabled = true;
					
					RankName[i].text = KartManager.Instance.parameter_.kart_[KartManager.PLAYER_KART_IDX].name_;
					RankName[i].renderer.enabled = true;
					RankName[i].color = Color.yellow;
				}
				else if(KartManager.Instance.parameter_.kart_[i] != null) {
					RankNumber[i].renderer.material.SetTexture("_MainTex", texture[i]);
					RankNumber[i].renderer.enabled = true;
					
					RankName[i].text = KartManager.Instance.parameter_.kart_[i].name_;
					RankName[i].renderer.enabled = true;
					RankName[i].color = Color.white;
				}
			}
		}
		
		this.xx = RankName[1].transform.position.x;
	}

	void Update()
	{
		if(KartManager.Instance.parameter_.gameType_ == GameType.MULTI || KartManager.Instance.parameter_.gameType_ == GameType.MULTI_SINGLE) {
			for (int i = 0; i < KartManager.PLAYER_MAX_KART; i++) {
				
				if (KartManager.Instance.parameter_.kart_[i] != null) {
				// GetRank(i) gives kart i's rank position; -1 is treated as unranked and that kart
				// is skipped this frame.
				int index = KartManager.Instance.goCourse_.GetRank(i);
				
					// Example: if GetRank(3) and GetMyRank() both return 0, slot 0 gets
					// ranking_1_me, an x scale of 1.2 and kart 3's name in yellow.
					if (KartManager.Instance.goCourse_.GetMyRank() == index && index > -1) {
						RankNumber[index].renderer.material.SetTexture("_MainTex", texture_me[index]);
						RankNumber[index].transform.localScale = new Vector3(1.2f, 1, 1);						
						if(KartManager.Instance.parameter_.kart_[i].name_ != null) {
							// The label is reread from spriteTextArray by slot index, so the
							// index-th SpriteText under the parent must be the name label for that
							// slot.
							RankName[index] = (SpriteText)spriteTextArray[index];
						
							RankName[index] = fontManager.changeFont(RankName[index], this.language, "normal");
							RankName[index].text = KartManager.Instance.parameter_.kart_[i].name_;
							RankName[index].color = Color.yellow;	
						}
					} else if(index > -1) {
						RankNumber[index].renderer.material.SetTexture("_MainTex", texture[index]);
						// Scale goes back to 1 every frame, undoing the 1.2 width once the player
						// leaves this slot.
						RankNumber[index].transform.localScale = new Vector3(1, 1, 1);							
					
						if(KartManager.Instance.parameter_.kart_[i].name_ != null) {
							RankName[index] = (SpriteText)spriteTextArray[index];
						
							RankName[index] = fontManager.changeFont(RankName[index], this.language, "normal");
							RankName[index].text = KartManager.Instance.parameter_.kart_[i].name_;
							// userData is keyed by kart index; a kart marked disconnected keeps
							// its place but shows its name in red, and a missing entry counts as
							// connected.
							if (userData.Instance.mUserDataDict.ContainsKey(i) && userData.Instance.mUserDataDict[i].IsDisconnect) {
								RankName[index].color = Color.red;	
							} else {
								RankName[index].color = Color.white;
							}
						}
					}
				}
			}
		} else {
			for(int i = 0; i < KartManager.Instance.GetGoKartCount(); i++) {
				// Same slot logic as the multiplayer branch without the disconnect colour; the
				// highlighted slot always takes its name from the kart at PLAYER_KART_IDX rather
				// than kart i.
				int index = KartManager.Instance.goCourse_.GetRank(i);
				
				if(index > -1 && index == KartManager.Instance.goCourse_.GetMyRank()) {
					RankNumber[index].renderer.material.SetTexture("_MainTex", texture_me[index]);
					RankNumber[index].transform.localScale = new Vector3(1.2f, 1, 1);
			
					if(KartManager.Instance.parameter_.kart_[KartManager.PLAYER_KART_IDX].name_ != null) {
						RankName[index] = (SpriteText)spriteTextArray[index];
						
						RankName[index] = fontManager.changeFont(RankName[index], this.language, "normal");
						RankName[index].text = KartManager.Instance.parameter_.kart_[KartManager.PLAYER_KART_IDX].name_;
						RankName[index].color = Color.yellow;
					}
				}
				else if(index > -1) {
					RankNumber[index].renderer.material.SetTexture("_MainTex", texture[index]);
					RankNumber[index].transform.localScale = new Vector3(1, 1, 1);							
					
					if(KartManager.Instance.parameter_.kart_[i].name_ != null) {
						RankName[index] = (SpriteText)spriteTextArray[index];
						
						RankName[index] = fontManager.changeFont(RankName[index], this.language, "normal");
						RankName[index].text = KartManager.Instance.parameter_.kart_[i].name_;
						RankName[index].color = Color.white;
					}
				}
			}
		}
	}
}
