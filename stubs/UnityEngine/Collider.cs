// Stand-in for UnityEngine.Collider, Box/Sphere/Capsule/MeshCollider, PhysicMaterial and RaycastHit (Unity 4): world shapes, bounds and ray casts.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	// Unity's default material: friction 0.6, no bounce; two materials in contact give their average
	public class PhysicMaterial : Object
	{
		public float bounciness;
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		PhysicMaterial m_Material;

		// like Unity: the collider's own material instance, made on first use
		public PhysicMaterial material
		{
			get
			{
				if (m_Material == null) m_Material = new PhysicMaterial { name = "Default (Instance)" };
				return m_Material;
			}
		}

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_Parent)
				{
					Rigidbody rb = t.m_GameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public Bounds bounds { get { return GetShape().bounds; } }

		internal bool Active { get { return !m_Destroyed && enabled && m_GameObject.activeInHierarchy; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!Active) return false;
			return LocalRaycast(ray, ref hitInfo, distance);
		}

		// the ray's direction is normalized; a ray starting inside a solid shape does not hit it
		internal virtual bool LocalRaycast(Ray ray, ref RaycastHit hit, float distance) { return false; }
		internal virtual WorldShape GetShape() { return new WorldShape { kind = ShapeKind.Round, p0 = transform.position, p1 = transform.position, bounds = new Bounds(transform.position, Vector3.zero) }; }

		internal override void AfterClone(Component original) { if (m_Material != null) m_Material = (PhysicMaterial)Instantiate(m_Material); }

		internal static float MaxAbs(float a, float b) { return Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)); }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

		internal bool Fill(ref RaycastHit hit, Vector3 origin, Vector3 point, Vector3 normal, float distance)
		{
			float dist = (point - origin).magnitude;
			if (dist > distance) return false;
			hit.point = point;
			hit.normal = normal.normalized;
			hit.distance = dist;
			hit.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override WorldShape GetShape()
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			WorldShape s = new WorldShape { kind = ShapeKind.Box, center = t.TransformPoint(center), half = Vector3.Scale(Abs(size), Abs(t.lossyScale)) * 0.5f };
			s.axes = new Vector3[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
			Vector3 ext = Vector3.zero;
			for (int i = 0; i < 3; i++) ext += Abs(s.axes[i]) * s.half[i];
			s.bounds = new Bounds(s.center, ext * 2f);
			return s;
		}

		// slab test in the box's local space
		internal override bool LocalRaycast(Ray ray, ref RaycastHit hit, float distance)
		{
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin) - center;
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			Vector3 half = Abs(size) * 0.5f;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < -half[i] || o[i] > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tMin) { tMin = t1; axis = i; }
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (tMin < 0f || axis < 0) return false;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			return Fill(ref hit, ray.origin, t.TransformPoint(o + d * tMin + center), t.TransformDirection(n), distance);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override WorldShape GetShape()
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.TransformPoint(center);
			float r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), MaxAbs(s.y, s.z));
			return new WorldShape { kind = ShapeKind.Round, p0 = c, p1 = c, radius = r, bounds = new Bounds(c, Vector3.one * 2f * r) };
		}

		internal override bool LocalRaycast(Ray ray, ref RaycastHit hit, float distance)
		{
			WorldShape s = GetShape();
			float t;
			if (!Shapes.RaySphere(ray.origin, ray.direction, s.p0, s.radius, out t)) return false;
			Vector3 p = ray.GetPoint(t);
			return Fill(ref hit, ray.origin, p, p - s.p0, distance);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override WorldShape GetShape()
		{
			Transform t = transform;
			Vector3 s = Abs(t.lossyScale);
			int a = Mathf.Clamp(direction, 0, 2);
			float r = Mathf.Abs(radius) * MaxAbs(s[(a + 1) % 3], s[(a + 2) % 3]);
			float halfLine = Mathf.Max(Mathf.Abs(height) * s[a] * 0.5f - r, 0f);
			Vector3 axis = Vector3.zero;
			axis[a] = 1f;
			axis = t.rotation * axis;
			Vector3 c = t.TransformPoint(center);
			WorldShape w = new WorldShape { kind = ShapeKind.Round, p0 = c - axis * halfLine, p1 = c + axis * halfLine, radius = r };
			w.bounds = new Bounds(c, Abs(axis) * 2f * halfLine + Vector3.one * 2f * r);
			return w;
		}

		internal override bool LocalRaycast(Ray ray, ref RaycastHit hit, float distance)
		{
			WorldShape s = GetShape();
			float t;
			if (!Shapes.RayCapsule(ray.origin, ray.direction, s.p0, s.p1, s.radius, out t)) return false;
			Vector3 p = ray.GetPoint(t);
			return Fill(ref hit, ray.origin, p, p - Shapes.ClosestOnSegment(p, s.p0, s.p1), distance);
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override WorldShape GetShape()
		{
			WorldShape w = new WorldShape { kind = ShapeKind.Mesh, mesh = this };
			if (sharedMesh == null || sharedMesh.m_Vertices.Length == 0) { w.bounds = new Bounds(transform.position, Vector3.zero); return w; }
			Matrix4x4 m = transform.localToWorldMatrix;
			Bounds b = sharedMesh.VertexBounds;
			Vector3 lo = b.min, hi = b.max;
			Bounds wb = new Bounds(m.MultiplyPoint3x4(lo), Vector3.zero);
			for (int i = 1; i < 8; i++)
				wb.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
			w.bounds = wb;
			return w;
		}

		// the ray in the mesh's local space keeps the world distance as its parameter; front faces only
		internal override bool LocalRaycast(Ray ray, ref RaycastHit hit, float distance)
		{
			if (sharedMesh == null) return false;
			Matrix4x4 toWorld = transform.localToWorldMatrix;
			Matrix4x4 toLocal = toWorld.inverse;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin);
			Vector3 d = toLocal.MultiplyPoint3x4(ray.origin + ray.direction) - o;
			Bounds lb = sharedMesh.VertexBounds;
			lb.Expand(1e-3f);
			float enter;
			if (!lb.Contains(o) && (!lb.IntersectRay(new Ray(o, d), out enter) || enter / d.magnitude > distance)) return false;
			Vector3[] v = sharedMesh.m_Vertices;
			int[] tris = sharedMesh.m_Triangles;
			float best = distance;
			int bestTri = -1;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				float t;
				if (Shapes.RayTriangle(o, d, v[tris[i]], v[tris[i + 1]], v[tris[i + 2]], out t) && t <= best)
				{
					best = t;
					bestTri = i / 3;
				}
			}
			if (bestTri < 0) return false;
			Vector3 a = toWorld.MultiplyPoint3x4(v[tris[bestTri * 3]]), b = toWorld.MultiplyPoint3x4(v[tris[bestTri * 3 + 1]]), c = toWorld.MultiplyPoint3x4(v[tris[bestTri * 3 + 2]]);
			return Fill(ref hit, ray.origin, ray.GetPoint(best), Vector3.Cross(b - a, c - a), float.PositiveInfinity);
		}
	}
}
