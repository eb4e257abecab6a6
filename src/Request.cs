using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A web request of the social and ranking services, sent through WWW by Run. Its address goes to
/// the service root (SocialRoot: GAME_SOCIAL_ROOT, else the stubs/social folder above the current or
/// app folder): "https://host/path" and "host/path" both become "file://ROOT/host/path".
/// SetState keeps the answer, or a RequestException when the request failed or timed out.
/// </summary>
public abstract class Request
{
	public const float TIMEOUT = 10.0f;

	private static string socialRoot_;

	protected WWW www_;
	protected string url_;
	protected Dictionary<string, string> fields_;
	protected Dictionary<string, byte[]> data_;

	private Exception error_;
	private byte[] bytes_;

	public static string SocialRoot
	{
		get
		{
			if (socialRoot_ == null)
				socialRoot_ = Environment.GetEnvironmentVariable("GAME_SOCIAL_ROOT");
			if (string.IsNullOrEmpty(socialRoot_))
			{
				socialRoot_ = null;
				foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null && socialRoot_ == null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "stubs", "social")))
							socialRoot_ = Path.Combine(d.FullName, "stubs", "social");
			}
			return socialRoot_;
		}
		set { socialRoot_ = value; }
	}

	public static string ToServiceUrl(string url)
	{
		int scheme = url.IndexOf("://");
		string path = scheme >= 0 ? url.Substring(scheme + 3) : url;
		return new Uri(Path.Combine(SocialRoot, path)).AbsoluteUri;
	}

	public Request(string url)
	{
		url_ = ToServiceUrl(url);
	}

	public void AddField(string key, string value)
	{
		if (fields_ == null)
			fields_ = new Dictionary<string, string>();
		fields_[key] = value;
	}

	public void AddBinaryData(string key, byte[] value)
	{
		if (data_ == null)
			data_ = new Dictionary<string, byte[]>();
		data_[key] = value;
	}

	public abstract IEnumerator Run();

	protected void SetState(WWW www)
	{
		if (!www.isDone)
			error_ = new RequestException("timed out: " + url_);
		else if (www.error != null)
			error_ = new RequestException(www.error);
		else
			bytes_ = www.bytes;
	}

	public Exception Error { get { return error_; } }

	public byte[] Bytes { get { return bytes_; } }

	public string Text
	{
		get { return bytes_ == null ? null : System.Text.Encoding.UTF8.GetString(bytes_).TrimStart('\uFEFF'); }
	}
}
