/*
 * Vertex layout with a four-component position, a color and one UV pair.
 */
using UnityEngine;

public struct ZetVertex
{
    public Vector4 xyz;
    public Color color;
    public float tu, tv;
}
