/*
 * Wraps a single local translation vector.
 */
using UnityEngine;
    
public struct GasSet
{
    public Vector3 localTranslate;
}
