/*
 * Contract for mouse targets, covering a hit test by position, a priority and an enabled flag.
 */
using UnityEngine;

public interface MouseNotifier
{
    bool Contains(Vector3 pos);
    int GetPriority();
    bool IsEnabled();
}
