// Stand-in for the social (Facebook) and ranking servers' side of a request: the service folder (stubs/social, or
// GAME_SOCIAL_ROOT) is their state, read over file:// (a form posted to a file there is answered with the file). The
// device's social login reads the local user's access token here.
using System;
using System.IO;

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
}
