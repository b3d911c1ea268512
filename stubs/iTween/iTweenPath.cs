// Stand-in for iTweenPath (iTween's path component, the variant with PATHMODE): a named list of nodes kept in world space, as iTween's editor places them; GetPath returns the nodes of the scene's path of that name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public enum PATHMODE { local, world }

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	// world: the nodes as kept; local: the nodes in the path object's own space
	public static Vector3[] GetPath(string requestedName, PATHMODE mode)
	{
		foreach (iTweenPath path in FindObjectsOfType(typeof(iTweenPath)))
		{
			if (!string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
				continue;
			Vector3[] pts = path.nodes.ToArray();
			if (mode == PATHMODE.local)
				for (int i = 0; i < pts.Length; i++)
					pts[i] = path.transform.InverseTransformPoint(pts[i]);
			return pts;
		}
		Debug.Log("No path with that name exists! Are you sure you wrote it correctly?");
		return null;
	}
}
