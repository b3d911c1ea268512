// Stand-in for UnityEngine.Object (Unity 4): names, destroyed-equals-null, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal int m_Id;
		internal bool m_Destroyed;
		internal bool m_IsAsset;
		string m_Name = "";

		public Object()
		{
			m_Id = ++s_NextId;
			Engine.s_AllObjects.Add(this);
		}

		// a memberwise copy gets its own identity (Instantiate of a non-GameObject)
		internal virtual void InitCopy()
		{
			m_Id = ++s_NextId;
			m_Destroyed = false;
			m_IsAsset = false;
			Engine.s_AllObjects.Add(this);
		}

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public int GetInstanceID() { return m_Id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return CompareBaseObjects(this, o as Object) && (o == null || o is Object); }
		public override int GetHashCode() { return m_Id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		static bool CompareBaseObjects(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return CompareBaseObjects(a, b); }
		public static bool operator !=(Object a, Object b) { return !CompareBaseObjects(a, b); }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, true, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.m_DontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			if (typeof(Component).IsAssignableFrom(type) || typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (GameObject go in Engine.s_Live.ToArray())
				{
					if (go.m_Destroyed || !go.activeInHierarchy) continue;
					if (type.IsInstanceOfType(go)) { found.Add(go); continue; }
					foreach (Component c in go.m_Components)
						if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			else
			{
				foreach (Object o in Engine.s_AllObjects)
					if (!o.m_Destroyed && type.IsInstanceOfType(o)) found.Add(o);
				found.Sort((a, b) => a.m_Id.CompareTo(b.m_Id));
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
	}
}
