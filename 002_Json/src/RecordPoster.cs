using System.Collections;
using System.Globalization;
using System.Xml;

/// <summary>
/// Posts the player's race record of a track to the ranking server with the auth token; an
/// answer with a nonzero code ends it with ServerException carrying the server's message.
/// </summary>
public class RecordPoster
{
	public const string RECORD_URL = "telvimex/record";

	private int track_;
	private float time_;

	public RecordPoster(int track, float time)
	{
		track_ = track;
		time_ = time;
	}

	public IEnumerator Run(RecordPosterDelegate callback)
	{
		PostRequest req = new PostRequest(RECORD_URL);
		req.AddField("auth_token", TelvimexAuth.AuthToken);
		req.AddField("track", track_.ToString());
		req.AddField("time", time_.ToString(CultureInfo.InvariantCulture));
		yield return req.Run();
		if (req.Error != null)
			throw req.Error;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(req.Text);
		if (doc.DocumentElement.GetAttribute("code") != "0")
			throw new ServerException(doc.DocumentElement.GetAttribute("message"));
		if (callback != null)
			callback(this);
	}
}
