// Stand-in for UnityEngine.Mesh, MeshFilter, SkinnedMeshRenderer and the primitive meshes (Unity 4): vertex data, bounds and normals, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public sealed class Mesh : Object
	{
		internal Vector3[] m_Vertices = new Vector3[0];
		internal int[] m_Triangles = new int[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Color[] m_Colors = new Color[0];
		Bounds m_Bounds;
		internal int m_Version;
		int m_BoundsVersion = -1;
		Bounds m_VertexBounds;

		internal override void InitCopy()
		{
			base.InitCopy();
			m_Vertices = (Vector3[])m_Vertices.Clone();
			m_Triangles = (int[])m_Triangles.Clone();
			m_Normals = (Vector3[])m_Normals.Clone();
			m_Uv = (Vector2[])m_Uv.Clone();
			m_Colors = (Color[])m_Colors.Clone();
		}

		// like Unity, the getters hand out copies; per-vertex arrays of the wrong length are refused
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				value = value ?? new Vector3[0];
				int max = -1;
				foreach (int i in m_Triangles) if (i > max) max = i;
				if (max >= value.Length) { Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array."); return; }
				m_Vertices = (Vector3[])value.Clone();
				m_Version++;
			}
		}

		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set
			{
				value = value ?? new int[0];
				if (value.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return; }
				foreach (int i in value)
					if (i < 0 || i >= m_Vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
				m_Triangles = (int[])value.Clone();
				m_Version++;
				RecalculateBounds();
			}
		}

		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = PerVertex(value, "normals"); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = PerVertex(value, "uv"); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = PerVertex(value, "colors"); } }

		T[] PerVertex<T>(T[] value, string what)
		{
			if (value == null || value.Length == 0) return new T[0];
			if (value.Length != m_Vertices.Length)
			{
				Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				value = new T[0];
			}
			return (T[])value.Clone();
		}

		public Bounds bounds { get { return m_Bounds; } }

		// the box of the vertices as they are now (colliders use it, whatever bounds says)
		internal Bounds VertexBounds
		{
			get
			{
				if (m_BoundsVersion != m_Version) { m_VertexBounds = Enclose(m_Vertices); m_BoundsVersion = m_Version; }
				return m_VertexBounds;
			}
		}

		static Bounds Enclose(Vector3[] vs)
		{
			if (vs.Length == 0) return new Bounds();
			Bounds b = new Bounds(vs[0], Vector3.zero);
			foreach (Vector3 v in vs) b.Encapsulate(v);
			return b;
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Triangles = new int[0];
			m_Normals = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Colors = new Color[0];
			m_Bounds = new Bounds();
			m_Version++;
		}

		public void RecalculateBounds() { m_Bounds = Enclose(m_Vertices); }

		// area-weighted face normals summed at each vertex index
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		internal static Mesh Primitive(PrimitiveType type)
		{
			MeshBuilder b = new MeshBuilder();
			switch (type)
			{
				case PrimitiveType.Cube:
					foreach (Vector3 n in new Vector3[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
					{
						Vector3 u = Mathf.Abs(n.y) > 0.5f ? Vector3.right : Vector3.up;
						Vector3 v = Vector3.Cross(n, u);
						b.Quad(n * 0.5f + (-u - v) * 0.5f, n * 0.5f + (u - v) * 0.5f, n * 0.5f + (-u + v) * 0.5f, n * 0.5f + (u + v) * 0.5f, n);
					}
					break;
				case PrimitiveType.Plane:
					b.Grid(11, 11, (i, j) => new Vector3(5f - i, 0f, 5f - j), Vector3.up);
					break;
				case PrimitiveType.Quad:
					b.Quad(new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f), Vector3.back);
					break;
				case PrimitiveType.Sphere:
					b.Round(0.5f, 0f, 0f);
					break;
				case PrimitiveType.Capsule:
					b.Round(0.5f, 0.5f, 0f);
					break;
				case PrimitiveType.Cylinder:
					b.Round(0.5f, 0f, 1f);
					break;
			}
			Mesh m = b.ToMesh();
			m.name = type.ToString();
			return m;
		}

		class MeshBuilder
		{
			List<Vector3> m_V = new List<Vector3>(), m_N = new List<Vector3>();
			List<Vector2> m_Uv = new List<Vector2>();
			List<int> m_T = new List<int>();

			int Vertex(Vector3 p, Vector3 n, Vector2 uv) { m_V.Add(p); m_N.Add(n.normalized); m_Uv.Add(uv); return m_V.Count - 1; }

			// a triangle turned so that its front face (Cross(b - a, c - a)) looks along out
			void Tri(int a, int b, int c, Vector3 out_)
			{
				if (Vector3.Dot(Vector3.Cross(m_V[b] - m_V[a], m_V[c] - m_V[a]), out_) < 0f) { int s = b; b = c; c = s; }
				m_T.Add(a); m_T.Add(b); m_T.Add(c);
			}

			public void Quad(Vector3 p00, Vector3 p10, Vector3 p01, Vector3 p11, Vector3 n)
			{
				int a = Vertex(p00, n, new Vector2(0f, 0f)), b = Vertex(p10, n, new Vector2(1f, 0f)), c = Vertex(p01, n, new Vector2(0f, 1f)), d = Vertex(p11, n, new Vector2(1f, 1f));
				Tri(a, b, c, n);
				Tri(c, b, d, n);
			}

			public void Grid(int nu, int nv, System.Func<int, int, Vector3> at, Vector3 n)
			{
				int first = m_V.Count;
				for (int j = 0; j < nv; j++)
					for (int i = 0; i < nu; i++) Vertex(at(i, j), n, new Vector2((float)i / (nu - 1), (float)j / (nv - 1)));
				for (int j = 0; j + 1 < nv; j++)
					for (int i = 0; i + 1 < nu; i++)
					{
						int a = first + j * nu + i;
						Tri(a, a + 1, a + nu, n);
						Tri(a + nu, a + 1, a + nu + 1, n);
					}
			}

			// a sphere (offset 0), a capsule (hemispheres pushed out by offset) or a cylinder (cylinder = half height, flat caps)
			public void Round(float r, float offset, float cylinder)
			{
				const int rings = 16, segments = 24;
				List<float> lats = new List<float>();
				if (cylinder > 0f) { lats.Add(90f); lats.Add(0f); lats.Add(-0f); lats.Add(-90f); }
				else
				{
					for (int i = 0; i <= rings / 2; i++) lats.Add(90f - 180f * i / rings);
					for (int i = rings / 2; i <= rings; i++) lats.Add(i == rings / 2 ? -0f : 90f - 180f * i / rings);
				}
				int first = m_V.Count;
				for (int k = 0; k < lats.Count; k++)
				{
					bool upper = k < lats.Count / 2;
					float lat = lats[k] * Mathf.Deg2Rad;
					for (int s = 0; s <= segments; s++)
					{
						float lon = 2f * Mathf.PI * s / segments;
						Vector3 dir = new Vector3(Mathf.Cos(lat) * Mathf.Cos(lon), Mathf.Sin(lat), Mathf.Cos(lat) * Mathf.Sin(lon));
						Vector3 p;
						Vector3 n = dir;
						if (cylinder > 0f)
						{
							bool cap = k == 0 || k == lats.Count - 1;
							p = cap ? new Vector3(0f, upper ? cylinder : -cylinder, 0f) : new Vector3(dir.x * r, upper ? cylinder : -cylinder, dir.z * r);
							n = cap ? (upper ? Vector3.up : Vector3.down) : new Vector3(dir.x, 0f, dir.z);
						}
						else p = dir * r + Vector3.up * (upper ? offset : -offset);
						Vertex(p, n, new Vector2((float)s / segments, (float)k / (lats.Count - 1)));
					}
				}
				int row = segments + 1;
				for (int k = 0; k + 1 < lats.Count; k++)
				{
					if (cylinder > 0f && (k == 0 || k == 2))
					{
						// the caps: fans from the centre ring to a copy of the rim with the cap normal
						bool top = k == 0;
						int rim = top ? first + row : first + 2 * row;
						int centre = top ? first : first + 3 * row;
						Vector3 n = top ? Vector3.up : Vector3.down;
						int rimCopy = m_V.Count;
						for (int s = 0; s <= segments; s++) Vertex(m_V[rim + s], n, m_Uv[rim + s]);
						for (int s = 0; s < segments; s++) Tri(centre + s, rimCopy + s, rimCopy + s + 1, n);
						continue;
					}
					for (int s = 0; s < segments; s++)
					{
						int a = first + k * row + s, b = a + 1, c = a + row, d = c + 1;
						Vector3 mid = (m_V[a] + m_V[b] + m_V[c] + m_V[d]) * 0.25f;
						Vector3 out_ = cylinder > 0f ? new Vector3(mid.x, 0f, mid.z) : mid - Vector3.up * Mathf.Clamp(mid.y, -offset, offset);
						if ((m_V[a] - m_V[c]).sqrMagnitude < 1e-12f && (m_V[b] - m_V[d]).sqrMagnitude < 1e-12f) continue;
						if ((m_V[a] - m_V[b]).sqrMagnitude > 1e-12f) Tri(a, b, c, out_);
						if ((m_V[c] - m_V[d]).sqrMagnitude > 1e-12f) Tri(b, d, c, out_);
					}
				}
			}

			public Mesh ToMesh()
			{
				Mesh m = new Mesh();
				m.vertices = m_V.ToArray();
				m.normals = m_N.ToArray();
				m.uv = m_Uv.ToArray();
				m.triangles = m_T.ToArray();
				return m;
			}
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		bool m_Owned;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Owned = false; } }

		// like Unity: the first read gives this filter its own copy of a shared mesh
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) { m_Mesh = new Mesh(); m_Owned = true; }
				else if (!m_Owned)
				{
					string n = m_Mesh.name;
					m_Mesh = (Mesh)Instantiate(m_Mesh);
					m_Mesh.name = n + " Instance";
					m_Owned = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_Owned = true; }
		}

		internal override void AfterClone(Component original) { m_Owned = false; }
	}

	public class SkinnedMeshRenderer : Renderer { }
}
