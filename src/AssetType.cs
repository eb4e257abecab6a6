/// <summary>
/// Asset categories; NONE is -1, SIZE counts CHARACTER through MENU, and SERVER comes after SIZE.
/// </summary>
public enum AssetType
{
    NONE = -1,

    CHARACTER = 0,
    KART,
    TRACK,
    ITEM,
    MISSION,
    SHOP,
    PARTS,
    UPGRADE,
    MENU,
    SIZE,
    SERVER,
}
