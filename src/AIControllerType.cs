/*
 * Labels three AI controller modes, numbered from 0 in the order listed.
 */
using UnityEngine;

public enum AIControllerType
{
    FIXED_DELTA = 0,
    WIN,
    LOSE,
}
