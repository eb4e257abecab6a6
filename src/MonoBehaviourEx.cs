using UnityEngine;

/// <summary>
/// A behaviour that can be registered under an id in MonoBehaviourExCenter and receive messages.
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
    protected void RegistMonoBehaviour(int id)
    {
        MonoBehaviourExCenter.Instance.RegistMonoBehaviour(id, this);
    }

    public virtual void ReceiveMessage(int senderId, MonoBehaviourMessage msg)
    {
    }

    /// <summary>
    /// Called by popupManager when a message box opened with this behaviour as delegate closes.
    /// </summary>
    public virtual void ClosePopupDelegate()
    {
    }
}
