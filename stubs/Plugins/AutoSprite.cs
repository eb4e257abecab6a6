// Stand-in for the EZ GUI add-on's sprites (AutoSpriteBase, AutoSprite): size, colour, state and visibility kept as values; nothing renders.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class AutoSpriteBase : MonoBehaviour
{
	public float width, height;
	public Color Color = Color.white;
	public int stateIndex;
	bool hidden;

	public void SetSize(float w, float h) { width = w; height = h; }
	public void SetState(int index) { stateIndex = index; }
	public void Hide(bool tf) { hidden = tf; }
	public bool IsHidden() { return hidden; }
}

public class AutoSprite : AutoSpriteBase
{
}
