using System.IO;

/// <summary>
/// The social session on desktop: no native side, so its login takes the local user's access
/// token kept in the social service root (graph.facebook.com/oauth/access_token), which it also
/// holds from the start with the user's id.
/// </summary>
public class MockFacebook : Facebook
{
	public const string TOKEN_FILE = "graph.facebook.com/oauth/access_token";

	private static MockFacebook inst_;

	public static new MockFacebook Inst
	{
		get
		{
			if (inst_ == null)
				inst_ = new MockFacebook();
			return inst_;
		}
	}

	public MockFacebook()
	{
		accessToken_ = ReadToken();
		string me = Path.Combine(Request.SocialRoot, "graph.facebook.com", "me");
		if (File.Exists(me))
			ReadUser(File.ReadAllText(me));
	}

	private static string ReadToken()
	{
		string path = Path.Combine(Request.SocialRoot, TOKEN_FILE);
		if (!File.Exists(path))
			return null;
		foreach (string line in File.ReadAllLines(path))
			if (line.StartsWith("access_token="))
				return line.Substring("access_token=".Length).Trim();
		return null;
	}

	protected override void BeginLogin()
	{
		string token = ReadToken();
		if (token == null)
			FacebookLoginFailure(false);
		else
			FacebookLoginSuccess(token);
	}
}
