/*
 * Builds the course from an iTween path and answers geometry queries about it. Init converts the
 * path nodes to world points, resamples them 10 units apart into listPathPts, places departure and
 * arrival on those samples, sizes the hidden side limits, spawns pairs of limit buoys and measures
 * the path. Buoy placement, the opponent and direction queries read these results, so Init must
 * run first, and Update then recycles limit buoys that fall behind.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindsurfPathManager : MonoBehaviour
{
	public class SemiLine
	{
		public Vector3 pt;
		public Vector3 vect;

		public SemiLine (Vector3 pt, Vector3 vect)
		{
			this.pt = pt;
			this.vect = vect;
		}
	}

	public static WindsurfPathManager manager;
	
	public Transform arrival;
	public Transform depart;
	
	public Windsurf windsurf;
	
	public iTweenPath waterPath;
	
	Vector3[] waterPathNodes;

	public Transform leftLimit;
	public Transform rightLimit;
	public GameObject limitBuoyPrefab;

	float lengthPath;
	/// <summary>
	/// The arrival sits on the second-to-last sample, so this is lengthPath minus the final gap.
	/// </summary>
	public float lengthPathToArrival;

	public float distanceBetweenTwoLimits {
		get {return WindsurfVariables.manager.distanceBetweenTwoLimits;}
	}

	public float distanceBetweenTwoLimitBuoys {
		get {return WindsurfVariables.manager.distanceBetweenTwoLimitBuoys;}
	}

	List<Vector3> listPathPts = new List<Vector3> ();
	public int nLimitBuoysAtStart = 10;
	List<GameObject> listLimitBuoys = new List<GameObject> ();
	
	void Awake () {
		if (!manager) {
			manager = this;
		}
	}
	

	/// <summary>
	/// Solves n·(L + t v) = n·P for t; e.g. a line from the origin along z meets the plane z = 5 at
	/// t = 5. A line parallel to the plane returns the zero vector.
	/// </summary>
	Vector3 GetPlaneLineIntersection (Vector3 linePt, Vector3 lineVect, Vector3 planePt, Vector3 planeNVect) {
		
		if (Mathf.Approximately(Vector3.Dot(lineVect, planeNVect), 0)) {
			return Vector3.zero;
		}
				
		float t = Vector3.Dot( planeNVect, (planePt - linePt) ) / Vector3.Dot(planeNVect, lineVect);
		
		return linePt + t * lineVect;
	}
	
	/// <summary>
	/// True when the directions from pt to both ends are opposite (dot -1); at an end a zero vector
	/// normalizes to zero and the test fails.
	/// </summary>
	bool PointBelongsToSegment (Vector3 pt1, Vector3 pt2, Vector3 pt) {
		return (Mathf.Approximately(Vector3.Dot( (pt - pt1).normalized, (pt - pt2).normalized ), -1));
	}
	
	Vector3 GetPlanesIntersection (Vector3 pt0, Vector3 n0, Vector3 pt1, Vector3 n1, Vector3 pt2, Vector3 n2) {
		DotNetMatrix.GeneralMatrix mat = new DotNetMatrix.GeneralMatrix (3, 3);
		
		mat.SetElement (0, 0, n0.x);
		mat.SetElement (1, 0, n1.x);
		mat.SetElement (2, 0, n2.x);
		
		mat.SetElement (0, 1, n0.y);
		mat.SetElement (1, 1, n1.y);
		mat.SetElement (2, 1, n2.y);
		
		mat.SetElement (0, 2, n0.z);
		mat.SetElement (1, 2, n1.z);
		mat.SetElement (2, 2, n2.z);
		
		DotNetMatrix.GeneralMatrix onemat = new DotNetMatrix.GeneralMatrix (3, 1);
		
		onemat.SetElement (0, 0, Vector3.Dot(n0, pt0));
		onemat.SetElement (1, 0, Vector3.Dot(n1, pt1));
		onemat.SetElement (2, 0, Vector3.Dot(n2, pt2));
		
		DotNetMatrix.GeneralMatrix matResult = mat.Solve (onemat);
		
		return new Vector3 ((float) matResult.GetElement (0, 0), (float) matResult.GetElement (1, 0), (float) matResult.GetElement (2, 0));
		
	}
	
	float GetPathLength (List<Vector3> path) {
		float length = 0;
		
		for (int i = 0; i < path.Count - 1; i++) {
			length += (path[i+1] - path[i]).magnitude;
		}
		
		return length;
	}

	float GetPathLength (Vector3[] path) {
		float length = 0;
		
		for (int i = 0; i < path.Length - 1; i++) {
			length += (path[i+1] - path[i]).magnitude;
		}
		
		return length;
	}

	
	/// <summary>
	/// Removes self-crossings from a copy of the path: for each segment i→i+1 it checks earlier
	/// segments from j = i-2 down to at most i-22, and on the first pair passing the dot test
	/// replaces points j+1..i with their crossing point.
	/// </summary>
	public List<Vector3> RemoveLoops (List<Vector3> inputPath) {
		
		List <Vector3> path = new List<Vector3>(inputPath);
		
		int limitBackward = 20;
		
		for (int i = 0; i < path.Count - 1; i++) {
			
			Vector3 pti = path[i];
			Vector3 ptip = path[i+1];
			Vector3 normali = ptip - pti;
			
			for (int j = i - 2; j >= i - 2 - limitBackward && j >= 0; j--) {			
				Vector3 ptj = path[j+1];
				Vector3 ptjp = path[j];
				Vector3 normalj = ptj - ptjp;
				
				if ( Vector3.Dot(ptjp - pti, ptj - ptip) < 0) {
					// The first two planes are vertical and contain each segment; the third passes
					// through pti with a normal perpendicular to both segments.
					Vector3 intersect = 
						GetPlanesIntersection(pti, Vector3.Cross(Vector3.up, ptip - pti), ptjp, Vector3.Cross(Vector3.up, ptj - ptjp), pti, Vector3.Cross(ptip - pti, ptj - ptjp));
					
					
					// Removes i - j points, e.g. i = 10 and j = 6 remove indices 7 to 10 and put
					// the crossing at 7, so the old point 11 becomes 8.
					int nPtsToRemove = i - (j+1) + 1;
					for (int n = 0; n < nPtsToRemove; n++) {
						path.RemoveAt(j+1);	
					}
					
					path.Insert(j+1, intersect);
					break;
				}
				
			}
		}
		
		
		return path;
	}
	
	
	public Vector3 GetRandomPtOnMainPath (float relPathPos) {
		return iTween.PointOnPath (waterPathNodes, relPathPos);
	}

	public List<Vector3> GetMainPathEquiDistance (float firstDistance, float deltaDist) {
		return GetPathEquiDistance (waterPathNodes, firstDistance, deltaDist);
	}
	
	/// <summary>
	/// Walks the curve in parameter steps of 0.001, summing chord lengths, and emits a point when
	/// the sum reaches the next wanted distance, first firstDistance then every deltaDist. At most
	/// one point is emitted per step.
	/// </summary>
	public List<Vector3> GetPathEquiDistance (Vector3[] inputPath, float firstDistance, float deltaDist) {
		
		List<Vector3> path = new List<Vector3>();
		
		float waitingDist = firstDistance;
		
		float sumLength = 0;
		
		float relPos = 0;
		
		float diffRelPos = 0.001f;
		
		do {

			Vector3 ptP = iTween.PointOnPath (inputPath, relPos);

			Vector3 ptPlus = iTween.PointOnPath (inputPath, relPos + diffRelPos);

			Vector3 normalVect = ptPlus - ptP;

			float sumLastLength = sumLength;
			sumLength += normalVect.magnitude;
			
			if (waitingDist <= sumLength) {
				// E.g. a sum of 48 before a 3-unit chord and a wanted 50 place the point 2/3 of
				// the way along the chord.
				path.Add (Vector3.Lerp(ptP, ptPlus, (waitingDist - sumLastLength)/normalVect.magnitude));
				waitingDist += deltaDist;
			}
			
			relPos += diffRelPos;
			
		} while (relPos + diffRelPos < 1);
		
		
		return path;
	}
	
	public void Init ()
	{
		waterPathNodes = iTweenPath.GetPath (waterPath.name, iTweenPath.PATHMODE.world);
		
		listPathPts = GetPathEquiDistance (waterPathNodes, 0, 10);
		
		// Needs at least three samples; the arrival faces along the segment that ends at it.
		int idPnt = listPathPts.Count - 2;

		arrival.position = listPathPts [idPnt];
		arrival.LookAt (arrival.transform.position + (listPathPts [idPnt]-listPathPts [idPnt - 1]));
		
		depart.transform.position = listPathPts [0];
		depart.transform.LookAt (depart.transform.position + (listPathPts [1] - listPathPts [0]));
		
		GameObject finishLine = Instantiate (MediaManager.manager.GetMedia ("ARRIVAL")) as GameObject;
		finishLine.transform.parent = depart;
		finishLine.transform.localPosition = Vector3.zero;
		finishLine.transform.localEulerAngles = new Vector3 (0, 180, 0);
		finishLine.transform.localScale = Vector3.one * 2.9f;
		
		leftLimit.renderer.enabled = false;
		rightLimit.renderer.enabled = false;
		
		// Each limit spans 1.5 times the straight start-to-end distance, centered halfway in z;
		// with distanceBetweenTwoLimits 40 the left sits at x = -21 and the right mirrors to +21.
		leftLimit.localScale = new Vector3 (leftLimit.localScale.x, leftLimit.localScale.y, (listPathPts [listPathPts.Count - 1]-listPathPts [0]).magnitude * 1.5f);
		
		leftLimit.localPosition = new Vector3 (- distanceBetweenTwoLimits/2 - 1, 0, (listPathPts [listPathPts.Count - 1].z + listPathPts [0].z) / 2);
		
		rightLimit.localScale = leftLimit.localScale;
		rightLimit.localPosition = new Vector3 (- leftLimit.localPosition.x, leftLimit.localPosition.y, leftLimit.localPosition.z);
		
		// Buoys go one unit beyond the limits, e.g. ±22 for 40, spaced along world z from 0, each
		// pass adding a left then a right one.
		for (int i = 0; i < nLimitBuoysAtStart; i++) {
			GameObject limitBuoy = Instantiate (limitBuoyPrefab) as GameObject;
			limitBuoy.transform.position = new Vector3 (- distanceBetweenTwoLimits/2 - 2, 0, i * distanceBetweenTwoLimitBuoys);
			listLimitBuoys.Add (limitBuoy);
			
			limitBuoy = Instantiate (limitBuoyPrefab) as GameObject;
			limitBuoy.transform.position = new Vector3 (distanceBetweenTwoLimits/2 + 2, 0, i * distanceBetweenTwoLimitBuoys);
			listLimitBuoys.Add (limitBuoy);
		}

		lengthPath = GetPathLength (listPathPts.ToArray());
		lengthPathToArrival = lengthPath - (arrival.transform.position - listPathPts[listPathPts.Count - 1]).magnitude;

	}
	
	
	public Vector3 GetClosestPathDirection (Vector3 pt) {
		
		return GetClosestPathDirection (listPathPts, pt);
	}
	
	/// <summary>
	/// Takes the nearest sample and returns the direction of the segment leaving it; the clamp
	/// makes the last sample use the segment entering it, so two samples are needed.
	/// </summary>
	Vector3 GetClosestPathDirection (List<Vector3> path, Vector3 pt) {
		
		float minDistance = float.PositiveInfinity;
		int winnerId = 0;
		for (int i = 0; i < path.Count; i++) {
			float distance = (pt - path [i]).magnitude;
			if (distance < minDistance) {
				winnerId = i;
				minDistance = distance;
			}
		}
		
		int idDir = Mathf.Clamp(winnerId + 1, 1, path.Count - 1);

		return (path[idDir] - path[idDir-1]).normalized;
		
	}
	
	public Vector3 GetClosestPointOnPath (List<Vector3> path, Vector3 pt) {
		
		float minDistance = float.PositiveInfinity;
		Vector3 closestPt = Vector3.zero;
		
		foreach (Vector3 onePt in path) {
			if ((pt - onePt).magnitude < minDistance) {
				minDistance = (pt - onePt).magnitude;
				closestPt = onePt;
			}
		}
		
		return closestPt;
	}
	
	public int GetClosestIndexPointOnPath (List<Vector3> path, Vector3 pt) {
		
		float minDistance = float.PositiveInfinity;
		int winnerId = 0;
		
		int i = 0;
		foreach (Vector3 onePt in path) {
			if ((pt - onePt).magnitude < minDistance) {
				minDistance = (pt - onePt).magnitude;
				winnerId = i;
			}
			++i;
		}
		
		return winnerId;
	}
	
	/// <summary>
	/// Sums segment lengths and interpolates inside the segment that passes length, e.g. 10-unit
	/// segments and length 25 give the midpoint of the third. Past the end it returns the last
	/// sample with dir left as forward.
	/// </summary>
	public Vector3 GetPointAtLength (float length, out Vector3 dir) {
		
		float minLength = 0;
		
		dir = Vector3.forward;
		
		if (listPathPts.Count == 0)
			return Vector3.zero;
		
		for (int i = 0; i < listPathPts.Count - 1; i++) {
			Vector3 ptA = listPathPts [i];
			Vector3 ptB = listPathPts [i + 1];
			
			Vector3 normal = ptB-ptA;
			
			if (minLength + normal.magnitude > length) {
				dir = normal.normalized;
				
				return Vector3.Lerp (ptA, ptB, (length - minLength) / normal.magnitude);
			}
			
			minLength += normal.magnitude;
			
		}
		
		return listPathPts [listPathPts.Count - 1];
		
	}
	
	
	
	
	// Update is called once per frame
	void Update ()
	{
		
		// The first buoy, once more than 30 units behind the windsurf in z, goes one spacing
		// beyond the buoy two before the end, which is on its side, and moves to the list's end.
		if (listLimitBuoys.Count > 0) {
			GameObject limitBuoy = listLimitBuoys [0];
			GameObject lastLimitBuoy = listLimitBuoys [listLimitBuoys.Count - 2];
			if (limitBuoy.transform.position.z < Windsurf.manager.transform.position.z - 30) {
				
				listLimitBuoys.Add (limitBuoy);
				
				listLimitBuoys.RemoveAt (0);
				
				limitBuoy.transform.position = lastLimitBuoy.transform.position + Vector3.forward*distanceBetweenTwoLimitBuoys;
			}
		}
		
	}
}
