/*
 * Fills the main menu's player panel from KartOptions: Start finds the name and rush point texts
 * and the photo sprite by child name, then fills them, and RefreshMyInfo and SetTexture can be
 * called again later; BuyPower sends a BUY_POWER request to the client send stage.
 */
using UnityEngine;

/// <summary>
/// The main menu's player panel: name, rush point and photo from KartOptions.
/// </summary>
public class comp_mainmenu_myInfo : MonoBehaviour
{
	SpriteText nameText;
	SpriteText rpText;
	AutoSprite photo;

	void Start()
	{
		GameObject go = transform.parent.gameObject;
		foreach (SpriteText st in go.GetComponentsInChildren<SpriteText>(true))
		{
			// Both texts must exist under these names, or RefreshMyInfo meets a null field.
			if (st.name == "mainmenu_myInfo_myId_text") nameText = st;
			else if (st.name == "mainmenu_myInfo_myRp_text") rpText = st;
		}
		foreach (AutoSprite s in go.GetComponentsInChildren<AutoSprite>(true))
			if (s.name == "photo") photo = s;
		// These run only after the lookups, since both read the fields found above.
		RefreshMyInfo();
		SetTexture();
	}

	public void RefreshMyInfo()
	{
		nameText.Text = KartOptions.Instance.DefaultUserName;
		rpText.Text = KartOptions.Instance.RushPoint.ToString();
	}

	/// <summary>Shows the stored photo, when there is one.</summary>
	public void SetTexture()
	{
		if (KartOptions.Instance.myPhotoString == null || KartOptions.Instance.myPhotoString.Length == 0) return;
		// LoadImage resizes the texture to the decoded image, so the starting 16 by 16 size does
		// not matter.
		Texture2D texture = new Texture2D(16, 16);
		texture.LoadImage(KartOptions.Instance.myPhotoString);
		photo.renderer.material.SetTexture("_MainTex", texture);
	}

	public static void BuyPower()
	{
		MonoBehaviourMessage2Param<int, int> msg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		msg.Initialize(0, (int)RUSH_CODE.BUY_POWER);
		MonoBehaviourExCenter.Instance.SendMessage(MonoBehaviourID.NO_TYPE, MonoBehaviourID.STAGE_CLIENT_SEND, msg);
	}
}
