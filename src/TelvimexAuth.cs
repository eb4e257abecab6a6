using System.Collections;
using System.Xml;

/// <summary>
/// Gets the ranking server's auth token for a social identity: posts the id and access token to
/// AUTH_URL and keeps the token it answers in AuthToken.
/// </summary>
public static class TelvimexAuth
{
	public const string AUTH_URL = "telvimex/auth";

	public static string AuthToken = null;

	public static IEnumerator FetchAuthToken(string fbid, string accessToken)
	{
		PostRequest req = new PostRequest(AUTH_URL);
		req.AddField("fbid", fbid);
		req.AddField("access_token", accessToken);
		yield return req.Run();
		if (req.Error != null)
			throw req.Error;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(req.Text);
		string token = doc.DocumentElement.GetAttribute("token");
		if (token.Length == 0)
			throw new TelvimexAuthException(doc.DocumentElement.GetAttribute("error"));
		AuthToken = token;
	}
}
