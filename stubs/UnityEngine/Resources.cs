// Stand-in for the Unity engine: Resources reading the game's data folder (text assets, prefab files, blank placeholders for art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	public static class Resources
	{
		static string root;
		internal static bool loadingAsset;
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static string Root
		{
			get
			{
				if (root != null) return root;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Resources", "Xml"))) return root = Path.Combine(d.FullName, "Resources");
				return root = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
			}
			set { root = value; cache.Clear(); }
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.Name;
			if (cache.TryGetValue(key, out Object hit)) return hit;
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? ""), stem = Path.GetFileName(path);
			Object found = null;
			// A file also matches by its full name with an extension, a form that Unity does not
			// accept in a Resources path.
			if (Directory.Exists(dir))
				found = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem || Path.GetFileName(f) == stem)
					.Select(Read).FirstOrDefault(systemTypeInstance.IsInstanceOfType);
			// Where no file matches, asking for a type such as Texture, Material, Font or
			// AudioClip gives a blank placeholder named after the path (a 2x2 Texture2D for
			// Texture). Unity returns null in that case.
			if (found == null && systemTypeInstance != typeof(Object) && systemTypeInstance != typeof(GameObject) && systemTypeInstance != typeof(TextAsset)
				&& !typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				found = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Texture) ? typeof(Texture2D) : systemTypeInstance);
				found.name = stem;
			}
			return cache[key] = found;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), systemTypeInstance)).Where(o => o != null).Distinct().ToArray();
		}

		/// <summary>
		/// Nothing is unloaded and the operation is already done, unlike Unity, which frees
		/// unreferenced assets asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		static Object Read(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Object asset;
			if (ext == ".prefab") asset = ReadPrefab(file);
			else if (ext == ".png" || ext == ".jpg") { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file)); asset = t; }
			else asset = new TextAsset { text = File.ReadAllText(file), bytes = File.ReadAllBytes(file) };
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		// One object a line, two spaces of indent a level: "name: Component, Component(field=value, field=value)",
		// or "name #Tag: ..." for an object the code finds by tag. A field value names a child path from the
		// root ("." the root) for object fields, "x y z" for a vector (Transform(localPosition=0 0 5) places the
		// object), else a plain value.
		static GameObject ReadPrefab(string file)
		{
			var stack = new List<GameObject>();
			var fields = new List<(Component c, string field, string value)>();
			loadingAsset = true;
			try
			{
				foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
				{
					int level = (line.Length - line.TrimStart(' ').Length) / 2;
					string[] parts = line.Trim().Split(new[] { ':' }, 2);
					string[] nameTag = parts[0].Split('#');
					var go = new GameObject(nameTag[0].Trim());
					if (nameTag.Length > 1) go.tag = nameTag[1].Trim();
					if (level > 0) { go.transform.parentT = stack[level - 1].transform; stack[level - 1].transform.children.Add(go.transform); }
					stack.RemoveRange(level, stack.Count - level);
					stack.Add(go);
					if (parts.Length > 1)
						foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(parts[1], @"(\w+)\s*(?:\(([^)]*)\))?"))
						{
							string n = m.Groups[1].Value;
							Type t = n == "Transform" ? typeof(Transform) : EngineLoop.FindType(n);
							if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError(file + ": no component class " + n); continue; }
							Component c = t == typeof(Transform) ? go.transform : go.AddComponent(t);
							foreach (string a in m.Groups[2].Value.Split(',').Where(a => a.Contains("=")))
								fields.Add((c, a.Split('=')[0].Trim(), a.Substring(a.IndexOf('=') + 1).Trim()));
						}
				}
				foreach (var (c, field, value) in fields) SetField(stack[0], c, field, value);
			}
			finally { loadingAsset = false; }
			return stack[0];
		}

		static void SetField(GameObject root, Component c, string field, string value)
		{
			System.Reflection.FieldInfo f = null;
			for (Type t = c.GetType(); t != null && f == null; t = t.BaseType)
				f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f == null) { Debug.LogError(c.GetType().Name + " has no field " + field); return; }
			object v;
			if (typeof(Object).IsAssignableFrom(f.FieldType))
			{
				Transform target = value == "." ? root.transform : root.transform.Find(value);
				v = target == null ? null : f.FieldType == typeof(GameObject) ? (object)target.gameObject : target.GetComponent(f.FieldType);
			}
			else if (f.FieldType == typeof(Vector3))
			{
				float[] xyz = value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				v = new Vector3(xyz[0], xyz[1], xyz[2]);
			}
			else v = f.FieldType.IsEnum ? Enum.Parse(f.FieldType, value) : Convert.ChangeType(value, f.FieldType, System.Globalization.CultureInfo.InvariantCulture);
			f.SetValue(c, v);
		}
	}
}
