// Stand-in for the Unity engine: trigger contacts. A collider that moves with a Rigidbody (on its object or a
// parent) and comes to overlap a trigger collider sends OnTriggerEnter to the behaviours of both objects,
// each given the other's collider, once a contact.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		internal static HashSet<(Collider trigger, Collider mover)> touching = new HashSet<(Collider, Collider)>();

		internal static void Triggers()
		{
			var live = EngineLoop.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			var movers = live.Where(c => !c.isTrigger && Moves(c.transform)).ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider t in live.Where(c => c.isTrigger))
				foreach (Collider m in movers)
					if (Overlap(t, m)) now.Add((t, m));
			foreach (var (t, m) in now.Where(p => !touching.Contains(p)).ToList())
			{
				Send(t, m);
				Send(m, t);
			}
			touching = now;
		}

		static bool Moves(Transform t) { return t != null && (t.GetComponent<Rigidbody>() != null || Moves(t.parent)); }

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.Center - b.Center, e = a.Extents + b.Extents;
			return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y && Mathf.Abs(d.z) <= e.z;
		}

		static void Send(Collider to, Collider other)
		{
			foreach (MonoBehaviour mb in to.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed) EngineLoop.CallMessage(mb, "OnTriggerEnter", other);
		}
	}
}
