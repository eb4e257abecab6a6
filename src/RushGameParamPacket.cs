/// <summary>
/// The game parameters last received (RushLastReceivedPacket.gameParam_).
/// </summary>
public class RushGameParamPacket : RushPacket
{
}
