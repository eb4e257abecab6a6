/// <summary>
/// An FQL query the social service answered with an error.
/// </summary>
public class FacebookFQLException : System.Exception
{
	public FacebookFQLException(string message) : base(message)
	{
	}
}
