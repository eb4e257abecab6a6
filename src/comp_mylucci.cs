/*
 * Fills a player-info panel with currency, point and power counts from KartOptions and keeps them
 * current. Start finds sibling controls under the parent object by name. It shows the charge
 * button only when iOSUtil.isCanCharge allows it, hides the power background outside menu position
 * 16, and restyles each text with fontManager for the current language. Update then rewrites four
 * of the texts every frame. The button handlers start a charge request, open a purchase panel when
 * the game connection is live, or offer to buy power at a price picked by the purchase count.
 */
using UnityEngine;
using NXMP;

public class comp_mylucci : MonoBehaviour {
	GameObject go;
	Component[] spriteTextArray;
	Component[] autoSprite;
	Component[] uiBtn;
	SpriteText st_lucci;
	SpriteText st_rp;
	SpriteText st_silver;
	SpriteText st_point;
	SpriteText mainmenu_myInfo_mypower_text;
	GameObject btn_Charge;

	// Use this for initialization
	void Start () {
		go = transform.parent.gameObject;
		spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);
		autoSprite = go.GetComponentsInChildren(typeof(AutoSprite), true);
		uiBtn = go.GetComponentsInChildren(typeof(UIButton), true);
		for (int i = 0; i < uiBtn.Length; i++) {
			if (uiBtn[i].name == "ChargeBtn") {
				uiBtn[i].gameObject.SetActive(iOSUtil.isCanCharge);
				// Only the first control named ChargeBtn is shown or hidden; the loop stops there.
				break;
			}
		}
		for (int k = 0; k < autoSprite.Length; k++) {
			if (autoSprite[k].name == "mainmenu_myInfo_power_bg") {
				if (MENUScript.currentMenuPos != 16) {
					autoSprite[k].gameObject.SetActive(false);
				}
			}
		}
		for (int j=0; j<spriteTextArray.Length; j++) {

			if (spriteTextArray[j].name == "mainmenu_myInfo_mypower_text") {
				mainmenu_myInfo_mypower_text = (SpriteText)spriteTextArray[j];
				// changeFont returns the SpriteText to use, so the field is reassigned to its
				// result before the text is set.
				mainmenu_myInfo_mypower_text = fontManager.changeFont(mainmenu_myInfo_mypower_text, MENUScript.LANGUAGE, "normal");
				// Power is shown against a fixed cap; for example, current_power 35 reads 35/100.
				mainmenu_myInfo_mypower_text.Text = string.Format("{0}/100", KartOptions.Instance.current_power);
			}
			if(spriteTextArray[j].name == "myLucci_title")
			{
				st_lucci = (SpriteText)spriteTextArray[j];
				st_lucci = fontManager.changeFont(st_lucci, MENUScript.LANGUAGE, "normal");
				st_lucci.Text = KartOptions.Instance.Lucci.ToString();
			}
			
			if(spriteTextArray[j].name == "mainmenu_myInfo_myRp_text")
			{
				st_rp = (SpriteText)spriteTextArray[j];
				st_rp = fontManager.changeFont(st_rp, MENUScript.LANGUAGE, "normal");
				st_rp.Text = KartOptions.Instance.RushPoint.ToString();
			}

			if(spriteTextArray[j].name == "mainmenu_myInfo_diamond_text" )
			{
				st_silver = (SpriteText)spriteTextArray[j];
				st_silver = fontManager.changeFont(st_silver, MENUScript.LANGUAGE, "normal");
				st_silver.Text = KartOptions.Instance.Silver.ToString();
			}
			if(spriteTextArray[j].name == "mainmenu_myInfo_point_text" )
			{
				st_point = (SpriteText)spriteTextArray[j];
				st_point = fontManager.changeFont(st_point, MENUScript.LANGUAGE, "normal");
				// The point text is set once to a fixed 100 and, unlike the other four, Update
				// never refreshes it.
				st_point.Text = "100";
			}
		}
	}
	public void ChargeBtn()
	{
		// Passed by position to iOSEvent.ChargeRequest in this order: app id, app key, notify
		// address as host:port, user serial number and user name.
		string[] item = {
			"YOUR_CHARGE_APP_ID",
			"YOUR_CHARGE_APP_KEY",
			KartOptions.Instance.CharegeNotifyIP + ":" + KartOptions.Instance.ChargeNotifyPort,
			KartOptions.Instance.DefaultUserSN,
			KartOptions.Instance.DefaultUserName};
		iOSEvent.ChargeRequest(item);
	}
	void addSilver()
	{
		// The buy panel loads only when the game connection is up and a game session exists.
		// Otherwise a network error box with the TryReconnect callback is shown, and both the
		// login state and the game state are reset.
		if (RushServer.Inst.IsGameConn() && RushServerInfo.serverInfo.IsGetSession(RushServerType.TYPE_GAME)) {
			string path = string.Format("Prefabs/default/controller/comp_buylucci");
			GameObject compPrefabs = (GameObject)Resources.Load(path);
			Instantiate(compPrefabs);

		} else {
			popupManager.Instance.ShowMessageBox((int)UIMsgBox.MSGBOX_STYLE.OK_ONLY, string.Empty, SysTextManager.Inst.GetText("COMMON_ERROR_NETWORK"), "TryReconnect");
			RushServerInfo.serverInfo.ResetLogin();
			RushServerInfo.serverInfo.ResetGame();
		}
	}
	void addPower()
	{
		// Maps the count of power purchases to a product id in pairs: 0–1 give 101, 2–3 give 102,
		// 4–5 give 103, and 6 or more give 104. A negative count matches no case and leaves 0.
		int type = 0;
		if (KartOptions.Instance.buypowers == 0)
		{
			type = 101;
		}
		else if (KartOptions.Instance.buypowers == 1)
		{
			type = 101;
		}
		else if (KartOptions.Instance.buypowers == 2)
		{
			type = 102;
		}
		else if (KartOptions.Instance.buypowers == 3)
		{
			type = 102;
		}
		else if (KartOptions.Instance.buypowers == 4)
		{
			type = 103;
		}
		else if (KartOptions.Instance.buypowers == 5)
		{
			type = 103;
		}
		else if (KartOptions.Instance.buypowers == 6)
		{
			type = 104;
		}
		else if (KartOptions.Instance.buypowers >= 7)
		{
			type = 104;
		}
		RushProduct product = shopManager.Instance.productToProductID(type);
		// An unknown product id returns without showing any message.
		if (product == null)
		{
			return;
		}

		string msg = string.Empty;
		// The three checks split power into empty, full and partly filled. Full shows an
		// information box with no buy callback, and the other two offer BuyPower. A value outside
		// 0..100 matches none and shows nothing.
		if(KartOptions.Instance.current_power == 0){
			msg = string.Format(SysTextManager.Inst.GetText("BUY_POWER"), product.Price);
			popupManager.Instance.ShowMessageBox((int)UIMsgBox.MSGBOX_STYLE.RETRY_CANCEL, string.Empty, msg,"BuyPower");
		}
		if(KartOptions.Instance.current_power == 100){
			msg = string.Format(SysTextManager.Inst.GetText("BUY_POWER_FULL"), product.Price);
			popupManager.Instance.ShowMessageBox(2,msg);
		}
		if(KartOptions.Instance.current_power > 0 && KartOptions.Instance.current_power < 100){
			msg = string.Format(SysTextManager.Inst.GetText("BUY_POWER_NOEMPTY"), product.Price);
			popupManager.Instance.ShowMessageBox((int)UIMsgBox.MSGBOX_STYLE.RETRY_CANCEL, string.Empty, msg,"BuyPower");
		}
	}
	// Update is called once per frame
	void Update () {
		// Relies on Start having found all four texts; a field left null makes these assignments
		// throw every frame.
		st_lucci.Text = KartOptions.Instance.Lucci.ToString();
		st_rp.Text = KartOptions.Instance.RushPoint.ToString();
		st_silver.Text = KartOptions.Instance.Silver.ToString();
		mainmenu_myInfo_mypower_text.Text = string.Format("{0}/100",KartOptions.Instance.current_power);
	}
}
