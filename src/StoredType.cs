/// <summary>
/// Store kinds with explicit codes; values jump from 6 to 11 and then to 99, so the range is not
/// contiguous.
/// </summary>
public enum StoredType
{
    STORED_TYPE_IOS = 0,
    STORED_TYPE_ANDROID = 1,
    STORED_TYPE_QIHOO = 2,
    STORED_TYPE_TENCENT = 3,
    STORED_TYPE_91IOS = 4,
    STORED_TYPE_91ANDROID = 5,
    STORED_TYPE_UC = 6,

    STORED_TYPE_OLLEH = 11,
    STORED_TYPE_OZ = 12,
    STORED_TYPE_NSTORE = 13,

    STORED_TYPE_PRESENT = 99,
}
