// Stand-in for UnityEngine.Rigidbody and HingeJoint (Unity 4): gravity, forces, torque, drag and velocity integrated each fixed step as PhysX does, and the response to contacts with static colliders and with other moving bodies; joints only hold their settings.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	// the world axes along which a body does not move or about which it does not turn
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	// joints keep their settings; the stand-in does not solve them
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor = Vector3.zero;
	}

	public class HingeJoint : Joint { }

	public class Rigidbody : Component
	{
		// Unity's default cap on the spin, in radians per second
		const float MaxAngularVelocity = 7f;

		Vector3 m_Velocity, m_AngularVelocity;
		Vector3 m_LinearAccel, m_LinearDelta, m_Torque;
		bool m_HasMoveRotation;
		Quaternion m_MoveRotation;

		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: m_LinearAccel += force / Mass; break;
				case ForceMode.Acceleration: m_LinearAccel += force; break;
				case ForceMode.Impulse: m_LinearDelta += force / Mass; break;
				case ForceMode.VelocityChange: m_LinearDelta += force; break;
			}
		}

		public void AddTorque(Vector3 torque) { m_Torque += torque; }
		public void AddRelativeTorque(Vector3 torque) { m_Torque += transform.TransformDirection(torque); }

		// Unity 4 sets the pose of a non-kinematic body at the next step
		public void MoveRotation(Quaternion rot) { m_MoveRotation = rot; m_HasMoveRotation = true; }

		// nothing ever sleeps here
		public void WakeUp() { }

		Vector3 CenterOfMass()
		{
			Vector3 sum = Vector3.zero;
			float total = 0f;
			foreach (Collider c in Attached())
			{
				WorldShape s = c.GetShape();
				float w = Volume(s);
				sum += s.bounds.center * w;
				total += w;
			}
			return total > 0f ? sum / total : transform.position;
		}

		float Mass { get { return mass > 1e-7f ? mass : 1e-7f; } }

		List<Collider> Attached()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in m_GameObject.GetComponentsInChildren<Collider>())
				if (c.enabled && c.attachedRigidbody == this) list.Add(c);
			return list;
		}

		static float Volume(WorldShape s)
		{
			if (s.kind == ShapeKind.Box) return 8f * s.half.x * s.half.y * s.half.z + 1e-9f;
			if (s.kind == ShapeKind.Round) return Mathf.PI * s.radius * s.radius * (4f / 3f * s.radius + (s.p1 - s.p0).magnitude) + 1e-9f;
			Vector3 e = s.bounds.extents;
			return 8f * e.x * e.y * e.z + 1e-9f;
		}

		// the world inertia tensor of the attached shapes (mass shared by volume), applied to a world vector: I^-1 v
		Vector3 InverseInertia(Vector3 v)
		{
			List<Collider> cols = Attached();
			Quaternion r = transform.rotation, ri = Quaternion.Inverse(r);
			Vector3 com = CenterOfMass();
			float total = 0f;
			foreach (Collider c in cols) total += Volume(c.GetShape());
			Vector3 diag = Vector3.zero;
			foreach (Collider c in cols)
			{
				WorldShape s = c.GetShape();
				float m = Mass * Volume(s) / total;
				Vector3 own;
				if (s.kind == ShapeKind.Round && (s.p1 - s.p0).sqrMagnitude < 1e-12f) own = Vector3.one * (0.4f * m * s.radius * s.radius);
				else
				{
					// a box of the shape's extents along the body's axes
					Vector3 e = s.kind == ShapeKind.Box ? Collider.Abs(ri * (s.axes[0] * s.half.x)) + Collider.Abs(ri * (s.axes[1] * s.half.y)) + Collider.Abs(ri * (s.axes[2] * s.half.z)) : Collider.Abs(ri * ((s.p1 - s.p0) * 0.5f)) + Vector3.one * s.radius;
					if (s.kind == ShapeKind.Mesh) e = s.bounds.extents;
					own = new Vector3(e.y * e.y + e.z * e.z, e.x * e.x + e.z * e.z, e.x * e.x + e.y * e.y) * (m / 3f);
				}
				Vector3 d = ri * (s.bounds.center - com);
				diag += own + new Vector3(d.y * d.y + d.z * d.z, d.x * d.x + d.z * d.z, d.x * d.x + d.y * d.y) * m;
			}
			if (cols.Count == 0) diag = Vector3.one * Mass;
			Vector3 local = ri * v;
			local = new Vector3(local.x / Mathf.Max(diag.x, 1e-7f), local.y / Mathf.Max(diag.y, 1e-7f), local.z / Mathf.Max(diag.z, 1e-7f));
			return Free(r * local, 16);
		}

		// one PhysX step: velocities from gravity and forces, damping, the angular clamp, then the pose
		internal void Integrate(float dt)
		{
			Transform t = transform;
			if (m_HasMoveRotation) { t.rotation = m_MoveRotation; m_HasMoveRotation = false; }
			if (isKinematic)
			{
				ClearForces();
				return;
			}
			Vector3 v = m_Velocity + (m_LinearAccel + (useGravity ? Physics.gravity : Vector3.zero)) * dt + m_LinearDelta;
			v *= Mathf.Max(0f, 1f - drag * dt);
			Vector3 w = m_AngularVelocity;
			if (m_Torque != Vector3.zero) w += InverseInertia(m_Torque * dt);
			w *= Mathf.Max(0f, 1f - angularDrag * dt);
			if (w.magnitude > MaxAngularVelocity) w = w.normalized * MaxAngularVelocity;
			ClearForces();
			m_Velocity = v = Free(v, 2);
			m_AngularVelocity = w = Free(w, 16);
			t.position += v * dt;
			float angle = w.magnitude * dt;
			if (angle > 0f) t.rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, w / w.magnitude) * t.rotation;
		}

		// Unity 4's defaults: a contact may sink this deep before it is pushed out; slower impacts do not bounce
		const float MinPenetration = 0.01f, BounceThreshold = 2f;

		// the contact response against static colliders (no rigidbody, or a kinematic one): each solid collider
		// of the body is pushed out along the contact normal and loses the velocity going into the surface, with
		// the two materials' average friction and bounciness; a few passes settle several contacts
		internal void Collide(List<Collider> statics, List<WorldShape> shapes)
		{
			if (isKinematic) return;
			List<Collider> own = Attached();
			for (int pass = 0; pass < 4; pass++)
				foreach (Collider c in own)
				{
					if (c.isTrigger) continue;
					WorldShape shape = c.GetShape();   // taken again only when a push-out moves the body
					for (int i = 0; i < statics.Count; i++)
					{
						Vector3 n, p;
						float depth;
						if (!Shapes.Contact(shape, shapes[i], out n, out depth, out p)) continue;
						if (depth > MinPenetration)
						{
							transform.position += Free(n, 2) * (depth - MinPenetration);
							shape = c.GetShape();
						}
						Respond(n, p, c.material, statics[i].material);
					}
				}
		}

		// against another moving body: the push-out shared in inverse proportion to the masses, then the
		// impulse at the contact, given to this body and taken from the other
		internal void Collide(Rigidbody other)
		{
			foreach (Collider c in Attached())
				foreach (Collider o in other.Attached())
				{
					Vector3 n, p;
					float depth;
					if (c.isTrigger || o.isTrigger || !Shapes.Contact(c.GetShape(), o.GetShape(), out n, out depth, out p)) continue;
					float share = other.Mass / (Mass + other.Mass), excess = Mathf.Max(depth - MinPenetration, 0f);
					transform.position += Free(n, 2) * (excess * share);
					other.transform.position -= other.Free(n, 2) * (excess * (1f - share));
					Respond(n, p, c.material, o.material, other);
				}
		}

		// other: the moving body on the far side of the contact, if any
		void Respond(Vector3 n, Vector3 point, PhysicMaterial m1, PhysicMaterial m2, Rigidbody other = null)
		{
			Vector3 r = point - CenterOfMass();
			Vector3 ro = other != null ? point - other.CenterOfMass() : Vector3.zero;
			Vector3 v = m_Velocity + Vector3.Cross(m_AngularVelocity, r);
			if (other != null) v -= other.m_Velocity + Vector3.Cross(other.m_AngularVelocity, ro);
			float vn = Vector3.Dot(v, n);
			if (vn >= 0f) return;
			float bounce = vn < -BounceThreshold ? (m1.bounciness + m2.bounciness) * 0.5f : 0f;
			Vector3 impulse = n * (-(1f + bounce) * vn / Resistance(r, n, other, ro));
			Vector3 slide = v - n * vn;
			if (slide.sqrMagnitude > 1e-12f)
			{
				// friction stops the sliding within the static limit, else holds it back by the dynamic one
				Vector3 t = slide.normalized;
				float stop = slide.magnitude / Resistance(r, t, other, ro), press = impulse.magnitude;
				impulse -= t * (stop <= (m1.staticFriction + m2.staticFriction) * 0.5f * press ? stop : (m1.dynamicFriction + m2.dynamicFriction) * 0.5f * press);
			}
			m_Velocity += Free(impulse / Mass, 2);
			m_AngularVelocity += InverseInertia(Vector3.Cross(r, impulse));
			if (other == null) return;
			other.m_Velocity -= other.Free(impulse / other.Mass, 2);
			other.m_AngularVelocity -= other.InverseInertia(Vector3.Cross(ro, impulse));
		}

		// the two bodies' resistances add up
		float Resistance(Vector3 r, Vector3 d, Rigidbody other, Vector3 ro) { return Resistance(r, d) + (other != null ? other.Resistance(ro, d) : 0f); }

		// v without its components along the world axes frozen by the constraints (first: the flag of x)
		Vector3 Free(Vector3 v, int first)
		{
			for (int i = 0; i < 3; i++)
				if (((int)constraints & (first << i)) != 0) v[i] = 0f;
			return v;
		}

		// the velocity change along d at r that a unit impulse along d at r gives
		float Resistance(Vector3 r, Vector3 d) { return Mathf.Max(Vector3.Dot(d, Free(d, 2)) / Mass + Vector3.Dot(d, Vector3.Cross(InverseInertia(Vector3.Cross(r, d)), r)), 1e-7f); }

		void ClearForces()
		{
			m_LinearAccel = m_LinearDelta = m_Torque = Vector3.zero;
		}
	}
}
