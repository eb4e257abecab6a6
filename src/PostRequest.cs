/*
 * Sends a form post built from the request's fields and binary data, polling every 0.1 seconds for
 * up to 10 seconds before recording the outcome.
 */
using System.Collections.Generic;
using UnityEngine;

public class PostRequest : Request
{
	public PostRequest (string url) : base (url)
	{
	}

	public override System.Collections.IEnumerator Run ()
	{
		WWWForm form = new WWWForm ();
		if (fields_ != null) {
			foreach (var kvp in fields_) {
				form.AddField (kvp.Key, kvp.Value);
			}
		}

		if (data_ != null) {
			foreach (var kvp in data_) {
				form.AddBinaryData (kvp.Key, kvp.Value);
			}
		}

		www_ = new WWW (url_, form);
		// Time.time is game time, so the 10-second limit counts scaled time. SetState runs whether
		// the download finished or the limit ran out.
		float timeout = Time.time + 10.0f;
		while (timeout > Time.time && !www_.isDone) {
			yield return new WaitForSeconds (0.1f);
		}
		SetState (www_);
	}

	public static PostRequest FromXML (XMLElement xml)
	{
		PostRequest dq = new PostRequest ((string)xml.getAttribute ("action"));
		// Each child element becomes one field, named by its tag and valued by its content.
		foreach (XMLElement child in xml.getChildren()) {
			dq.AddField (child.getName(), child.getContent());
		}
		return dq;
	}
}
