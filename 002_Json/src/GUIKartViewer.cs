using UnityEngine;

/// <summary>
/// The menu's kart and character view, created on first use and kept across scenes. It keeps the
/// loadout it shows, whether it is shown and where; nothing renders here.
/// </summary>
public class GUIKartViewer : MonoBehaviour
{
	static GUIKartViewer instance_;
	public static GUIKartViewer Instance
	{
		get
		{
			if (instance_ == null) instance_ = Create<GUIKartViewer>("GUIKartViewer");
			return instance_;
		}
	}

	public static bool IsInstantiated()
	{
		return instance_ != null;
	}

	protected static T Create<T>(string name) where T : GUIKartViewer
	{
		GameObject go = new GameObject(name);
		DontDestroyOnLoad(go);
		return go.AddComponent<T>();
	}

	public byte kart_, character_, itemHand_, itemHead_, itemFace_, itemKart_;
	public bool isShown_;

	public void ChangeKartCharacter(byte kart, byte character, byte itemHand, byte itemHead, byte itemFace, byte itemKart)
	{
		kart_ = kart;
		character_ = character;
		itemHand_ = itemHand;
		itemHead_ = itemHead;
		itemFace_ = itemFace;
		itemKart_ = itemKart;
	}

	public void Show() { isShown_ = true; }
	public void Hide() { isShown_ = false; }
	public void ChngePos(Vector3 pos) { transform.localPosition = pos; }
	public void ResetPos() { transform.localPosition = Vector3.zero; }
}
