/// <summary>
/// Store error kinds; UNKNOWN is -1, listed last but lowest in value.
/// </summary>
internal enum TelvimexStoreError
{
    CANCELED = 0,
    COULD_NOT_BE_REACHED,
    WRONG_PRODUCT_ID,
    UNKNOWN = -1,
}
