/*
 * Fills the player's ID balloon once on start. The glove sprite gets the image
 * KartManager.GetMyGloveImagePath picks for the player's RushPoint, and each named SpriteText
 * under the parent gets a localised label, the default user name or the multiplayer win and lose
 * counts.
 */
using UnityEngine;

public class comp_idBalloon : MonoBehaviour
{
	private SpriteText stUserName;

	private SpriteText stMultiWin;

	private SpriteText stMultiLose;

	private AutoSprite gloveImg;

	private int myRP;

	private void Start()
	{
		this.myRP = KartOptions.Instance.RushPoint;
		GameObject gameObject = base.transform.parent.gameObject;
		// Children are searched with inactive ones included, and each is matched by name, so an
		// object with any other name is simply left unset.
		Component[] componentsInChildren = gameObject.GetComponentsInChildren(typeof(AutoSprite), true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AutoSprite autoSprite = (AutoSprite)componentsInChildren[i];
			if (autoSprite.name == "my_glove_img")
			{
				this.gloveImg = autoSprite;
				string myGloveImagePath = KartManager.GetMyGloveImagePath(this.myRP);
				Texture tex = (Texture2D)Resources.Load(myGloveImagePath, typeof(Texture2D));
				this.gloveImg.renderer.material.SetTexture("_MainTex", tex);
			}
		}
		Component[] componentsInChildren2 = gameObject.GetComponentsInChildren(typeof(SpriteText), true);
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			SpriteText spriteText = (SpriteText)componentsInChildren2[j];
			if (spriteText.name == "id_text")
			{
				SpriteText spriteText2 = spriteText;
				// Each label first goes through fontManager.changeFont for MENUScript.LANGUAGE and
				// the normal style, and the returned SpriteText is the one whose text is set.
				spriteText2 = fontManager.changeFont(spriteText2, MENUScript.LANGUAGE, "normal");
				spriteText2.Text = MenuTextManager.Inst.GetText("MAIN_MYID");
			}
			else if (spriteText.name == "user_text")
			{
				this.stUserName = spriteText;
				this.stUserName = fontManager.changeFont(this.stUserName, MENUScript.LANGUAGE, "normal");
				this.stUserName.Text = KartOptions.Instance.DefaultUserName;
			}
			else if (spriteText.name == "record_text")
			{
				SpriteText spriteText3 = spriteText;
				spriteText3 = fontManager.changeFont(spriteText3, MENUScript.LANGUAGE, "normal");
				spriteText3.Text = MenuTextManager.Inst.GetText("MAIN_MULTI_RECORD");
			}
			else if (spriteText.name == "win_text")
			{
				this.stMultiWin = spriteText;
				this.stMultiWin = fontManager.changeFont(this.stMultiWin, MENUScript.LANGUAGE, "normal");
				// Win and lose labels are the count followed by a localised suffix, so 3 wins
				// shows as 3 followed by the MULTI_WIN text.
				this.stMultiWin.Text = KartOptions.Instance.MultiWin.ToString() + MenuTextManager.Inst.GetText("MULTI_WIN");
			}
			else if (spriteText.name == "lose_text")
			{
				this.stMultiLose = spriteText;
				this.stMultiLose = fontManager.changeFont(this.stMultiLose, MENUScript.LANGUAGE, "normal");
				this.stMultiLose.Text = KartOptions.Instance.MultiLose.ToString() + MenuTextManager.Inst.GetText("MULTI_LOSE");
			}
		}
	}

	private void RefreshList()
	{
	}

	private void GameTrackChanged()
	{
	}

	private void GameModeChanged()
	{
	}

	private void GameUserChanged()
	{
	}

	private void ReadyStatusChanged()
	{
	}

	private void BecameHost()
	{
	}
}
