/// <summary>
/// The ranking server answered with an error; the message is the server's, shown as it is.
/// </summary>
public class ServerException : System.Exception
{
	public ServerException(string message) : base(message)
	{
	}
}
