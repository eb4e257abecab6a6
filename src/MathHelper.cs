using UnityEngine;

/// <summary>
/// Curve helpers.
/// </summary>
public static class MathHelper
{
	/// <summary>
	/// The point at t (0 to 1) of the cubic Bezier curve through p0 and p3 with control points p1, p2.
	/// </summary>
	public static Vector3 BEZ3(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		float u = 1.0f - t;
		return p0 * (u * u * u) + p1 * (3.0f * u * u * t) + p2 * (3.0f * u * t * t) + p3 * (t * t * t);
	}
}
