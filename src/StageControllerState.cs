/// <summary>
/// Fade states with the same names and values (0 to 4) as FadeInOutState.
/// </summary>
public enum StageControllerState
{
    NO_FADE = 0,
    FADE_IN,
    FADE_IN_END,
    FADE_OUT,
    FADE_OUT_END,
}
