/*
 * Finds the UVs of a character in a fixed-size font grid: cells of charSize, gap apart, laid out
 * left to right from the top left of the uv rectangle, offset by offset. The screen rect is not needed for UVs.
 */
using UnityEngine;

public class GUIFontCalculator : FontCalculatorInterface
{
	public const float DEFAULT_GAP = 0f;

	private Rect uv_;
	private Vector2 charSize_;
	private Vector2 offset_;
	private float gap_;

	public GUIFontCalculator(Rect uv, Rect rect, Vector2 charSize, Vector2 offset, float gap)
	{
		uv_ = uv;
		charSize_ = charSize;
		offset_ = offset;
		gap_ = gap;
	}

	public void SetUV(Rect uv)
	{
		uv_ = uv;
	}

	// Writes the four corners (bottom left, top left, top right, bottom right) at uvs[idx..idx+3].
	public bool GetUV(int charIdx, ref Vector2[] uvs, int idx)
	{
		float stepX = charSize_.x + gap_;
		int perRow = stepX > 0f ? (int)((uv_.width - offset_.x + gap_) / stepX) : 0;
		if (perRow <= 0 || idx + 3 >= uvs.Length)
		{
			return false;
		}
		float x = uv_.x + offset_.x + (charIdx % perRow) * stepX;
		float yTop = uv_.y + uv_.height - offset_.y - (charIdx / perRow) * (charSize_.y + gap_);
		uvs[idx] = new Vector2(x, yTop - charSize_.y);
		uvs[idx + 1] = new Vector2(x, yTop);
		uvs[idx + 2] = new Vector2(x + charSize_.x, yTop);
		uvs[idx + 3] = new Vector2(x + charSize_.x, yTop - charSize_.y);
		return true;
	}
}
