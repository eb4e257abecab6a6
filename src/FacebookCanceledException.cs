/// <summary>
/// The user cancelled the social login.
/// </summary>
public class FacebookCanceledException : System.Exception
{
	public FacebookCanceledException() : base("login cancelled")
	{
	}
}
