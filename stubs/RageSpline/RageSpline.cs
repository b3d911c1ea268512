// Stand-in for RageSpline (2-D Bézier shapes for Unity), landscape fill: keeps the points (local space, with tangents); RefreshMesh fills the curve down to a bottom into the MeshFilter's mesh and, like RageSpline's mesh-collider physics, gives the MeshCollider the curve stretched along z.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RageSpline : MonoBehaviour, IRageSpline
{
	[Serializable]
	public class RageSplinePoint
	{
		public Vector3 point;
		public Vector3 inCtrl;
		public Vector3 outCtrl;
	}

	public List<RageSplinePoint> points = new List<RageSplinePoint>();
	public int vertexDensity = 8;
	public float landscapeBottomDepth = 30f;
	public float physicsZDepth = 100f;
	public Color fillColor1 = Color.white;
	public Vector2 textureOffset;
	public float textureAngle;
	Mesh m_FillMesh;
	Mesh m_PhysicsMesh;

	public void ClearPoints()
	{
		points.Clear();
	}

	public void AddPointWorldSpace(int index, Vector3 position, Vector3 outCtrl)
	{
		Vector3 local = transform.InverseTransformPoint(position);
		Vector3 localOut = transform.InverseTransformPoint(position + outCtrl) - local;
		RageSplinePoint p = new RageSplinePoint();
		p.point = local;
		p.outCtrl = localOut;
		p.inCtrl = -localOut;
		points.Insert(index, p);
	}

	// the points after index shift down by one
	public void RemovePoint(int index)
	{
		points.RemoveAt(index);
	}

	public int GetPointCount()
	{
		return points.Count;
	}

	public Vector3 GetPosition(int index)
	{
		return points[index].point;
	}

	public Vector3 GetPositionWorldSpace(int index)
	{
		return transform.TransformPoint(points[index].point);
	}

	public void SetPoint(int index, Vector3 position)
	{
		points[index].point = position;
	}

	public Vector2 GetTextureOffset()
	{
		return textureOffset;
	}

	public void SetTextureOffset(Vector2 offset)
	{
		textureOffset = offset;
	}

	public void SetTextureAngleDeg(float angle)
	{
		textureAngle = angle;
	}

	public void SetFillColor1(Color color)
	{
		fillColor1 = color;
	}

	public void RefreshMesh()
	{
		List<Vector3> curve = SampleCurve();
		int n = curve.Count;
		float bottom = float.PositiveInfinity;
		foreach (Vector3 v in curve)
			bottom = Mathf.Min(bottom, v.y);
		bottom -= landscapeBottomDepth;

		// fill: one quad from each curve step down to the bottom line, facing -z
		Vector3[] verts = new Vector3[2 * n];
		Vector2[] uv = new Vector2[2 * n];
		Color[] colors = new Color[2 * n];
		int[] tris = new int[Mathf.Max(n - 1, 0) * 6];
		for (int k = 0; k < n; k++)
		{
			verts[2 * k] = curve[k];
			verts[2 * k + 1] = new Vector3(curve[k].x, bottom, curve[k].z);
		}
		for (int k = 0; k < 2 * n; k++)
		{
			uv[k] = TextureCoords(verts[k]);
			colors[k] = fillColor1;
		}
		for (int k = 0; k < n - 1; k++)
			Quad(tris, 6 * k, 2 * k, 2 * k + 2, 2 * k + 1, 2 * k + 3);

		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
			filter = gameObject.AddComponent<MeshFilter>();
		if (m_FillMesh == null)
			m_FillMesh = new Mesh();
		m_FillMesh.Clear();
		m_FillMesh.vertices = verts;
		m_FillMesh.uv = uv;
		m_FillMesh.colors = colors;
		m_FillMesh.triangles = tris;
		m_FillMesh.RecalculateNormals();
		m_FillMesh.RecalculateBounds();
		filter.mesh = m_FillMesh;

		MeshCollider meshCollider = GetComponent<MeshCollider>();
		if (meshCollider == null)
			return;
		// physics: the curve stretched physicsZDepth along z, facing up (outward of the landscape)
		Vector3 half = new Vector3(0f, 0f, physicsZDepth * 0.5f);
		Vector3[] pverts = new Vector3[2 * n];
		int[] ptris = new int[Mathf.Max(n - 1, 0) * 6];
		for (int k = 0; k < n; k++)
		{
			pverts[2 * k] = curve[k] - half;
			pverts[2 * k + 1] = curve[k] + half;
		}
		for (int k = 0; k < n - 1; k++)
			Quad(ptris, 6 * k, 2 * k, 2 * k + 1, 2 * k + 2, 2 * k + 3);
		if (m_PhysicsMesh == null)
			m_PhysicsMesh = new Mesh();
		m_PhysicsMesh.Clear();
		m_PhysicsMesh.vertices = pverts;
		m_PhysicsMesh.triangles = ptris;
		m_PhysicsMesh.RecalculateNormals();
		m_PhysicsMesh.RecalculateBounds();
		meshCollider.sharedMesh = null;
		meshCollider.sharedMesh = m_PhysicsMesh;
	}

	// the Bézier curve through the points, vertexDensity steps a segment, in local space
	List<Vector3> SampleCurve()
	{
		List<Vector3> curve = new List<Vector3>();
		for (int i = 0; i + 1 < points.Count; i++)
		{
			Vector3 p0 = points[i].point;
			Vector3 p1 = p0 + points[i].outCtrl;
			Vector3 p3 = points[i + 1].point;
			Vector3 p2 = p3 + points[i + 1].inCtrl;
			for (int s = 0; s < vertexDensity; s++)
			{
				float t = (float)s / vertexDensity;
				float u = 1f - t;
				curve.Add(u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3);
			}
		}
		if (points.Count > 0)
			curve.Add(points[points.Count - 1].point);
		return curve;
	}

	Vector2 TextureCoords(Vector3 v)
	{
		float a = textureAngle * Mathf.Deg2Rad;
		float c = Mathf.Cos(a);
		float s = Mathf.Sin(a);
		return new Vector2(c * v.x - s * v.y, s * v.x + c * v.y) + textureOffset;
	}

	// the quad with edge a-b and opposite edge c-d (c beside a) as two triangles, wound as Unity's front faces
	static void Quad(int[] tris, int at, int a, int b, int c, int d)
	{
		tris[at] = a;
		tris[at + 1] = b;
		tris[at + 2] = c;
		tris[at + 3] = c;
		tris[at + 4] = b;
		tris[at + 5] = d;
	}
}
