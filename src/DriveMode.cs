/*
 * Surface driving modes; MaxDriveMode is 3, the count of modes before it.
 */
using UnityEngine;

internal enum DriveMode
{
    OnRoad = 0,
    OffRoad_Dirt,
    OffRoad_Ice,
    MaxDriveMode
}
