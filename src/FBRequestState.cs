/// <summary>
/// Request kinds: FBNONE (0) for none, then FBPublish (1) and FBPhoto (2).
/// </summary>
internal enum FBRequestState
{
    FBNONE = 0,
    FBPublish,
    FBPhoto,
}
