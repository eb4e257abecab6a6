// Stand-in for the Unity engine: the base of every engine object (name, null-when-destroyed, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return CopyOf(original); }

		static Object CopyOf(Object original)
		{
			if (original is GameObject go) return CloneTree(go)[go];
			if (original is Component comp) return CloneTree(comp.gameObject)[comp];
			// A plain object keeps its name here, unlike Unity, whose clones get "(Clone)" added.
			// Its reference fields point to the same objects as the original's.
			Object o = (Object)original.MemberwiseClone();
			o.destroyed = false;
			return o;
		}

		// Copies the object tree, its components' fields, and remaps references inside the tree to the copies.
		static Dictionary<Object, Object> CloneTree(GameObject original)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneObject(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			foreach (GameObject g in copy.Tree()) foreach (Component c in g.components.ToArray()) EngineLoop.Wake(c);
			return map;
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true);
			go.tag = src.tag; go.layer = src.layer; go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform, st = src.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.children) CloneObject(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).isEnabled = b.isEnabled;
			// Every field declared below MonoBehaviour is copied, private and non-serialized ones
			// too. Fields holding plain class objects end up sharing one object between the
			// original and the copy. Unity instead copies only serialized fields, and gives
			// serializable plain classes their own copies.
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src);
					if (v is Delegate) continue;
					if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
					else if (v is Array a)
					{
						a = (Array)a.Clone();
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) a.SetValue(m, i);
						v = a;
					}
					else if (v is System.Collections.IList list && v.GetType().IsGenericType)
					{
						var copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
						v = copy;
					}
					f.SetValue(dst, v);
				}
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.DestroyLater(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject g in EngineLoop.objects)
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				found.AddRange(g.components.Where(type.IsInstanceOfType));
			}
			return found.ToArray();
		}
	}
}
