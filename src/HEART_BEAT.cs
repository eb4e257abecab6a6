/// <summary>
/// Two fixed values: 60 for HEART_NORMAL and 180 for HEART_SHOP.
/// </summary>
public enum HEART_BEAT
{
    HEART_NORMAL = 60,
    HEART_SHOP = 180,
}
