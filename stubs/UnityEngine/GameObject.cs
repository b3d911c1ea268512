// Stand-in for UnityEngine.GameObject (Unity 4): components, activation, tags and layers, Find, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		internal bool m_Dying;
		internal Transform m_Transform;
		int m_Layer;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Engine.RegisterGameObject(this);
			m_Transform = new Transform();
			Engine.Attach(this, m_Transform);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
		public bool isStatic { get; set; }
		public GameObject gameObject { get { return this; } }

		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.RefreshActivation(this);
		}

		public void SetActiveRecursively(bool state)
		{
			List<GameObject> all = new List<GameObject>();
			Engine.Subtree(this, all);
			foreach (GameObject go in all) go.m_ActiveSelf = state;
			Engine.RefreshActivation(this);
		}

		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }
		public Component AddComponent(string className) { return Engine.AddComponent(this, FindType(className)); }

		static Dictionary<string, Type> s_TypesByName = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type found;
			if (s_TypesByName.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
				if (found != null) break;
			}
			if (found != null) s_TypesByName[name] = found;
			return found;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (!c.m_Destroyed && t.Name == type) return c;
			return null;
		}

		public Component[] GetComponents(Type type) { return Collect(type, false, false); }
		public T[] GetComponents<T>() where T : Component { return (T[])Collect(typeof(T), false, false); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = Collect(type, true, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type) { return Collect(type, true, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, true, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return (T[])Collect(typeof(T), true, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return (T[])Collect(typeof(T), true, includeInactive); }

		internal Component[] Collect(Type type, bool children, bool includeInactive)
		{
			List<GameObject> gos = new List<GameObject>();
			if (children) Engine.Subtree(this, gos); else gos.Add(this);
			List<Component> found = new List<Component>();
			foreach (GameObject go in gos)
			{
				if (children && !includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Component[] arr = (Component[])Array.CreateInstance(type.IsSubclassOf(typeof(Component)) || type == typeof(Component) ? type : typeof(Component), found.Count);
			for (int i = 0; i < found.Count; i++) arr[i] = found[i];
			return arr;
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { Engine.BroadcastMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { Engine.BroadcastMessage(this, methodName, parameter, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.BroadcastMessage(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.BroadcastMessage(this, methodName, parameter, true, options); }
		public void SendMessageUpwards(string methodName) { Engine.SendMessageUpwards(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { Engine.SendMessageUpwards(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Engine.SendMessageUpwards(this, methodName, null, false, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Engine.SendMessageUpwards(this, methodName, value, true, options); }

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Engine.s_Live)
				{
					if (go.m_Destroyed || go.m_Transform.m_Parent != null || go.name != rootName || !go.activeInHierarchy) continue;
					if (slash < 0) return go;
					Transform t = go.m_Transform.Find(path.Substring(slash + 1));
					if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.s_Live)
				if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		// a unit primitive with its mesh, a renderer and the matching collider (a cylinder gets a capsule, as in Unity)
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().sharedMesh = Mesh.Primitive(type);
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			switch (type)
			{
				case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
				case PrimitiveType.Capsule:
				case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
				case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
				default: go.AddComponent<MeshCollider>().sharedMesh = go.GetComponent<MeshFilter>().sharedMesh; break;
			}
			return go;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.s_Live)
				if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}
}
