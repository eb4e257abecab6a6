/// <summary>
/// Speed controller kinds, from DEFAULT (0) through MAINTAINED_LERP (4).
/// </summary>
public enum SpeedControllerType
{
    DEFAULT = 0,
    STATIC_SPEED,
    BOOST_SPEED,
    LERP,
    MAINTAINED_LERP,
};
