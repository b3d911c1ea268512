// Stand-in for UnityEngine.Component and Behaviour (Unity 4): the owner GameObject, shortcuts, enabled.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;
		internal bool m_Pending;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }
		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		// what Unity's native components do when their object first becomes active
		internal virtual void EngineAwake() { }
		// hook after Instantiate copied the fields
		internal virtual void AfterClone(Component original) { }

		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }
		public Component[] GetComponentsInChildren(Type t) { return m_GameObject.GetComponentsInChildren(t); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return m_GameObject.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName) { m_GameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_GameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_EnableCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.RefreshEnable(this);
			}
		}

		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
	}
}
