/// <summary>
/// A social service request (login, Graph) that failed.
/// </summary>
public class FacebookRequestException : System.Exception
{
	public FacebookRequestException(string message) : base(message)
	{
	}
}
