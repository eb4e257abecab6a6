/*
 * Vertex layout with a four-component position, a diffuse color and one UV pair.
 */
using UnityEngine;

public struct GasVertex 
{
	public Vector4 xyz;
	public Color diffuse;
	public float tu, tv;
}
