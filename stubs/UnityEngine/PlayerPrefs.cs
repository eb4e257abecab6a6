// Stand-in for the Unity engine: PlayerPrefs kept in a JSON file, read on first use and written by Save and at exit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string filePath;
		static bool hooked;
		internal static Dictionary<string, string> values;

		public static string FilePath
		{
			get { return filePath ?? Path.Combine(EngineLoop.DataPath, "playerprefs.json"); }
			set { filePath = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				if (!hooked) { hooked = true; AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (values != null) Save(); }; }
				// Prefs load from a JSON file in which each value carries a kind prefix such as
				// "i:", whereas Unity keeps PlayerPrefs in a platform store, such as the registry
				// on Windows.
				return values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
			}
		}

		static string Get(string key, string kind)
		{
			return Values.TryGetValue(key, out string v) && v.StartsWith(kind) ? v.Substring(kind.Length) : null;
		}

		public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = "s:" + value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "i:"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "f:"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s:") ?? defaultValue; }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}
}
