/*
 * Builds a slalom course from an iTweenPath and answers geometry queries against it. Init
 * resamples the path into a center line with points 10 units apart and offsets that line to each
 * side by a width curve. It then cuts out self-crossings, resamples each side at buoy spacing and
 * spawns buoys there. Last, it places islands, obstacles, chicken stands and the start and finish
 * markers. The path queries read lists that Init fills, so Init has to run first. FixedUpdate
 * keeps the buoys near where they spawned.
 */
using UnityEngine;
using System.Collections.Generic;
using DotNetMatrix;

public class CanoeSlalomPathManager : MonoBehaviour {

	/// <summary>
	/// Multiplier of pathWidth, sampled at the fraction 0 to 1 of distance along the path; half the
	/// product is each bank's offset from the center line.
	/// </summary>
	public AnimationCurve curveWidthPath;

	/// <summary>
	/// Awake sets this to the first instance that wakes; later instances leave it unchanged.
	/// </summary>
	public static CanoeSlalomPathManager manager;
	public Transform arrival;
	public Transform depart;
	public Canoe canoe;
	public iTweenPath waterPath;
	public float distanceBetweenTwoBuoys;
	public float pathWidth;
	/// <summary>
	/// Length of the resampled center line, set by Init.
	/// </summary>
	[HideInInspector]
	public float lengthPath;
	/// <summary>
	/// Init sets this to lengthPath minus the distance from the arrival marker to the last center
	/// point, about one 10-unit spacing less.
	/// </summary>
	public float lengthPathToArrival;
	/// <summary>
	/// Center line points about 10 units apart; the left and right lists hold bank points spaced by
	/// distanceBetweenTwoBuoys.
	/// </summary>
	private List<Vector3> listPathPts = new List<Vector3>();
	private List<Vector3> listPathLeftPts = new List<Vector3>();
	private List<Vector3> listPathRightPts = new List<Vector3>();
	
	private Vector3[] waterPathNodes;
	
	public float distanceBetweenTwoObstacles;
	public GameObject divingObstacleGOPrefab;
	
	public float distanceBetweenTwoChickenStands;
	public Transform ilotsSpawningPoints;
	
	/// <summary>
	/// Pairs a spawned buoy with the position it was created at, which FixedUpdate pulls it back
	/// toward.
	/// </summary>
	public class Buoy {
		public GameObject buoyGO;
		public Vector3 refPos;
		
		public Buoy(GameObject buoyGO, Vector3 refPos) {
			this.buoyGO = buoyGO;
			this.refPos = refPos;
		}
	}
	
	/// <summary>
	/// A start point and a direction; in GetPathSide the point lies on a bank and the direction is
	/// stored normalized.
	/// </summary>
	public class SemiLine {
		public Vector3 pt;
		public Vector3 vect;
		
		public SemiLine(Vector3 pt, Vector3 vect) {
			this.pt = pt;
			this.vect = vect;
		}
	}
	
	/// <summary>
	/// Buoys of each bank in path order; RiverCurrentVect reads the left list.
	/// </summary>
	private List<Buoy> ListBuoysLeft = new List<Buoy>();
	private List<Buoy> ListBuoysRight = new List<Buoy>();
	
	/// <summary>
	/// Builds a new array on each read, taking the child named stand of every spawned chicken
	/// stand.
	/// </summary>
	public Transform[] chickenStands {
		get {
			var lc = new List<Transform>();
			foreach(GameObject s in listChickenStands) {
				lc.Add(s.transform.FindChild("stand"));
			}
			return lc.ToArray();
		}
	}
	
	private List<GameObject> listObstacles = new List<GameObject>();
	/// <summary>
	/// Holds the buoys of both banks so that Init can destroy them and FixedUpdate can pull them
	/// back.
	/// </summary>
	private List<Buoy> listBuoys = new List<Buoy>();
	private List<GameObject> listIles = new List<GameObject>();
	private List<GameObject> listChickenStands = new List<GameObject>();

	private void Awake() {
		if(!manager) manager = this;
	}

	/// <summary>
	/// Solves d = n·(P − L) / n·v for the line L + d·v. A line from the origin along (0,0,1) and a
	/// plane through (0,0,5) with normal (0,0,1) give d = 5 and the point (0,0,5). A line parallel
	/// to the plane returns Vector3.zero.
	/// </summary>
	private Vector3 GetPlaneLineIntersection(Vector3 linePt, Vector3 lineVect, Vector3 planePt, Vector3 planeNVect) {
	    if(Mathf.Approximately(Vector3.Dot(lineVect, planeNVect),0)) {
	        return Vector3.zero;
	    }
		
	    var d = Vector3.Dot(planeNVect, (planePt - linePt)) / Vector3.Dot(planeNVect, lineVect);
		
	    return linePt + d * lineVect;
	}
	
	/// <summary>
	/// True only when pt lies between the ends, so the unit vectors from pt to each end point
	/// opposite ways with a dot of -1. With ends (0,0,0) and (10,0,0), pt (4,0,0) gives -1 and
	/// true; pt at an end gives a zero vector, a dot of 0 and false.
	/// </summary>
	private bool PointBelongsToSegment(Vector3 pt1, Vector3 pt2, Vector3 pt) {
	   return Mathf.Approximately(Vector3.Dot((pt-pt1).normalized, (pt-pt2).normalized),-1);
	}

	/// <summary>
	/// Solves the 3×3 system whose rows are the plane normals and whose right side is each normal
	/// dotted with its plane point, giving the point on all three planes. RemoveLoops passes two
	/// vertical planes along two segments plus a plane whose normal is their cross product, so the
	/// result is where the two segments' lines cross.
	/// </summary>
	private Vector3 GetPlanesIntersection(Vector3 pt0, Vector3 n0, Vector3 pt1, Vector3 n1, Vector3 pt2, Vector3 n2) {

		var a = new GeneralMatrix(3, 3);
		
		a.SetElement(0, 0, n0.x);
		a.SetElement(1, 0, n1.x);
		a.SetElement(2, 0, n2.x);
		
		a.SetElement(0, 1, n0.y);
		a.SetElement(1, 1, n1.y);
		a.SetElement(2, 1, n2.y);
		
		a.SetElement(0, 2, n0.z);
		a.SetElement(1, 2, n1.z);
		a.SetElement(2, 2, n2.z);
		
		var b = new GeneralMatrix(3, 1);
		b.SetElement(0, 0, Vector3.Dot(n0, pt0));
		b.SetElement(1, 0, Vector3.Dot(n1, pt1));
		b.SetElement(2, 0, Vector3.Dot(n2, pt2));

		var r = a.Solve(b);
		
		return new Vector3((float)r.GetElement(0,0), (float)r.GetElement(1,0), (float)r.GetElement(2,0));
	}

	/// <summary>
	/// Sums the distances between consecutive points; fewer than two points give 0.
	/// </summary>
	private float GetPathLength(List<Vector3> path) {
		var pLength = 0.0f;
		for(var v=0;v<path.Count - 1; v++) {
			pLength += (path[v+1] - path[v]).magnitude;
		}
		return pLength;
	}
	
	private float GetPathLength(Vector3[] path) {
		var pLength = 0.0f;
		for(var v=0;v<path.Length - 1; v++) {
			pLength += (path[v+1] - path[v]).magnitude;
		}
		return pLength;
	}
	
	/// <summary>
	/// Cuts out loops where the path crosses itself. Each segment sl is compared with earlier
	/// segments from sl - 2 back to sl - 22, never below 0, skipping the adjacent one. On the first
	/// crossing found, the points after the earlier segment's start up to the current segment's
	/// start are replaced by the crossing point. Example: sl = 5 and lookBackSl = 3 remove points 4
	/// and 5 and insert the crossing at index 4, linking point 3 to the old point 6.
	/// </summary>
	public List<Vector3> RemoveLoops(List<Vector3> inputPath) {
		var outputPath = new List<Vector3>(inputPath);
		
		var loopLookUp = 20;
		//for each semi line compare with each semi-line coming back
		for(int sl = 0; sl < outputPath.Count - 1; sl++) {
		
			Vector3 semiLinePt = outputPath[sl];
			Vector3 semiLineNextPt = outputPath[sl+1];
			Vector3 semiLineVect = semiLineNextPt - semiLinePt;
			
			for(int lookBackSl = sl - 2; lookBackSl >= sl - 2 - loopLookUp && lookBackSl >= 0; lookBackSl--) {
				Vector3 slBackNext = outputPath[lookBackSl + 1];
				Vector3 slBackPt = outputPath[lookBackSl];
				Vector3 slBackVect = slBackNext - slBackPt;
				
				//if path is in opposite direction
				if(Vector3.Dot(slBackPt - semiLinePt, slBackNext - semiLineNextPt) < 0.0f) {
					Vector3 intersectionPt = GetPlanesIntersection(semiLinePt, Vector3.Cross(Vector3.up, semiLineNextPt - semiLinePt), slBackPt, Vector3.Cross(Vector3.up, slBackNext - slBackPt), semiLinePt, Vector3.Cross(semiLineNextPt - semiLinePt, slBackNext - slBackPt));
					//delete all semi-line from lookBackSl to sl
					var l = sl - (lookBackSl + 1) + 1;
					for(var s=0;s<l;s++) {
						outputPath.RemoveAt(lookBackSl+1);
					}
					//replace with the intersection
					outputPath.Insert(lookBackSl + 1, intersectionPt);
					// Stops looking back after the first cut; the outer loop carries on from the
					// same index over the shortened list.
					break;
				}
			}
			
		}
		
		return outputPath;
	}
	
	/// <summary>
	/// Builds one bank. A side above 0 offsets to the right of travel, since Cross(up, forward)
	/// points right in Unity's axes; a side below 0 offsets to the left. Gentle bends add one
	/// offset point per segment, while sharp ones trim earlier points whose offsets would overlap.
	/// The last input point gets no offset point of its own.
	/// </summary>
	public List<Vector3> GetPathSide(Vector3[] inputPath, AnimationCurve curveWidthPath, float side) {
		var pathLength = GetPathLength(inputPath);
	
		var outputPath = new List<Vector3>();
		var accumLength = 0.0f;
		
		var listSemiLines = new List<SemiLine>();//list of semi lines, which can be updated in case of loop in the path
		
		for(var p=0;p<inputPath.Length - 1; p++) {
		
			Vector3 pt = inputPath[p];
			Vector3 nextPt = inputPath[p+1];
			Vector3 dirVect = nextPt - pt;
			accumLength += dirVect.magnitude;
			
			// accumLength already includes this segment, so the width is taken at the segment's
			// end. Example: pathWidth 20 and a curve value of 0.5 give an offset of 5.
			var pathWidthThisPoint = curveWidthPath.Evaluate(Mathf.Clamp01(accumLength / pathLength)) * pathWidth / 2;
			
			var perpVect = Vector3.Cross(Vector3.up, dirVect).normalized;
			var thisPoint = pt + perpVect * Mathf.Sign(side) * pathWidthThisPoint;
			

			if(p == 0) {
				listSemiLines.Add(new SemiLine(pt + perpVect * Mathf.Sign(side) * pathWidthThisPoint, (nextPt - pt).normalized));//first point
			}
			else {
			
			
				Vector3 prevPt = inputPath[p-1];
				
				//if direction of semi-lines are almost the same, just add the new point
				if(Vector3.Dot((pt - prevPt).normalized, (nextPt - pt).normalized) > 0.8f) {
					listSemiLines.Add(new SemiLine(pt + perpVect * Mathf.Sign(side) * pathWidthThisPoint, (nextPt - pt).normalized));
				}
				//else check new point is far enough from previous, otherwise, update previous
				else {
					Debug.Log("listSemilines.Count = "+listSemiLines.Count);

					Vector3 intersectionPt;
					
					// Walks back from the newest semi-line, intersecting each with the vertical
					// plane that holds this offset point and runs along the new segment. The first
					// semi-line whose forward ray, within 100 units, contains the intersection is
					// kept, and all newer ones are dropped. If none qualifies, index ends at -1,
					// every semi-line is dropped and the last computed intersection starts the
					// list.
					var index = listSemiLines.Count - 1;
					do {
						intersectionPt = GetPlaneLineIntersection(listSemiLines[index].pt, listSemiLines[index].vect, thisPoint, perpVect);
						if(PointBelongsToSegment(listSemiLines[index].pt, listSemiLines[index].pt + listSemiLines[index].vect * 100, intersectionPt)) {
							//until we find intersection, remove semi-lines
							break;
						}
					} while(--index >= 0);
					
					var l = (listSemiLines.Count - 1) - index;
					for(int s=0;s<l;s++) {
						listSemiLines.RemoveAt(listSemiLines.Count - 1);
					}
					// The intersection replaces the trimmed corner and takes the new segment's
					// direction.
					listSemiLines.Add(new SemiLine(intersectionPt, dirVect.normalized));
				}
			}
		}
		
		foreach(SemiLine semiLine in listSemiLines) {
			outputPath.Add(semiLine.pt);
		}
		
		return outputPath;
	}
	
	/// <summary>
	/// Steps along the iTween spline in parameter increments of 0.001, summing chord lengths, and
	/// emits a point each time the running total passes the next multiple of deltaDist. The count
	/// starts at 0, so the first point is the path start, and with deltaDist 10 the points sit
	/// about 10, 20 and 30 units along. At most one point is emitted per step, and the walk stops
	/// once the next step would reach 1, so the path end is not added.
	/// </summary>
	public List<Vector3> GetPathEquiDistance(Vector3[] inputPath, float deltaDist) {
		
		var outputPath = new List<Vector3>();
		var accumDist = 0.0f;
		var distToStore = 0.0f;
		
		float oldAccumDist;
		
		float percOnPath = 0;
		float increPerc = 0.001f;//increment = small
		
		do {
			Vector3 pt = iTween.PointOnPath(inputPath, percOnPath);
			Vector3 nextPt = iTween.PointOnPath(inputPath, percOnPath + increPerc); 
			Vector3 dirVect = nextPt - pt;
			
			oldAccumDist = accumDist;
			accumDist += dirVect.magnitude;
			
			if(distToStore <= accumDist) {
				// Interpolates inside this small step to land on the exact target distance.
				outputPath.Add(Vector3.Lerp(pt, nextPt, (distToStore - oldAccumDist) / dirVect.magnitude));
				distToStore += deltaDist;
			}

			percOnPath += increPerc;
		} while(percOnPath + increPerc < 1);
		
		return outputPath;
	}
	
	/// <summary>
	/// Destroys earlier obstacles, then spawns one each time the running length passes the next
	/// multiple of deltaDist, at most one per segment. Each sits at the segment start, pushed to a
	/// random side by 30% to 80% of the half-width there; a half-width of 5 gives 1.5 to 4 units.
	/// </summary>
	private void GenerateObstacles(List<Vector3> path, float deltaDist, AnimationCurve curveWidthPath) {
		var pathLength = GetPathLength(path);
	
		foreach(GameObject obstacle in listObstacles) Destroy(obstacle);
		listObstacles.Clear();
		
		var tempDeltaDist = deltaDist;
		
		var accumPathLength = 0.0f;
		for(int p = 0; p < path.Count - 1; p++) {
			var dir = path[p+1] - path[p];
			accumPathLength += dir.magnitude;
			var width = curveWidthPath.Evaluate(Mathf.Clamp01(accumPathLength / pathLength)) * pathWidth / 2;
			if(accumPathLength > tempDeltaDist) {
				GameObject go = Instantiate(divingObstacleGOPrefab) as GameObject;
				go.transform.position = path[p] + Vector3.Cross(Vector3.up, dir.normalized) * width * Mathf.Sign(Random.value - 0.5f) * (0.3f + Random.value * 0.5f);
				// Faces the canoe's position at generation time.
				go.transform.LookAt(Canoe.manager.transform.position);
				listObstacles.Add(go);
				
				GameObject submarine = Instantiate(MediaManager.manager.GetMedia("SUBMARINE")) as GameObject;
				submarine.name = "OBSTACLE";
				submarine.transform.parent = go.transform;
				submarine.transform.localPosition = Vector3.zero;
				submarine.transform.localEulerAngles = Vector3.zero;
				
				tempDeltaDist += deltaDist;
			}
		}
	}
		
	/// <summary>
	/// Replaces earlier stands. The first goes where the running length passes deltaDist / 4, and
	/// the rest every deltaDist after it, at most one per segment. One more is placed beyond the
	/// last point, at 1.5 times the last segment, so the path needs at least two points.
	/// </summary>
	private void GenerateChickenStands(List<Vector3> path, float deltaDist) {
		var pathLength = GetPathLength(path);
	
		foreach(GameObject stand in listChickenStands) Destroy(stand);
		listChickenStands.Clear();
		
		var tempDeltaDist = deltaDist / 4;
		
		var accumPathLength = 0.0f;
		GameObject chickenObs;
		for(int p = 0; p < path.Count - 1; p++) {
			var dir = path[p+1] - path[p];
			accumPathLength += dir.magnitude;
			if(accumPathLength > tempDeltaDist) {
				chickenObs = Instantiate(MediaManager.manager.GetMedia("CHICKEN_STAND")) as GameObject;
				chickenObs.transform.position = path[p];
				listChickenStands.Add(chickenObs);
				tempDeltaDist += deltaDist;
			}
		}
		
		chickenObs = Instantiate(MediaManager.manager.GetMedia("CHICKEN_STAND")) as GameObject;
		chickenObs.transform.position = path[path.Count - 1] + (path[path.Count - 1] - path[path.Count - 2]) * 1.5f;
		listChickenStands.Add(chickenObs);
	}
	
	/// <summary>
	/// Rebuilds the course, destroying the buoys and islands from an earlier call first.
	/// </summary>
	public void Init() {
		//destroy all buoys
		foreach(Buoy b in listBuoys) {
			Destroy(b.buoyGO);
		}
		listBuoys.Clear();
		ListBuoysLeft.Clear();
		ListBuoysRight.Clear();
		
		foreach(GameObject ile in listIles) {
			Destroy(ile);
		}
		listIles.Clear();
		 
		foreach(Transform spawningPoint in ilotsSpawningPoints) {
			// Random.Range with int bounds excludes the upper bound, so the key is ILE1 to ILE6.
			// Each spawning point is destroyed after use, so a later Init spawns islands only from
			// the points still present.
			GameObject ile = Instantiate(MediaManager.manager.GetMedia("ILE"+Random.Range(1, 7))) as GameObject;
			ile.transform.position = new Vector3(spawningPoint.position.x, 0, spawningPoint.position.z);
			listIles.Add(ile);
			Destroy(spawningPoint.gameObject);
		}
		
		waterPathNodes = iTweenPath.GetPath(waterPath.name, iTweenPath.PATHMODE.world);
		// The center line is resampled every 10 units, and both banks are built from it, cleared
		// of self-crossings and resampled at buoy spacing.
		listPathPts = GetPathEquiDistance(waterPathNodes, 10);
		lengthPath = GetPathLength(listPathPts.ToArray());
		listPathRightPts = GetPathEquiDistance(RemoveLoops(GetPathSide(listPathPts.ToArray(), curveWidthPath, 1)).ToArray(), distanceBetweenTwoBuoys);  
		listPathLeftPts = GetPathEquiDistance(RemoveLoops(GetPathSide(listPathPts.ToArray(), curveWidthPath, -1)).ToArray(), distanceBetweenTwoBuoys);
		
		int i = 0;
		GameObject buoyGO;
		for(i=0;i<listPathRightPts.Count;i++) {
			//create buoy
			buoyGO = Instantiate(MediaManager.manager.GetMedia("BUOY")) as GameObject;
			buoyGO.transform.position = listPathRightPts[i];
			ListBuoysRight.Add(new Buoy(buoyGO, buoyGO.transform.position));
			listBuoys.Add(ListBuoysRight[ListBuoysRight.Count - 1]);
		}
		
		for(i=0;i<listPathLeftPts.Count;i++) {
			//create buoy
			buoyGO = Instantiate(MediaManager.manager.GetMedia("BUOY")) as GameObject;
			buoyGO.transform.position = listPathLeftPts[i];
			ListBuoysLeft.Add(new Buoy(buoyGO, buoyGO.transform.position));
			listBuoys.Add(ListBuoysLeft[ListBuoysLeft.Count - 1]);
		}
		
		GenerateObstacles(listPathPts, distanceBetweenTwoObstacles, curveWidthPath);
		GenerateChickenStands(listPathPts, distanceBetweenTwoChickenStands);
		
		// The arrival marker sits on the second-to-last center point and faces along the segment
		// before it, so at least three center points are needed.
		var pos = listPathPts.Count - 2;
		arrival.transform.position = listPathPts[pos];
		arrival.transform.LookAt(arrival.transform.position + (listPathPts[pos] - listPathPts[pos-1]));
		lengthPathToArrival = lengthPath - (arrival.transform.position - listPathPts[listPathPts.Count - 1]).magnitude;
		
		//put arrival ribbon
		depart.transform.position = listPathPts[0];
		depart.transform.LookAt(depart.transform.position + (listPathPts[1] - listPathPts[0]));
		GameObject finishLine = Instantiate(MediaManager.manager.GetMedia("ARRIVAL")) as GameObject;
		finishLine.transform.parent = depart;
		finishLine.transform.localPosition = Vector3.zero;
		// The ribbon is parented to the start marker and turned 180 degrees about y relative to
		// it.
		finishLine.transform.localEulerAngles = new Vector3(0, 180f, 0);
	}
	
	/// <summary>
	/// Returns the unit direction between the first pair of consecutive left buoys whose z values
	/// bracket pt.z, with the earlier buoy's z not above the later's. Buoys at z 10 and 20 with
	/// pt.z 15 give the direction from the first to the second. A point that no pair brackets this
	/// way gives Vector3.zero, as on stretches where z decreases.
	/// </summary>
	public Vector3 RiverCurrentVect(Vector3 pt) {
		int i = 0;
		for(;i<ListBuoysLeft.Count - 1; i++) {
			if(pt.z >= ListBuoysLeft[i].refPos.z && pt.z <= ListBuoysLeft[i + 1].refPos.z) {
				break;
			}
		}
		
		if(i < ListBuoysLeft.Count - 1) {
			return (ListBuoysLeft[i + 1].refPos - ListBuoysLeft[i].refPos).normalized;
		}
		
		return Vector3.zero;
	}
	
	/// <summary>
	/// Walks the center line summing segment lengths and interpolates inside the segment where
	/// length falls. With 10-unit spacing, length 25 lands halfway along the third segment, and dir
	/// is that segment's direction. A length past the end returns the last point with dir left as
	/// Vector3.forward. A negative length returns the first point, because Vector3.Lerp clamps t to
	/// 0.
	/// </summary>
	public Vector3 GetPointAtLength(float length, out Vector3 dir) {
		
		var currentLength = 0.0f;
		dir = Vector3.forward;
		
		if(listPathPts.Count == 0) {
			return Vector3.zero;
		}
		
		for(int i = 0;i < listPathPts.Count - 1; i++) {
			var start = listPathPts[i];
			var end = listPathPts[i+1];
			Vector3 vect = end - start;
			if(currentLength + vect.magnitude > length) {
				dir = vect.normalized;
				return Vector3.Lerp(start, end, (length - currentLength) / vect.magnitude);
			}
			currentLength += vect.magnitude;
		}
		
		return listPathPts[listPathPts.Count - 1];//end of path
	}
	
	/// <summary>
	/// Tests pt first, then points 0.25 further along dir each time, and returns the first one at
	/// least minDist from every obstacle and chicken stand. After 1001 tests it returns the last
	/// tested point, 250 units ahead.
	/// </summary>
	public Vector3 GetClosestSpotOutOfObstacles(Vector3 pt, Vector3 dir, float minDist) {
		
		var count = 0;
		var newPt = pt - dir.normalized * 0.25f;
		var occupied = minDist;
		do {
			newPt += dir.normalized * 0.25f;
			//check distance with obstacles and chicken stands
			var tooClose = false;
			foreach(GameObject obs in listObstacles) {
				if((obs.transform.position - newPt).magnitude < minDist) {	
					tooClose = true;
					break;
				}
			}
			foreach(GameObject stand in listChickenStands) {
				if((stand.transform.position - newPt).magnitude < minDist) {	
					tooClose = true;
					break;
				}
			}
			if(!tooClose) {
				break;
			}
		} while(count++ < 1000);
	
		return newPt;
	}
	
	public Vector3 GetClosestPathDirection(Vector3 pt, out Vector3 closestPtOnPath) {
		return GetClosestPathDirection(listPathPts, pt, out closestPtOnPath);
	}
	
	/// <summary>
	/// Picks the nearest vertex and returns the direction of the segment that starts there, or of
	/// the last segment when the nearest is the final vertex. closestPtOnPath is that segment's
	/// start vertex, not a projection. With 5 points and nearest index 4, idDir clamps to 4, giving
	/// segment 3 to 4 and path[3].
	/// </summary>
	private Vector3 GetClosestPathDirection(List<Vector3> path, Vector3 pt, out Vector3 closestPtOnPath) {
	
		closestPtOnPath = new Vector3();
		
		float closestDistance = Mathf.Infinity;
		var closestIndex = 0;
		for(int i = 0; i < path.Count; i++) {
			float dist = (pt - path[i]).magnitude;
			if(dist < closestDistance) {
				closestIndex = i;
				closestDistance = dist;
			}
		}

		//simple, 1 point is enough if we start over for every semi lines
		var idDir = Mathf.Clamp(closestIndex + 1, 1, path.Count - 1);
		closestPtOnPath = path[idDir - 1];
		return (path[idDir] - path[idDir - 1]).normalized;

	}
	
	/// <summary>
	/// Scans the vertices only; ties keep the earliest, and an empty list gives Vector3.zero.
	/// </summary>
	public Vector3 GetClosestPointOnPath(List<Vector3> path, Vector3 pt) {
		
		float closestDistance = Mathf.Infinity;
		var closestPt = Vector3.zero;
		foreach(var p in path) {
			if( (pt - p).magnitude < closestDistance) {
				closestDistance = (pt - p).magnitude;
				closestPt = p;
			}
		}
		
		return closestPt;
	}
	
	/// <summary>
	/// Same scan but returns the index; an empty list gives 0.
	/// </summary>
	public int GetClosestIndexPointOnPath(List<Vector3> path, Vector3 pt) {
		
		float closestDistance = Mathf.Infinity;
		var closestIndex = 0;
		var i = 0;
		foreach(var p in path) {
			if( (pt - p).magnitude < closestDistance) {
				closestDistance = (pt - p).magnitude;
				closestIndex = i;
			}
			i++;
		}
		
		return closestIndex;
	}
	
	/// <summary>
	/// Checks the left bank, then the right. For each bank it takes the segments on either side of
	/// the nearest bank point and counts pt as inside if pt lies right of any of them for the left
	/// bank, or left of any for the right bank, by the sign of the cross product's y. Mathf.Sign
	/// returns 1 for 0, so a point exactly on a segment is outside the left bank and inside the
	/// right. distance is to the nearest point of the last bank checked, and coastVector runs along
	/// that bank, reversed for the right bank.
	/// </summary>
	public bool IsPointInsidePath(Vector3 pt, out Vector3 coastVector, out float distance) {
		int i;
		int closestIndex;
		
		coastVector = Vector3.zero;
		//check if inside left
		closestIndex = GetClosestIndexPointOnPath(listPathLeftPts, pt);
		var i1 = Mathf.Clamp(closestIndex - 1, 0, listPathLeftPts.Count - 1);
		var i2 = Mathf.Clamp(closestIndex + 1, 0, listPathLeftPts.Count - 1);
		distance = (listPathLeftPts[closestIndex] - pt).magnitude;
		var insideLeft = false;
		// A bank of a single point counts as inside and leaves coastVector zero.
		if(i1 == i2) insideLeft = true;
		else {
			
			coastVector = (listPathLeftPts[i2] - listPathLeftPts[i1]);
			
			for(i=i1;i<i2;i++) {
				// Example: a segment from (0,0,0) to (0,0,1) with pt (1,0,0) gives a cross of
				// (0,-1,0); y is below 0, so the point is to the right and inside.
				if(Mathf.Sign(Vector3.Cross(pt - listPathLeftPts[i], listPathLeftPts[i + 1] - listPathLeftPts[i]).y) <= 0) {
				    insideLeft = true;
				}
			}
		}
		
		if(!insideLeft) {
			// A point outside the left bank returns here, keeping the left bank's distance and
			// coastVector.
			return false;
		}
		
		coastVector = Vector3.zero;
		//check if inside right
		closestIndex = GetClosestIndexPointOnPath(listPathRightPts, pt);
		i1 = Mathf.Clamp(closestIndex - 1, 0, listPathRightPts.Count - 1);
		i2 = Mathf.Clamp(closestIndex + 1, 0, listPathRightPts.Count - 1);
		distance = (listPathRightPts[closestIndex] - pt).magnitude;
		var insideRight = false;
		if(i1 == i2) insideRight = true;
		else {
			
			coastVector = -(listPathRightPts[i2] - listPathRightPts[i1]);
			
			for(i=i1;i<i2;i++) {
				if(Mathf.Sign(Vector3.Cross(pt - listPathRightPts[i], listPathRightPts[i + 1] - listPathRightPts[i]).y) >= 0) {
				    insideRight = true;
				}
			}
		}
		
		return insideRight;
	}
	
	private void Update() {
	}
	
	/// <summary>
	/// Each physics step pushes every active buoy that has drifted more than 1 unit from refPos
	/// back toward it with a force of magnitude 2. A buoy the canoe is colliding with is left
	/// alone.
	/// </summary>
	private void FixedUpdate() {
		foreach(Buoy buoy in listBuoys) {
			if(buoy.buoyGO.active && canoe.collidingObject != buoy.buoyGO) {
				var dist =  (buoy.buoyGO.transform.position - buoy.refPos).magnitude;
				
				if(dist > 1) {
					//buoy should be pulled back to refPos
					buoy.buoyGO.rigidbody.AddForce((buoy.refPos - buoy.buoyGO.transform.position).normalized * 2);
				}
			}
		}
	}
}
