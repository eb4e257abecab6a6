/// <summary>
/// Item kinds: NONE (0), MISSION_ITEM (1) and SHOP_ITEM (2).
/// </summary>
public enum RushItemType
{
    NONE = 0,
    MISSION_ITEM,
    SHOP_ITEM
};
