/// <summary>
/// VerifyChallengePacket.haspower answer: not enough power, and none bought.
/// </summary>
public enum ePOWER
{
	POWER_LACK_NONBUYER = 1062,
}
