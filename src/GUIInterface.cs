/*
 * Contract for GUI elements that are positioned in window coordinates and registered with a
 * GUIPanelManager.
 */
using UnityEngine;

public interface GUIInterface
{
    void MoveRectByWindowPos(float x, float y);
    void SetRectByWindowSpace(float x, float y);
    void RegistPanelManager(GUIPanelManager manager);
    Vector2 GetLeftTopByWindowPos();
};
