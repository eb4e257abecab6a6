/// <summary>
/// Base of the network data holders (RushServerInfo).
/// </summary>
public class RushData
{
}
