/*
 * Popup styles from AUTO (0) through NXMP_OK (4), numbered in order.
 */
using UnityEngine;

public enum POPUP_TYPE
{
    AUTO,
    YESORNO,
    OK,
    GIFT,
    NXMP_OK
}
