// Stand-in for PhysX's narrow phase (Unity 4): overlap tests, contact points and ray casts for spheres, capsules, boxes and mesh triangles.
using System.Collections.Generic;

namespace UnityEngine
{
	internal enum ShapeKind { Round, Box, Mesh }

	// a collider in world space: Round is the segment p0-p1 swept by radius (a sphere when p0 == p1)
	internal class WorldShape
	{
		public ShapeKind kind;
		public Vector3 p0, p1;
		public float radius;
		public Vector3 center, half;
		public Vector3[] axes;
		public MeshCollider mesh;
		public Bounds bounds;
	}

	internal static class Shapes
	{
		// whether a and b overlap, with their contact points; two meshes never meet (non-convex, as in PhysX)
		internal static bool Overlap(WorldShape a, WorldShape b, List<Vector3> contacts)
		{
			if (!a.bounds.Intersects(b.bounds)) return false;
			if (a.kind == ShapeKind.Mesh && b.kind == ShapeKind.Mesh) return false;
			if (a.kind == ShapeKind.Mesh || (a.kind == ShapeKind.Box && b.kind == ShapeKind.Round)) return Overlap(b, a, contacts);
			if (a.kind == ShapeKind.Round && b.kind == ShapeKind.Round) return RoundRound(a, b, contacts);
			if (a.kind == ShapeKind.Round && b.kind == ShapeKind.Box) return RoundBox(a, b, contacts);
			if (a.kind == ShapeKind.Box && b.kind == ShapeKind.Box) return BoxBox(a, b, contacts);
			return WithMesh(a, b, contacts);
		}

		static bool RoundRound(WorldShape a, WorldShape b, List<Vector3> contacts)
		{
			Vector3 pa, pb;
			ClosestSegmentSegment(a.p0, a.p1, b.p0, b.p1, out pa, out pb);
			Vector3 d = pa - pb;
			float dist = d.magnitude;
			if (dist > a.radius + b.radius) return false;
			contacts.Add(pb + (dist > 1e-6f ? d / dist : Vector3.up) * b.radius);
			return true;
		}

		// the contact is the point of the box nearest to the round shape's axis
		static bool RoundBox(WorldShape a, WorldShape b, List<Vector3> contacts)
		{
			Vector3 p, q;
			if (SegmentDistance(a.p0, a.p1, x => ClosestOnBox(b, x), out p, out q) > a.radius) return false;
			contacts.Add(q);
			return true;
		}

		// separating axes; the contact is the mean of the corners inside the other box
		static bool BoxBox(WorldShape a, WorldShape b, List<Vector3> contacts)
		{
			Vector3 between = a.center - b.center;
			foreach (Vector3 l in SeparatingAxes(a, b))
				if (Mathf.Abs(Vector3.Dot(between, l)) > BoxRadius(a, l) + BoxRadius(b, l)) return false;
			Vector3 sum = Vector3.zero;
			int count = 0;
			foreach (Vector3 c in Corners(a)) if (InsideBox(b, c)) { sum += c; count++; }
			foreach (Vector3 c in Corners(b)) if (InsideBox(a, c)) { sum += c; count++; }
			Vector3 point = count > 0 ? sum / count : ClosestOnBox(b, a.center);
			contacts.Add(point);
			return true;
		}

		// the faces of two boxes and the crossings of their edges
		static List<Vector3> SeparatingAxes(WorldShape a, WorldShape b)
		{
			List<Vector3> axes = new List<Vector3>();
			axes.AddRange(a.axes);
			axes.AddRange(b.axes);
			foreach (Vector3 u in a.axes)
				foreach (Vector3 v in b.axes)
				{
					Vector3 c = Vector3.Cross(u, v);
					if (c.sqrMagnitude > 1e-8f) axes.Add(c.normalized);
				}
			return axes;
		}

		// a round shape or a box against the triangles of a mesh near it
		static bool WithMesh(WorldShape a, WorldShape m, List<Vector3> contacts)
		{
			bool any = false;
			foreach (Vector3[] w in NearTriangles(a, m))
				if (a.kind == ShapeKind.Round ? RoundTriangle(a, w[0], w[1], w[2], contacts) : BoxTriangle(a, w[0], w[1], w[2], contacts)) any = true;
			return any;
		}

		// the mesh's triangles in world space whose boxes meet a's box
		static IEnumerable<Vector3[]> NearTriangles(WorldShape a, WorldShape m)
		{
			Mesh mesh = m.mesh.sharedMesh;
			if (mesh == null) yield break;
			Matrix4x4 toWorld = m.mesh.transform.localToWorldMatrix;
			Matrix4x4 toLocal = toWorld.inverse;
			Bounds local = new Bounds(toLocal.MultiplyPoint3x4(a.bounds.min), Vector3.zero);
			Vector3 lo = a.bounds.min, hi = a.bounds.max;
			for (int i = 1; i < 8; i++)
				local.Encapsulate(toLocal.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
			local.Expand(1e-3f);
			Vector3[] v = mesh.m_Vertices;
			int[] t = mesh.m_Triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 l0 = v[t[i]], l1 = v[t[i + 1]], l2 = v[t[i + 2]];
				Bounds tb = new Bounds(l0, Vector3.zero);
				tb.Encapsulate(l1);
				tb.Encapsulate(l2);
				if (tb.Intersects(local)) yield return new Vector3[] { toWorld.MultiplyPoint3x4(l0), toWorld.MultiplyPoint3x4(l1), toWorld.MultiplyPoint3x4(l2) };
			}
		}

		// ---- contact response: how a moving shape a gets out of a fixed shape b ----

		// the deepest contact: the normal pushes a out of b by depth; point is where they touch. A triangle
		// pushes out through its front face only (a mesh on a moving body is not handled, as PhysX refuses it)
		internal static bool Contact(WorldShape a, WorldShape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			normal = point = Vector3.zero;
			depth = 0f;
			if (!a.bounds.Intersects(b.bounds) || a.kind == ShapeKind.Mesh) return false;
			if (b.kind == ShapeKind.Round && a.kind == ShapeKind.Box)
			{
				if (!Contact(b, a, out normal, out depth, out point)) return false;
				normal = -normal;
				return true;
			}
			if (b.kind != ShapeKind.Mesh) return ConvexContact(a, b, null, out normal, out depth, out point);
			bool any = false;
			foreach (Vector3[] tri in NearTriangles(a, b))
			{
				Vector3 n, p;
				float d;
				if (ConvexContact(a, b, tri, out n, out d, out p) && (!any || d > depth)) { normal = n; depth = d; point = p; any = true; }
			}
			return any;
		}

		// a against b's sphere, capsule or box, or against one triangle tri of b
		static bool ConvexContact(WorldShape a, WorldShape b, Vector3[] tri, out Vector3 normal, out float depth, out Vector3 point)
		{
			normal = point = Vector3.zero;
			depth = 0f;
			Vector3 face = tri != null ? Vector3.Cross(tri[1] - tri[0], tri[2] - tri[0]).normalized : Vector3.zero;
			if (a.kind == ShapeKind.Box)
			{
				// out of a box along the separating axis of least overlap; out of a triangle through its face
				if (tri != null && !BoxTriangle(a, tri[0], tri[1], tri[2], new List<Vector3>())) return false;
				normal = face;
				depth = float.PositiveInfinity;
				if (tri == null)
					foreach (Vector3 l in SeparatingAxes(a, b))
					{
						float between = Vector3.Dot(a.center - b.center, l), overlap = BoxRadius(a, l) + BoxRadius(b, l) - Mathf.Abs(between);
						if (overlap <= 0f) return false;
						if (overlap < depth) { depth = overlap; normal = between < 0f ? -l : l; }
					}
				// the contact: the corners deepest along the normal
				Vector3[] corners = Corners(a);
				float least = float.PositiveInfinity;
				foreach (Vector3 c in corners) least = Mathf.Min(least, Vector3.Dot(c, normal));
				if (tri != null) depth = Vector3.Dot(tri[0], face) - least;
				int n = 0;
				foreach (Vector3 c in corners) if (Vector3.Dot(c, normal) < least + 1e-2f) { point += c; n++; }
				point /= n;
				return true;
			}
			Vector3 p, q;
			if (b.kind == ShapeKind.Round)
			{
				ClosestSegmentSegment(a.p0, a.p1, b.p0, b.p1, out p, out q);
				float len = (p - q).magnitude;
				if (len > a.radius + b.radius) return false;
				normal = len > 1e-5f ? (p - q) / len : Vector3.up;
				depth = a.radius + b.radius - len;
				point = q + normal * b.radius;
				return true;
			}
			float dist = tri != null ? SegmentDistance(a.p0, a.p1, x => ClosestOnTriangle(x, tri[0], tri[1], tri[2]), out p, out q) : SegmentDistance(a.p0, a.p1, x => ClosestOnBox(b, x), out p, out q);
			if (dist > a.radius) return false;
			point = q;
			float s = tri != null ? Vector3.Dot(p - tri[0], face) : 1f;
			if (s >= 0f && dist > 1e-5f) { normal = (p - q) / dist; depth = a.radius - dist; return true; }
			if (tri != null) { normal = face; depth = a.radius - s; return true; }
			// the axis inside the box: out through the nearest face
			Vector3 d = p - b.center;
			depth = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float along = Vector3.Dot(d, b.axes[i]);
				if (b.half[i] - Mathf.Abs(along) < depth) { depth = b.half[i] - Mathf.Abs(along); normal = along < 0f ? -b.axes[i] : b.axes[i]; }
			}
			depth += a.radius;
			return true;
		}

		static bool RoundTriangle(WorldShape a, Vector3 t0, Vector3 t1, Vector3 t2, List<Vector3> contacts)
		{
			Vector3 p, q;
			if (SegmentDistance(a.p0, a.p1, x => ClosestOnTriangle(x, t0, t1, t2), out p, out q) > a.radius) return false;
			contacts.Add(q);
			return true;
		}

		// separating axes of a box and a triangle
		static bool BoxTriangle(WorldShape a, Vector3 t0, Vector3 t1, Vector3 t2, List<Vector3> contacts)
		{
			Vector3[] tri = { t0, t1, t2 };
			Vector3[] edges = { t1 - t0, t2 - t1, t0 - t2 };
			List<Vector3> axes = new List<Vector3>(a.axes);
			Vector3 tn = Vector3.Cross(edges[0], edges[1]);
			if (tn.sqrMagnitude > 1e-12f) axes.Add(tn.normalized);
			foreach (Vector3 u in a.axes)
				foreach (Vector3 e in edges)
				{
					Vector3 c = Vector3.Cross(u, e);
					if (c.sqrMagnitude > 1e-10f) axes.Add(c.normalized);
				}
			foreach (Vector3 l in axes)
			{
				float c = Vector3.Dot(a.center, l), r = BoxRadius(a, l);
				float tmin = float.PositiveInfinity, tmax = float.NegativeInfinity;
				foreach (Vector3 p in tri) { float d = Vector3.Dot(p, l); tmin = Mathf.Min(tmin, d); tmax = Mathf.Max(tmax, d); }
				if (c - r > tmax || c + r < tmin) return false;
			}
			contacts.Add(ClosestOnTriangle(a.center, t0, t1, t2));
			return true;
		}

		// the distance from segment p0-p1 to a convex set given by its closest-point function (convex along the segment)
		static float SegmentDistance(Vector3 p0, Vector3 p1, System.Func<Vector3, Vector3> closest, out Vector3 p, out Vector3 q)
		{
			float lo = 0f, hi = 1f;
			if ((p1 - p0).sqrMagnitude > 1e-12f)
				for (int i = 0; i < 40; i++)
				{
					float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
					Vector3 a = Vector3.Lerp(p0, p1, m1), b = Vector3.Lerp(p0, p1, m2);
					if ((a - closest(a)).sqrMagnitude <= (b - closest(b)).sqrMagnitude) hi = m2; else lo = m1;
				}
			p = Vector3.Lerp(p0, p1, (lo + hi) * 0.5f);
			q = closest(p);
			return (p - q).magnitude;
		}

		internal static Vector3 ClosestOnBox(WorldShape b, Vector3 p)
		{
			Vector3 d = p - b.center, r = b.center;
			for (int i = 0; i < 3; i++) r += b.axes[i] * Mathf.Clamp(Vector3.Dot(d, b.axes[i]), -b.half[i], b.half[i]);
			return r;
		}

		static float BoxRadius(WorldShape b, Vector3 l)
		{
			return b.half.x * Mathf.Abs(Vector3.Dot(b.axes[0], l)) + b.half.y * Mathf.Abs(Vector3.Dot(b.axes[1], l)) + b.half.z * Mathf.Abs(Vector3.Dot(b.axes[2], l));
		}

		static bool InsideBox(WorldShape b, Vector3 p)
		{
			Vector3 d = p - b.center;
			for (int i = 0; i < 3; i++) if (Mathf.Abs(Vector3.Dot(d, b.axes[i])) > b.half[i] + 1e-5f) return false;
			return true;
		}

		internal static Vector3[] Corners(WorldShape b)
		{
			Vector3[] c = new Vector3[8];
			for (int i = 0; i < 8; i++)
				c[i] = b.center + b.axes[0] * ((i & 1) != 0 ? b.half.x : -b.half.x) + b.axes[1] * ((i & 2) != 0 ? b.half.y : -b.half.y) + b.axes[2] * ((i & 4) != 0 ? b.half.z : -b.half.z);
			return c;
		}

		internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 < 1e-12f) return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
		}

		// Ericson, Real-Time Collision Detection 5.1.9
		static void ClosestSegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
			float s, t;
			if (a <= 1e-12f && e <= 1e-12f) { c1 = p1; c2 = p2; return; }
			if (a <= 1e-12f) { s = 0f; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e <= 1e-12f) { t = 0f; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
					s = denom != 0f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
					else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

		// Ericson, Real-Time Collision Detection 5.1.5
		internal static Vector3 ClosestOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
		{
			Vector3 ab = b - a, ac = c - a, ap = p - a;
			float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
			if (d1 <= 0f && d2 <= 0f) return a;
			Vector3 bp = p - b;
			float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
			if (d3 >= 0f && d4 <= d3) return b;
			float vc = d1 * d4 - d3 * d2;
			if (vc <= 0f && d1 >= 0f && d3 <= 0f) return a + ab * (d1 / (d1 - d3));
			Vector3 cp = p - c;
			float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
			if (d6 >= 0f && d5 <= d6) return c;
			float vb = d5 * d2 - d1 * d6;
			if (vb <= 0f && d2 >= 0f && d6 <= 0f) return a + ac * (d2 / (d2 - d6));
			float va = d3 * d6 - d5 * d4;
			if (va <= 0f && (d4 - d3) >= 0f && (d5 - d6) >= 0f) return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
			float denom = 1f / (va + vb + vc);
			return a + ab * (vb * denom) + ac * (vc * denom);
		}

		// ray against a sphere from outside: the entry distance
		internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
		{
			t = 0f;
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
			if (cc <= 0f) return false;
			if (b > 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			t = -b - Mathf.Sqrt(disc);
			return true;
		}

		// ray against a capsule from outside: the nearest of the side cylinder and the two end spheres
		internal static bool RayCapsule(Vector3 o, Vector3 d, Vector3 p0, Vector3 p1, float r, out float t)
		{
			t = float.PositiveInfinity;
			if ((o - ClosestOnSegment(o, p0, p1)).sqrMagnitude <= r * r) return false;
			float s;
			if (RaySphere(o, d, p0, r, out s)) t = Mathf.Min(t, s);
			if (RaySphere(o, d, p1, r, out s)) t = Mathf.Min(t, s);
			Vector3 axis = p1 - p0;
			float len = axis.magnitude;
			if (len > 1e-6f)
			{
				axis /= len;
				Vector3 m = o - p0;
				Vector3 dp = d - axis * Vector3.Dot(d, axis), mp = m - axis * Vector3.Dot(m, axis);
				float a = Vector3.Dot(dp, dp), b = Vector3.Dot(dp, mp), c = Vector3.Dot(mp, mp) - r * r;
				float disc = b * b - a * c;
				if (a > 1e-12f && disc >= 0f)
				{
					s = (-b - Mathf.Sqrt(disc)) / a;
					float along = Vector3.Dot(m + d * s, axis);
					if (s >= 0f && along >= 0f && along <= len) t = Mathf.Min(t, s);
				}
			}
			return !float.IsPositiveInfinity(t);
		}

		// Möller-Trumbore, front faces only (Unity's clockwise winding, normal Cross(b - a, c - a))
		internal static bool RayTriangle(Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c, out float t)
		{
			t = 0f;
			Vector3 e1 = b - a, e2 = c - a;
			Vector3 p = Vector3.Cross(d, e2);
			float det = Vector3.Dot(e1, p);
			if (det < 1e-12f) return false;
			float inv = 1f / det;
			Vector3 s = o - a;
			float u = Vector3.Dot(s, p) * inv;
			if (u < 0f || u > 1f) return false;
			Vector3 q = Vector3.Cross(s, e1);
			float v = Vector3.Dot(d, q) * inv;
			if (v < 0f || u + v > 1f) return false;
			t = Vector3.Dot(e2, q) * inv;
			return t >= 0f;
		}
	}
}
