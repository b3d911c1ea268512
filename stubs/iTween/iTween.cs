// Stand-in for iTween (Bob Berkebile's tweening library): PointOnPath only (points or transforms), the point at a percentage of the Catmull-Rom spline through a path, as iTween computes it.
using UnityEngine;

public class iTween : MonoBehaviour
{
	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		Vector3[] points = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++)
			points[i] = path[i].position;
		return PointOnPath(points, percent);
	}

	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		Vector3[] pts = ControlPoints(path);
		int sections = pts.Length - 3;
		int s = Mathf.Min(Mathf.FloorToInt(percent * sections), sections - 1);
		float u = percent * sections - s;
		Vector3 a = pts[s];
		Vector3 b = pts[s + 1];
		Vector3 c = pts[s + 2];
		Vector3 d = pts[s + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	// the path with a guide point before its start and after its end; a closed path (first point == last) wraps around
	static Vector3[] ControlPoints(Vector3[] path)
	{
		int n = path.Length;
		Vector3[] pts = new Vector3[n + 2];
		System.Array.Copy(path, 0, pts, 1, n);
		if (path[0] == path[n - 1])
		{
			pts[0] = path[n - 2];
			pts[n + 1] = path[1];
		}
		else
		{
			pts[0] = 2f * path[0] - path[1];
			pts[n + 1] = 2f * path[n - 1] - path[n - 2];
		}
		return pts;
	}
}
