// Stand-in for the Unity engine: GameObject with its components, activity, tags, Find and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, keepOnLoad;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, !Resources.loadingAsset) { }
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			var t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (scene) EngineLoop.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform c in transform.children.ToArray())
				foreach (GameObject g in c.gameObject.Tree()) yield return g;
		}

		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			var before = Tree().Where(g => g.activeInHierarchy).ToList();
			activeSelf = value;
			foreach (GameObject g in Tree()) if (before.Contains(g) != g.activeInHierarchy) EngineLoop.ActiveChanged(g, !before.Contains(g));
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in Tree().Reverse()) g.SetActive(state);
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			EngineLoop.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal static bool Matches(Component c, Type type) { return type.IsInstanceOfType(c); }
		internal static bool Matches(Component c, string type) { return c.GetType().Name == type; }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => Matches(c, type)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => Matches(c, type)); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		IEnumerable<Component> InChildren(bool includeInactive)
		{
			return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components);
		}
		public Component GetComponentInChildren(Type type) { return InChildren(false).FirstOrDefault(c => Matches(c, type)); }
		public T GetComponentInChildren<T>() { return InChildren(false).OfType<T>().FirstOrDefault(); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return InChildren(includeInactive).Where(c => Matches(c, type)).ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return InChildren(includeInactive).OfType<T>().ToArray(); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver(new[] { this }, methodName, value, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver(Tree().Where(g => g.activeInHierarchy), methodName, parameter, options);
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var chain = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) chain.Add(t.gameObject);
			Deliver(chain, methodName, value, options);
		}

		static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets.ToList())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
					received |= EngineLoop.CallMessage(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static IEnumerable<GameObject> Active() { return EngineLoop.objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList(); }

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			bool rooted = name.StartsWith("/");
			return Active().FirstOrDefault(g =>
			{
				Transform t = g.transform;
				for (int i = path.Length - 1; i >= (rooted ? 1 : 0); i--, t = t.parent)
					if (t == null || t.name != path[i]) return false;
				return !rooted || t == null;
			});
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// Any tag string is compared as it is here, so a tag that is not defined gives null from
		/// this method and an empty array from FindGameObjectsWithTag. Unity instead throws a
		/// UnityException for a tag that is not defined in its tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Active().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Active().Where(g => g.tag == tag).ToArray(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}
}
