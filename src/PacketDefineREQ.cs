/// <summary>
/// Request codes screens send as plain ints.
/// </summary>
public class PacketDefineREQ
{
    public const int UO_Check_Challenge_REQ = RushNetworkStateMID.VERIFYCHALLENGE;
}
