using UnityEngine;

/// <summary>
/// A screen panel: its rectangle and drawing depth.
/// </summary>
public class GUIPanel
{
	public Rect rect_;
	public int depth_;

	public GUIPanel(float x, float y, float width, float height, int depth)
	{
		rect_ = new Rect(x, y, width, height);
		depth_ = depth;
	}
}
