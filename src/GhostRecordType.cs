/// <summary>
/// Sources of a ghost record, with NONE as 0.
/// </summary>
public enum GhostRecordType
{
    NONE = 0,
    PLAYER,
    DEVELOPER,
    OTHER_USER,
    OLDER
}
