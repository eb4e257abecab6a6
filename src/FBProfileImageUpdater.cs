using System.Collections;
using UnityEngine;

/// <summary>
/// Fetches a user's profile picture from the Graph into Image, then calls back.
/// </summary>
public class FBProfileImageUpdater
{
	private string fbid_;

	public Texture2D Image;

	public FBProfileImageUpdater(string fbid)
	{
		fbid_ = fbid;
	}

	public string FBID { get { return fbid_; } }

	public IEnumerator Run(FBProfileImageUpdaterDelegate callback)
	{
		GetRequest req = new GetRequest(Facebook.GRAPH_URL + fbid_ + "/picture");
		yield return req.Run();
		if (req.Error != null)
			throw new FacebookRequestException(req.Error.Message);

		Texture2D image = new Texture2D(2, 2);
		if (!image.LoadImage(req.Bytes))
			throw new FacebookRequestException("not an image: " + fbid_);
		Image = image;
		if (callback != null)
			callback(this);
	}
}
