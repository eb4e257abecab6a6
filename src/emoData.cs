/*
 * Keeps one shared record of a user id, a type code and a warning count, created on first access
 * to Instance.
 */
using UnityEngine;

public class emoData
{
    public string UserId;
    public short EmoType;
    public byte WarningCnt;

    //---------------------------------
    //# Singleton Instance
    //---------------------------------
    public static emoData instance_ = null;

    public static emoData Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new emoData();
            }
            return instance_;
        }
    }

    /// <summary>
    /// EmoType resets to -1, not to 0.
    /// </summary>
    public void ResetData()
    {
        UserId = null;
        EmoType = -1;
        WarningCnt = 0;
    }    
}
