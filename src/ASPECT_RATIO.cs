/*
 * Aspect ratio labels; ASPECTRATIO_UNKNOWN is -1, and the known ratios run from 0 through 6.
 */
using UnityEngine;

public enum ASPECT_RATIO
{
    ASPECTRATIO_UNKNOWN = -1,
    ASPECTRATIO_17TO9 = 0,
    ASPECTRATIO_16TO9,
    ASPECTRATIO_5TO3,
    ASPECTRATIO_8TO5,
    ASPECTRATIO_3TO2,
    ASPECTRATIO_4TO3,
    ASPECTRATIO_5TO4,
}
