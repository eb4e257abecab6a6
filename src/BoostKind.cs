/// <summary>
/// Kinds of boost, with NoBoost as 0 meaning that no boost applies.
/// </summary>
public enum BoostKind
{
    NoBoost = 0,
    BoostNormal,
    BoostTeam,
    BoostDrift,
    BoostPlay,
    BoostZone,
    BoostJumpZone,
    BoostStart,
    BoostAnimal,
    BoostDelivery,
};
