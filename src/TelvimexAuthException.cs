/// <summary>
/// The ranking server gave no auth token for the social identity.
/// </summary>
public class TelvimexAuthException : System.Exception
{
	public TelvimexAuthException(string message) : base(message)
	{
	}
}
