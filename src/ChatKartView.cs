using UnityEngine;

/// <summary>
/// The kart view of a chat window, showing the loadout of the user chatted with: created on first
/// use and kept across scenes, it keeps the loadout it shows and whether it is shown; nothing
/// renders here.
/// </summary>
public class ChatKartView : MonoBehaviour
{
	static ChatKartView instance_;
	public static ChatKartView Instance
	{
		get
		{
			if (instance_ == null)
			{
				GameObject go = new GameObject("ChatKartView");
				DontDestroyOnLoad(go);
				instance_ = go.AddComponent<ChatKartView>();
			}
			return instance_;
		}
	}

	ViewElem shown_ = new ViewElem();
	public bool isShown_;

	public void ChangeKartCharacter(byte kart, byte character, byte itemHand, byte itemHead, byte itemFace, byte itemKart)
	{
		shown_ = new ViewElem(kart, character, itemHand, itemHead, itemFace, itemKart, 0, 0, 1, 0);
	}

	public void Show() { isShown_ = true; }
}
