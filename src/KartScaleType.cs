/*
 * Kart scale shapes, from Normal (0) through Slim (3).
 */
using UnityEngine;

internal enum KartScaleType
{
    Normal = 0,
    HorizontalFlat,
    VerticalFlat,
    Slim,
}
