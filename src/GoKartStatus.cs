/// <summary>
/// Status values; DEVIL is the only entry and is set to 1.
/// </summary>
public enum GoKartStatus
{
    DEVIL = 1,
}
