// Stand-in for UnityEngine.Transform (Unity 4): hierarchy, local/world position, rotation, scale and their math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			for (Transform t = p; t != null; t = t.m_Parent)
				if (t == this) { Debug.LogError("Cannot make a transform a child of itself or of its descendants."); return; }
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = lossyScale;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				m_LocalScale = p == null ? ws : Div(ws, p.lossyScale);
			}
			Engine.RefreshActivation(m_GameObject);
		}

		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform c in m_Children.ToArray()) c.SetParent(null, true);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.m_Children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
			return m_Parent == null ? r : m_Parent.TransformPoint(r);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) position += translation;
			else position += TransformDirection(translation);
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Transform relativeTo)
		{
			if (relativeTo != null) position += relativeTo.TransformDirection(translation);
			else position += translation;
		}
		public void Translate(float x, float y, float z, Transform relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}

		// obsolete Unity API: angle in radians around a local axis
		public void RotateAroundLocal(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
