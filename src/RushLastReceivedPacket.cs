/// <summary>
/// Holds, in one static field, the last game parameters received.
/// </summary>
public class RushLastReceivedPacket
{
	public static RushGameParamPacket gameParam_;
};
