// Stand-in for Unity's object lifecycle (Unity 4): creation, Awake/OnEnable/OnDisable, activation, destruction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal class Scope { public bool prefab; public List<Component> created = new List<Component>(); }
		class PendingDestroy { public Object obj; public double time; }

		internal static HashSet<Object> s_AllObjects = new HashSet<Object>();
		internal static List<GameObject> s_Live = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Camera> s_Cameras = new List<Camera>();
		internal static List<Animation> s_Animations = new List<Animation>();
		internal static List<Collider> s_Colliders = new List<Collider>();
		internal static List<Rigidbody> s_Rigidbodies = new List<Rigidbody>();
		static List<Scope> s_Scopes = new List<Scope>();
		static List<PendingDestroy> s_DestroyQueue = new List<PendingDestroy>();

		static Scope Top { get { return s_Scopes.Count > 0 ? s_Scopes[s_Scopes.Count - 1] : null; } }
		internal static bool BuildingPrefab { get { Scope t = Top; return t != null && t.prefab; } }

		static Scope BeginScope(bool prefab)
		{
			Scope s = new Scope { prefab = prefab };
			s_Scopes.Add(s);
			return s;
		}

		static void EndScope(Scope s)
		{
			s_Scopes.Remove(s);
			foreach (Component c in s.created)
				if (c is MonoBehaviour) Cloner.FillNulls(c, c.GetType(), 0);
			foreach (Component c in s.created) c.m_Pending = false;
			Scope outer = Top;
			if (outer != null && !s.prefab) { outer.created.AddRange(s.created); foreach (Component c in s.created) c.m_Pending = true; return; }
			if (s.prefab) return;
			foreach (Component c in s.created)
				if (!c.m_Destroyed && !c.m_IsAsset && c.m_GameObject.activeInHierarchy) AwakeComponent(c);
		}

		internal static void RegisterGameObject(GameObject go)
		{
			go.m_IsAsset = BuildingPrefab;
			if (!go.m_IsAsset) s_Live.Add(go);
		}

		// attaches without any callback (used by AddComponent and Instantiate)
		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			c.m_IsAsset = go.m_IsAsset;
			go.m_Components.Add(c);
			if (c.m_IsAsset) return;
			if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
			else if (c is Camera) s_Cameras.Add((Camera)c);
			else if (c is Animation) s_Animations.Add((Animation)c);
			else if (c is Collider) s_Colliders.Add((Collider)c);
			else if (c is Rigidbody) s_Rigidbodies.Add((Rigidbody)c);
		}

		internal static Component AddComponent(GameObject go, Type t)
		{
			if (go == null || go.m_Destroyed || t == null) return null;
			if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.GetComponent(req) == null) AddComponent(go, req);
			Component c = (Component)Activator.CreateInstance(t, true);
			Attach(go, c);
			Created(new List<Component> { c });
			return c;
		}

		// new components (AddComponent or Instantiate): Awake now, or when the builder returns
		internal static void Created(List<Component> list)
		{
			Scope top = Top;
			if (top != null)
			{
				foreach (Component c in list) { c.m_Pending = true; top.created.Add(c); }
				return;
			}
			foreach (Component c in list)
				if (!c.m_Destroyed && !c.m_IsAsset && c.m_GameObject.activeInHierarchy) AwakeComponent(c);
		}

		internal static void AwakeComponent(Component c)
		{
			if (c.m_Awoken || c.m_Destroyed) return;
			c.m_Awoken = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) { c.EngineAwake(); RefreshEnable(c as Behaviour); return; }
			CallMessage(mb, "Awake");
			RefreshEnable(mb);
		}

		// calls OnEnable / OnDisable so that they match enabled && activeInHierarchy
		internal static void RefreshEnable(Behaviour b)
		{
			if (b == null || !b.m_Awoken || b.m_Pending) return;
			bool want = !b.m_Destroyed && b.m_Enabled && b.m_GameObject != null && !b.m_GameObject.m_Destroyed && b.m_GameObject.activeInHierarchy;
			if (want == b.m_EnableCalled) return;
			b.m_EnableCalled = want;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null) CallMessage(mb, want ? "OnEnable" : "OnDisable");
			else if (want) b.EngineEnable();
			else b.EngineDisable();
		}

		internal static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.transform.m_Children.ToArray()) Subtree(t.m_GameObject, into);
		}

		// after activeSelf or parent changes: Awake what became active, OnEnable/OnDisable
		internal static void RefreshActivation(GameObject root)
		{
			if (root.m_IsAsset || root.m_Destroyed) return;
			List<GameObject> all = new List<GameObject>();
			Subtree(root, all);
			foreach (GameObject go in all)
			{
				bool active = go.activeInHierarchy;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Destroyed || c.m_Pending) continue;
					if (active && !c.m_Awoken) { AwakeComponent(c); continue; }
					RefreshEnable(c as Behaviour);
					if (!active && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
				}
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (!obj) return;
			if (obj.m_IsAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			s_DestroyQueue.Add(new PendingDestroy { obj = obj, time = s_Time + t });
		}

		static void RunDestroys()
		{
			if (s_DestroyQueue.Count == 0) return;
			List<PendingDestroy> due = s_DestroyQueue.FindAll(p => p.time <= s_Time + 1e-6);
			s_DestroyQueue.RemoveAll(p => p.time <= s_Time + 1e-6);
			foreach (PendingDestroy p in due) DestroyNow(p.obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null) { DestroyGameObject(go); return; }
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			Component c = obj as Component;
			if (c != null) { DestroyComponent(c); return; }
			obj.m_Destroyed = true;
			s_AllObjects.Remove(obj);
		}

		static void DestroyGameObject(GameObject root)
		{
			if (root.m_Dying) return;
			List<GameObject> all = new List<GameObject>();
			Subtree(root, all);
			foreach (GameObject go in all) go.m_Dying = true;
			foreach (GameObject go in all)
				foreach (Component c in go.m_Components.ToArray())
					if (c is Behaviour && ((Behaviour)c).m_EnableCalled && !c.m_Destroyed)
					{
						((Behaviour)c).m_EnableCalled = false;
						if (c is MonoBehaviour) CallMessage((MonoBehaviour)c, "OnDisable"); else ((Behaviour)c).EngineDisable();
					}
			foreach (GameObject go in all)
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour && c.m_Awoken && !c.m_Destroyed) CallMessage((MonoBehaviour)c, "OnDestroy");
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_Components) MarkDestroyed(c);
				go.m_Destroyed = true;
				s_AllObjects.Remove(go);
			}
			Transform t = root.transform;
			if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.m_EnableCalled)
			{
				b.m_EnableCalled = false;
				if (b is MonoBehaviour) CallMessage((MonoBehaviour)b, "OnDisable"); else b.EngineDisable();
			}
			if (c is MonoBehaviour && c.m_Awoken && !c.m_Destroyed) CallMessage((MonoBehaviour)c, "OnDestroy");
			MarkDestroyed(c);
			if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
		}

		static void MarkDestroyed(Component c)
		{
			c.m_Destroyed = true;
			s_AllObjects.Remove(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) { StopCoroutines(mb, null); CancelInvokes(mb, null); }
		}

		static void Compact()
		{
			s_Live.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Cameras.RemoveAll(b => b.m_Destroyed);
			s_Animations.RemoveAll(b => b.m_Destroyed);
			s_Colliders.RemoveAll(b => b.m_Destroyed);
			s_Rigidbodies.RemoveAll(b => b.m_Destroyed);
		}
	}
}
