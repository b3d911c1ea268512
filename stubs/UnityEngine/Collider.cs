// Stand-in for UnityEngine.Collider, BoxCollider and RaycastHit (Unity 4): for now only what the core files call (Collider.Raycast).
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

	public class Collider : Component
	{
		public bool enabled = true;

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !m_GameObject.activeInHierarchy) return false;
			return LocalRaycast(ray, ref hitInfo, distance);
		}

		internal virtual bool LocalRaycast(Ray ray, ref RaycastHit hit, float distance) { return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// slab test in the box's local space
		internal override bool LocalRaycast(Ray ray, ref RaycastHit hit, float distance)
		{
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin) - center;
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			Vector3 half = size * 0.5f;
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
			if (tMax < 0f) return false;
			float tHit = tMin >= 0f ? tMin : 0f;
			Vector3 local = o + d * tHit + center;
			Vector3 world = t.TransformPoint(local);
			float dist = (world - ray.origin).magnitude;
			if (dist > distance) return false;
			Vector3 n = Vector3.zero;
			if (axis >= 0) n[axis] = d[axis] > 0f ? -1f : 1f;
			hit.point = world;
			hit.normal = t.TransformDirection(n).normalized;
			hit.distance = dist;
			hit.collider = this;
			return true;
		}
	}
}
