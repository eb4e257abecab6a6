/*
 * Contract for setting a UV rect and writing a character's UVs into an array at a given index.
 */
using UnityEngine;

public interface FontCalculatorInterface
{
    void SetUV(Rect uv);
    bool GetUV(int charIdx, ref Vector2[] uvs, int idx);
}
