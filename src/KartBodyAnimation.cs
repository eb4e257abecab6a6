/// <summary>
/// Kart animation options and body animation states, each numbered from 0.
/// </summary>
public enum KartAnimationOption
{
    FORCING = 0,
}

public enum KartBodyAnimation
{
    IDLE = 0,
    ROLLING,
    JUMP_ROLLING,
    LEVITATION,
}
