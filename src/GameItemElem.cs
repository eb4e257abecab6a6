/// <summary>
/// Pairs a GameItem kind with a float time value, useTime_.
/// </summary>
public struct GameItemElem
{
    public float useTime_;
    public GameItem itemType_;
}
