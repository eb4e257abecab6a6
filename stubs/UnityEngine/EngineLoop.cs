// Stand-in for the Unity engine: the host side (not Unity API) that holds the scene and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static float FrameSeconds = 1f / 30f;
		static string dataPath;
		public static string DataPath
		{
			get
			{
				if (dataPath == null) dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "kart-client");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		// Set by Application.Quit; the host ends its loop on it.
		public static bool QuitRequested;

		// SystemInfo.deviceUniqueIdentifier: set by the host, or an id generated once and kept in the data path.
		static string deviceId;
		public static string DeviceId
		{
			get
			{
				string f = Path.Combine(DataPath, "device-id");
				if (deviceId == null && !File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return deviceId ?? (deviceId = File.ReadAllText(f).Trim());
			}
			set { deviceId = value; }
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();

		internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name) { Load(name, false); }

		static void Load(string name, bool additive)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered"); return; }
			if (!additive) foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
			Application.loadedLevelName = name;
			scenes[name]();
		}

		internal static void LoadLater(string name, AsyncOperation additive) { loads.Add(new KeyValuePair<string, AsyncOperation>(name, additive)); }

		// A touch on the screen: Input.anyKeyDown holds for the next frame.
		public static void Touch() { Input.anyKeyDown = true; }

		// The device tilted to the side: Input.acceleration.x (-1 left to 1 right) holds until the next tilt.
		public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0f, 0f); }

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }

		// One frame: Start of new behaviours, FixedUpdate, trigger contacts, Update, coroutines, invokes, LateUpdate, destroys, level loads.
		public static void Step()
		{
			Time.frameCount++;
			Time.deltaTime = FrameSeconds * Time.timeScale;
			Time.time += Time.deltaTime;
			// Time.realtimeSinceStartup here advances by FrameSeconds per simulated frame and
			// ignores Time.timeScale, while in Unity it follows the real clock.
			Time.realtimeSinceStartup += FrameSeconds;
			foreach (MonoBehaviour mb in Live(false))
			{
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, null);
			}
			// FixedUpdate runs exactly once per frame here, and trigger contacts are checked once
			// after it. Unity instead runs FixedUpdate zero or more times per frame at its fixed
			// timestep. With FrameSeconds at 1/30 and Unity's default step of 0.02, Unity would
			// make one or two calls per frame.
			foreach (MonoBehaviour mb in Live(true)) Call(mb, "FixedUpdate");
			Physics.Triggers();
			foreach (MonoBehaviour mb in Live(true)) Call(mb, "Update");
			foreach (Coroutine c in coroutines.ToList())
				if (coroutines.Contains(c) && !Run(c)) coroutines.Remove(c);
			foreach (Invocation i in invokes.Where(i => Time.time >= i.due).ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
				CallByName(i.owner, i.method, null);
			}
			foreach (MonoBehaviour mb in Live(true)) Call(mb, "LateUpdate");
			Input.anyKeyDown = false;
			foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList()) { doomed.Remove(d); if (d.Key) DestroyNow(d.Key); }
			foreach (var l in loads.ToList())
			{
				loads.Remove(l);
				Load(l.Key, l.Value != null);
				if (l.Value != null) l.Value.isDone = true;
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); loads.Clear(); Physics.touching.Clear();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Input.acceleration = Vector3.zero;
			Application.loadedLevelName = "";
			QuitRequested = false;
			Resources.cache.Clear();
			PlayerPrefs.values = null;
		}

		static bool IsLive(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.isEnabled && mb.gameObject.activeInHierarchy; }
		// The live behaviours (started or not yet), each checked again as it comes, since earlier calls change the scene.
		static IEnumerable<MonoBehaviour> Live(bool started)
		{
			var all = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.started == started && IsLive(m)).ToList();
			return all.Where(IsLive);
		}

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.awoken || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.isEnabled && !mb.destroyed) Call(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (nowActive) { if (!mb.awoken) Wake(mb); else if (mb.isEnabled) Call(mb, "OnEnable"); }
				else if (mb.awoken)
				{
					mb.StopAllCoroutines();
					if (mb.isEnabled) Call(mb, "OnDisable");
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.awoken && mb.gameObject.activeInHierarchy) Call(mb, mb.isEnabled ? "OnEnable" : "OnDisable");
		}

		internal static void DestroyLater(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject g)
			{
				foreach (GameObject node in g.Tree().ToList())
				{
					foreach (Component c in node.components.ToList()) Remove(c);
					node.destroyed = true;
					objects.Remove(node);
				}
				g.transform.parentT?.children.Remove(g.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				Remove(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Remove(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
			{
				if (mb.isEnabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			coroutines.RemoveAll(r => r.owner == c);
			invokes.RemoveAll(i => i.owner == c);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine { owner = owner, method = method };
			c.stack.Push(routine);
			coroutines.Add(c);
			if (!Run(c)) coroutines.Remove(c);
			return c;
		}

		static bool Run(Coroutine c)
		{
			try { return c.Advance(); }
			catch (Exception e) { Debug.LogException(e); c.done = true; return false; }
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		// A class by name in the loaded assemblies (not the platform's) and the ones they reference.
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type hit)) return hit;
			Func<string, bool> ours = n => !n.StartsWith("System") && !n.StartsWith("Microsoft") && !n.StartsWith("xunit") && n != "netstandard" && n != "mscorlib";
			var seen = new HashSet<string>();
			var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => ours(a.GetName().Name)));
			while (queue.Count > 0)
			{
				Assembly a = queue.Dequeue();
				if (!seen.Add(a.FullName)) continue;
				Type t = a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
				if (t != null) return types[name] = t;
				foreach (AssemblyName r in a.GetReferencedAssemblies().Where(r => ours(r.Name)))
					try { queue.Enqueue(Assembly.Load(r)); } catch (IOException) { }
			}
			return null;
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		// The instance method of that name (private too, as the engine finds them) taking no or one argument.
		static MethodInfo Method(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		static object Call(MonoBehaviour mb, string name) { return Invoke(mb, Method(mb.GetType(), name), null); }

		internal static object CallByName(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist");
			return Invoke(mb, m, value);
		}

		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Method(mb.GetType(), name);
			Invoke(mb, m, value);
			return m != null;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
		{
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
	}
}
