using UnityEngine;

/// <summary>
/// Rect constants.
/// </summary>
public static class RectHelper
{
	public static readonly Rect zero = new Rect(0, 0, 0, 0);
}
