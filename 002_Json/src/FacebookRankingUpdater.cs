using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Updates a track's friend ranking: asks the social service (FQL) for the user and friends, then
/// the ranking server for the records, and hands the Ranking to the callback.
/// </summary>
public class FacebookRankingUpdater
{
	public const string RANKING_URL = "telvimex/ranking";
	public const string FRIENDS_QUERY = "SELECT uid, name FROM user WHERE uid = me() OR uid IN (SELECT uid2 FROM friend WHERE uid1 = me())";

	private Facebook fb_;
	private int track_;
	private RankingType type_;

	public Ranking Ranking;

	public FacebookRankingUpdater(Facebook fb, int track, RankingType type)
	{
		fb_ = fb;
		track_ = track;
		type_ = type;
	}

	public IEnumerator Run(RankingUpdaterDelegate callback)
	{
		FQLRequest fql = new FQLRequest(FRIENDS_QUERY, fb_.AccessToken);
		yield return fql.Run();
		if (fql.Error != null)
			throw new FacebookRequestException(fql.Error.Message);

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(fql.Text);
		if (doc.DocumentElement.Name == "error_response")
			throw new FacebookFQLException(doc.DocumentElement["error_msg"].InnerText);
		Dictionary<string, string> friends = new Dictionary<string, string>();
		foreach (XmlElement user in doc.DocumentElement.GetElementsByTagName("user"))
			friends[user["uid"].InnerText] = user["name"].InnerText;

		GetRequest req = new GetRequest(RANKING_URL);
		req.AddField("track", track_.ToString());
		req.AddField("auth_token", TelvimexAuth.AuthToken);
		yield return req.Run();
		if (req.Error != null)
			throw req.Error;

		Ranking = Ranking.Read(req.Text, track_, type_, friends, System.DateTime.Now);
		if (callback != null)
			callback(this);
	}
}
