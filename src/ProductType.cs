/// <summary>
/// Product kinds, from ITEM (0) through BUNDLE_SET (5).
/// </summary>
public enum ProductType
{
    ITEM = 0,
    KART,
    CHARACTER,
    PARTS,
    UPGRADE_PARTS,
    BUNDLE_SET,
}
