// Stand-in for the EZ GUI add-on's SpriteText: a text label that keeps its text, colour, size and font; nothing renders.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	public TextAsset font;
	bool hidden;

	public string Text { get { return text; } set { text = value ?? ""; } }
	public Color Color { get { return color; } set { color = value; } }

	public void SetColor(Color c) { color = c; }
	public void SetCharacterSize(float size) { characterSize = size; }
	public void SetFont(TextAsset newFont, Material fontMaterial) { font = newFont; }

	/// <summary>Width of a string at the current size: half a character size per character.</summary>
	public float GetWidth(string s) { return (s ?? "").Length * characterSize * 0.5f; }

	public void Hide(bool tf) { hidden = tf; }
	public bool IsHidden() { return hidden; }
}
