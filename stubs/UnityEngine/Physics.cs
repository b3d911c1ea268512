// Stand-in for UnityEngine.Physics, Collision and ContactPoint (Unity 4): the fixed step moves the rigidbodies, pushes them out of static colliders and of each other, finds the overlaps and sends the trigger and collision messages; ray casts.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct ContactPoint
	{
		internal Vector3 m_Point;
		internal Collider m_Other;

		public Vector3 point { get { return m_Point; } }
		public Collider otherCollider { get { return m_Other; } }
	}

	// what the receiver on one side learns about the other side
	public class Collision
	{
		internal Collider m_Other;
		internal ContactPoint[] m_Contacts;

		public Collider collider { get { return m_Other; } }
		public GameObject gameObject { get { return m_Other != null ? m_Other.gameObject : null; } }
		public Transform transform { get { return m_Other != null ? m_Other.transform : null; } }
		public Rigidbody rigidbody { get { return m_Other != null ? m_Other.attachedRigidbody : null; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		class Pair
		{
			public Collider a, b;
			public bool trigger;
			public int step;
		}

		static Dictionary<long, Pair> s_Pairs = new Dictionary<long, Pair>();
		static int s_Step;

		internal static void ResetDefaults()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			s_Pairs.Clear();
			s_Step = 0;
		}

		// ---- ray casts: every active collider on the mask's layers, triggers included ----

		static bool Cast(Ray ray, float distance, int layerMask, out RaycastHit hit)
		{
			hit = new RaycastHit();
			bool any = false;
			foreach (Collider c in Engine.s_Colliders.ToArray())
			{
				if (!c.Active || (layerMask & (1 << c.m_GameObject.layer)) == 0) continue;
				RaycastHit h = new RaycastHit();
				if (c.LocalRaycast(ray, ref h, distance) && (!any || h.distance < hit.distance)) { hit = h; any = true; }
			}
			return any;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(new Ray(origin, direction), distance, layerMask, out hitInfo); }

		// one hit per collider crossed, in no particular order (as PhysX gives them)
		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.s_Colliders.ToArray())
			{
				if (!c.Active || (DefaultRaycastLayers & (1 << c.m_GameObject.layer)) == 0) continue;
				RaycastHit h = new RaycastHit();
				if (c.LocalRaycast(ray, ref h, distance)) hits.Add(h);
			}
			return hits.ToArray();
		}

		// ---- the fixed step ----

		class Entry
		{
			public Collider collider;
			public Rigidbody body;
			public WorldShape shape;
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Engine.s_Rigidbodies.ToArray())
				if (!rb.m_Destroyed && rb.m_GameObject.activeInHierarchy) rb.Integrate(dt);
			// the static colliders do not move during the step: their shapes are taken once
			List<Collider> statics = new List<Collider>();
			List<WorldShape> staticShapes = new List<WorldShape>();
			foreach (Collider c in Engine.s_Colliders)
				if (c.Active && !c.isTrigger && !Dynamic(c.attachedRigidbody)) { statics.Add(c); staticShapes.Add(c.GetShape()); }
			foreach (Rigidbody rb in Engine.s_Rigidbodies.ToArray())
				if (!rb.m_Destroyed && rb.m_GameObject.activeInHierarchy) rb.Collide(statics, staticShapes);
			List<Rigidbody> moving = Engine.s_Rigidbodies.FindAll(rb => !rb.m_Destroyed && rb.m_GameObject.activeInHierarchy && !rb.isKinematic);
			for (int i = 0; i < moving.Count; i++)
				for (int j = i + 1; j < moving.Count; j++) moving[i].Collide(moving[j]);

			s_Step++;
			List<Entry> entries = new List<Entry>();
			foreach (Collider c in Engine.s_Colliders.ToArray())
				if (c.Active) entries.Add(new Entry { collider = c, body = c.attachedRigidbody, shape = c.GetShape() });

			List<KeyValuePair<Pair, bool>> events = new List<KeyValuePair<Pair, bool>>();
			List<List<Vector3>> found = new List<List<Vector3>>();
			for (int i = 0; i < entries.Count; i++)
				for (int j = i + 1; j < entries.Count; j++)
				{
					Entry a = entries[i], b = entries[j];
					if (a.body == null && b.body == null) continue;
					if (a.body != null && a.body == b.body) continue;
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					if (!trigger && !Dynamic(a.body) && !Dynamic(b.body)) continue;
					if (!a.shape.bounds.Intersects(b.shape.bounds)) continue;
					List<Vector3> contacts = new List<Vector3>();
					if (!Shapes.Overlap(a.shape, b.shape, contacts)) continue;
					long key = Key(a.collider, b.collider);
					Pair p;
					bool fresh = !s_Pairs.TryGetValue(key, out p) || p.trigger != trigger;
					if (fresh) { p = new Pair { a = a.collider, b = b.collider, trigger = trigger }; s_Pairs[key] = p; }
					p.step = s_Step;
					events.Add(new KeyValuePair<Pair, bool>(p, fresh));
					found.Add(contacts);
				}

			List<Pair> gone = new List<Pair>();
			foreach (KeyValuePair<long, Pair> kv in new List<KeyValuePair<long, Pair>>(s_Pairs))
			{
				if (kv.Value.step == s_Step) continue;
				s_Pairs.Remove(kv.Key);
				// a side that was destroyed or switched off leaves without a message, as in Unity 4
				if (kv.Value.a.Active && kv.Value.b.Active) gone.Add(kv.Value);
			}

			for (int k = 0; k < events.Count; k++)
			{
				Pair p = events[k].Key;
				string stage = events[k].Value ? "Enter" : "Stay";
				if (p.trigger) SendTrigger(p, "OnTrigger" + stage);
				else SendCollision(p, "OnCollision" + stage, found[k]);
			}
			foreach (Pair p in gone)
			{
				if (p.trigger) SendTrigger(p, "OnTriggerExit");
				else SendCollision(p, "OnCollisionExit", new List<Vector3>());
			}
		}

		static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y) { int s = x; x = y; y = s; }
			return ((long)x << 32) | (uint)y;
		}

		// to the collider's object and, when it is elsewhere, to its rigidbody's object
		static void Deliver(Collider self, string message, object arg)
		{
			if (self == null || self.m_Destroyed) return;
			GameObject go = self.m_GameObject;
			Engine.SendMessage(go, message, arg, true, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.m_GameObject != go) Engine.SendMessage(rb.m_GameObject, message, arg, true, SendMessageOptions.DontRequireReceiver);
		}

		static void SendTrigger(Pair p, string message)
		{
			Deliver(p.a, message, p.b);
			Deliver(p.b, message, p.a);
		}

		static void SendCollision(Pair p, string message, List<Vector3> contacts)
		{
			Deliver(p.a, message, Make(p.b, contacts));
			Deliver(p.b, message, Make(p.a, contacts));
		}

		static Collision Make(Collider other, List<Vector3> contacts)
		{
			ContactPoint[] cps = new ContactPoint[contacts.Count];
			for (int i = 0; i < cps.Length; i++) cps[i] = new ContactPoint { m_Point = contacts[i], m_Other = other };
			return new Collision { m_Other = other, m_Contacts = cps };
		}
	}
}
