/// <summary>
/// Selects between two audio source kinds, BGM as 0 and FX as 1.
/// </summary>
public enum AudioSourceType
{
    BGM = 0,
    FX,
}
