/// <summary>
/// A social or ranking request that could not be made: no answer, or an error from the transport.
/// </summary>
public class RequestException : System.Exception
{
	public RequestException(string message) : base(message)
	{
	}
}
