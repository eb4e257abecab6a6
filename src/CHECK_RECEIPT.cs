/// <summary>
/// Receipt check stages, running from CHECK_NONE (0) through CHECK_END (4).
/// </summary>
internal enum CHECK_RECEIPT
{
    CHECK_NONE = 0,
    CHECK_START,
    CHECK_FILE,
    CHECK_ITEM,
    CHECK_END,
}
