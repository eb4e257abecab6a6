// Stand-in for the social (Facebook) and ranking servers' side of a request: the service folder (stubs/social, or
// GAME_SOCIAL_ROOT) is their state, read over file://. A form posted to a file there comes here (the engine's WWW hands
// it on): a record posted to telvimex/record with the ranking server's auth token joins the records of
// telvimex/ranking; any other post is answered with the file posted to. The device's social login reads the
// local user's access token here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

public static class SocialService
{
	/// <summary>GAME_SOCIAL_ROOT, else stubs/social above the current or app folder.</summary>
	public static string Root
	{
		get
		{
			string root = Environment.GetEnvironmentVariable("GAME_SOCIAL_ROOT");
			if (!string.IsNullOrEmpty(root)) return root;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "stubs", "social"))) return Path.Combine(d.FullName, "stubs", "social");
			return null;
		}
	}

	/// <summary>The local user's access token (graph.facebook.com/oauth/access_token), null when there is none.</summary>
	public static string AccessToken()
	{
		string path = Root == null ? null : Path.Combine(Root, "graph.facebook.com", "oauth", "access_token");
		if (path == null || !File.Exists(path)) return null;
		foreach (string line in File.ReadAllLines(path))
			if (line.StartsWith("access_token=")) return line.Substring("access_token=".Length).Trim();
		return null;
	}

	/// <summary>The answer to a form posted to that file of the service folder.</summary>
	public static byte[] Post(string path, IDictionary<string, string> fields)
	{
		string dir = Path.GetDirectoryName(path);
		if (Path.GetFileName(path) != "record" || Path.GetFileName(dir) != "telvimex") return File.ReadAllBytes(path);

		// The ranking server knows the user by the auth token it gave (telvimex/auth).
		XElement auth = XDocument.Load(Path.Combine(dir, "auth")).Root;
		string token;
		if (!fields.TryGetValue("auth_token", out token) || token != (string)auth.Attribute("token"))
			return Result("1", "not authorized");
		string rankingFile = Path.Combine(dir, "ranking");
		XDocument ranking = XDocument.Load(rankingFile);
		ranking.Root.Add(new XElement("record", new XAttribute("fbid", (string)auth.Attribute("fbid")), new XAttribute("track", fields["track"]),
			new XAttribute("time", fields["time"]), new XAttribute("date", DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))));
		ranking.Save(rankingFile);
		return Result("0", "");
	}

	static byte[] Result(string code, string message)
	{
		return System.Text.Encoding.UTF8.GetBytes(new XElement("result", new XAttribute("code", code), new XAttribute("message", message)).ToString());
	}
}
