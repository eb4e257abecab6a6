using System.Collections;
using UnityEngine;

/// <summary>
/// A GET request: the fields go escaped into the query of the address (Url), polled every 0.1
/// seconds for up to TIMEOUT seconds like PostRequest.
/// </summary>
public class GetRequest : Request
{
	public GetRequest(string url) : base(url)
	{
	}

	public string Url
	{
		get
		{
			string url = url_;
			if (fields_ != null)
			{
				string sep = url.Contains("?") ? "&" : "?";
				foreach (var kvp in fields_)
				{
					url += sep + System.Uri.EscapeDataString(kvp.Key) + "=" + System.Uri.EscapeDataString(kvp.Value);
					sep = "&";
				}
			}
			return url;
		}
	}

	public override IEnumerator Run()
	{
		www_ = new WWW(Url);
		float timeout = Time.time + TIMEOUT;
		while (timeout > Time.time && !www_.isDone) {
			yield return new WaitForSeconds(0.1f);
		}
		SetState(www_);
	}
}
