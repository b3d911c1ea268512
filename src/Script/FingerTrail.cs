/*
 * Draws a trail behind the first touch, either as a ribbon mesh or as a series of pooled dot
 * objects. While AthleticEvent allows it, Update projects the touch through the ground plane into
 * the GUI camera's space and passes the point to AddPoint. AddPoint smooths the last three finger
 * points into a spline, samples it, and appends samples spaced more than minDistBetween2Points
 * apart to the trail. Once three trail points exist, it also computes a left and right edge point
 * for the point two back. In continuous mode Update trims the edge lists and CreateFingerTrail
 * rebuilds the mesh from them every frame; in dots mode each accepted point spawns a dot.
 */
using UnityEngine;
using System.Collections.Generic;

public class FingerTrail : MonoBehaviour
{
	public enum TYPE { continuous, dots };
	
	public string dotsPrefabName;
	public float dotsDuration;
	public float dotsSize;
	
	public TYPE type = TYPE.dots;
	public static FingerTrail manager;
	
	public Camera cameraGUI;
	
	/// <summary>
	/// Every Nth frame one more pair of edge points is dropped from the old end, so the trail
	/// shrinks while the finger is still; a value of 1 drops one pair per frame.
	/// </summary>
	public int shortenTrailEveryN = 1;
	
	/// <summary>
	/// Normal of the plane through the origin that touch rays are cast against.
	/// </summary>
	public Vector3 normalVector = -Vector3.forward;
	
	/// points
	private Vector3[] planeRefPts = new Vector3[3];
	private List<Vector3> listPosFinger = new List<Vector3>();
	/// <summary>
	/// Accepted trail points; the left and right lists hold edge points for all but the two newest,
	/// and they grow and shrink together.
	/// </summary>
	private List<Vector3> listPosOnTrail = new List<Vector3>();
	private List<Vector3> listPosOnTrailLeft = new List<Vector3>();
	private List<Vector3> listPosOnTrailRight = new List<Vector3>();

	public float minDistBetween2Points;
	/// <summary>
	/// These counts must match the lengths of threeLastPts and ptsOnSpline below.
	/// </summary>
	private int nLastFingerPos = 3;
	private int nPtsOnSpline = 20;
	
	private Vector3[] threeLastPts = new Vector3[3];
	private Vector3[] ptsOnSpline = new Vector3[20];
	
	//-------------
	
	public int nSegments;
	public float startWidth;

	public MeshFilter filter;
	
	
	private Vector3[] meshVertices;
	private Vector3[] meshNormals;
	private int[] meshTriangles;
	private Vector2[] meshUVs;
	

	public Material lowMaterial;
	public Color lowColor;
	
	public Material highMaterial;
	public Color highColor;

	void Awake()
	{
		if (!manager)
		manager = this;
	}
	
	private float coefLerpMaterialFingerTrail
	{
		// Clamped to 0..1 and used to blend between the low and high colour and material.
		get {return Mathf.Clamp01(AthleticEvent.manager.coefLerpMaterialFingerTrail);}
	}
	
	// Use this for initialization
	void Start () {
		cameraGUI = GameObject.Find("CameraGUI").camera;
		if (filter == null)
			filter = GetComponent<MeshFilter>();
		// Hidden until CreateFingerTrail has at least two edge pairs to build from.
		renderer.enabled = false;
	}
	
	public void AddPoint(Vector3 pt, Vector3 normal)
	{
		listPosFinger.Add(pt);
		
		if (listPosFinger.Count < nLastFingerPos)
			return;
		
		for (int i = 0; i < nLastFingerPos; i++) {
			threeLastPts[i] = listPosFinger[listPosFinger.Count - nLastFingerPos + i];
		}

		for (int i = 0; i < nPtsOnSpline; i++) {
			// t runs from 0 to 1 in 19 equal steps, so the samples cover the whole path through
			// the three points.
			ptsOnSpline[i] = iTween.PointOnPath(threeLastPts, (float)i / (nPtsOnSpline-1));
		}
		
		Vector3 firstPtOnSpline = ptsOnSpline[0];
		
		// Successive splines share two of their three points, so sampling resumes from the sample
		// nearest the last accepted point rather than redrawing the overlap.
		if (listPosOnTrail.Count > 0) {
			firstPtOnSpline = listPosOnTrail[listPosOnTrail.Count - 1];
		}

		float bestDist = float.PositiveInfinity;
		int indexLastPtInSpline = -1;
		for (int i = 0; i < ptsOnSpline.Length; i++) {
			Vector3 currDist = ptsOnSpline[i] - firstPtOnSpline;
			if (currDist.magnitude < bestDist) {
				indexLastPtInSpline = i;
				bestDist = currDist.magnitude;
			}
		}
		
		// On the first call the anchor is sample 0 itself, at distance 0, which seeds the trail.
		if (listPosOnTrail.Count == 0)
			listPosOnTrail.Add(ptsOnSpline[indexLastPtInSpline]);
		
		// The loop stops before the last sample, so that sample is never appended here; if the
		// nearest sample is one of the last two, nothing is added.
		int firstPtIn = Mathf.Min(indexLastPtInSpline + 1,
			ptsOnSpline.Length - 1);
		
		for (int i = firstPtIn; i < ptsOnSpline.Length - 1; i++) {
			Vector3 curDist = ptsOnSpline[i] - listPosOnTrail[listPosOnTrail.Count - 1];
			// Distance is measured to the latest accepted point, so with minDistBetween2Points 0.1
			// each new point lies more than 0.1 from the previous one.
			if (curDist.magnitude > minDistBetween2Points) {
				
				listPosOnTrail.Add(ptsOnSpline[i]);
				if (listPosOnTrail.Count >= 3) {
					
					Vector3 p0 = listPosOnTrail[listPosOnTrail.Count - 3];
					Vector3 p1 = listPosOnTrail[listPosOnTrail.Count - 2];
					Vector3 p2 = listPosOnTrail[listPosOnTrail.Count - 1];
					
					
					// This is perpendicular to p0→p1 in the XY plane: for p1−p0 = (1,0,0) it is
					// (0,−1,0), so the left edge lands above a rightward stroke.
					Vector3 p0p1Normal = Vector3.Cross(-Vector3.forward,p1-p0).normalized;
					
					//if points aren't aligned
					if (!Mathf.Approximately(Vector3.Cross(p1-p0,p2-p1).magnitude,0))
						{	
							//z coordinate doesn't matter since we'll calculate scalar product in plane dunction
							Vector3 p0CircleCenter = GetCircleCenter(p0, p1, p2);
							// set same z for circle center and first point
							p0CircleCenter.z = p0.z;
							// compute vector from point 0 to circle center
							Vector3 p0CircleCenterNormal = (p0CircleCenter-p0).normalized;
							//computes scalar product between direction to circle center and direction of throw
							float scalarProduct = Vector3.Cross(p1-p0,p0CircleCenterNormal).z;
							//determines thickness direction
							float direction = -Mathf.Sign(scalarProduct);
							listPosOnTrailLeft.Add(p0 - direction * p0CircleCenterNormal*startWidth);
							listPosOnTrailRight.Add(p0  + direction * p0CircleCenterNormal*startWidth);
						}
					else
						{	//if points are aligned, use p0p1Normal computed before
							listPosOnTrailLeft.Add(p0 - p0p1Normal*startWidth);
							listPosOnTrailRight.Add(p0  + p0p1Normal*startWidth);
						}
				}
				if (type == TYPE.dots) {
					// Each dot is taken from the pool and placed at the newest accepted point with
					// this trail's duration, size and blended colour.
					GameObject newDot = ObjectRecyclerManagement.manager.NextFree(dotsPrefabName);
					newDot.transform.position = listPosOnTrail[listPosOnTrail.Count - 1];
					FingerTrailDot newDotScript = newDot.GetComponent<FingerTrailDot>();
					newDotScript.duration = dotsDuration;
					newDotScript.color = Color.Lerp(lowColor, highColor, coefLerpMaterialFingerTrail);
					newDotScript.transform.localScale = Vector3.one * dotsSize;
				}
			}
		}
		
	}
	
	
	private void CreateFingerTrail(Vector3 normal)
	{
		int nPoints = listPosOnTrailLeft.Count;
		if (nPoints < 2) {
			renderer.enabled = false;
			return;
		}
		// Vertices 0..n−1 form the left edge and n..2n−1 the right; u is 0 on the left and 1 on
		// the right, and v runs from 0 at the oldest point to 1 at the newest.
		meshVertices = new Vector3[nPoints * 2];
		meshNormals = new Vector3[nPoints * 2];
		meshUVs = new Vector2[nPoints * 2];
		meshTriangles = new int[(nPoints - 1) * 2 * 3];
		
		for (int i = 0; i < nPoints; i++) {
			meshVertices[i] = listPosOnTrailLeft[i];
			meshVertices[i+nPoints] = listPosOnTrailRight[i];
			
			meshNormals[i] = normal;
			meshNormals[i+nPoints] = normal;
			
			meshUVs[i] = new Vector2(0, (float)i / (nPoints-1));
			meshUVs[nPoints+i] = new Vector2(1, (float)i / (nPoints-1));
		}
		
		for (int i = 0; i < nPoints-1; i++) {
			// There are two triangles per segment: with nPoints 3, segment 0 uses (0,1,4) and
			// (0,4,3).
			int j = i * 6;
			meshTriangles[j + 0] = 0 + i ;
			meshTriangles[j + 1] = 1 + i;
			meshTriangles[j + 2] = 1 + i + nPoints;
			
			meshTriangles[j + 3] = 0 + i;
			meshTriangles[j + 4] = 1 + i + nPoints;
			meshTriangles[j + 5] = 0 + i + nPoints;

		}
		
		Mesh mesh = filter.mesh;
		mesh.name = gameObject.name;
		mesh.Clear();
		mesh.vertices = meshVertices;
		mesh.normals = meshNormals;
		mesh.uv = meshUVs;
		mesh.triangles = meshTriangles;
		
		filter.mesh = mesh;
		renderer.enabled = true;
		renderer.material.Lerp(lowMaterial, highMaterial, coefLerpMaterialFingerTrail);
	}

	// Update is called once per frame
	void Update () {
		if (AthleticEvent.manager.canDisplayFingerTrail) {
			Vector3 mousePos;
			Ray ray;

			Plane groundPlane = new Plane(normalVector, Vector3.zero);
			
			if (Input.touchCount > 0) {
				ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
				
				float dist;
				groundPlane.Raycast(ray, out dist);
				// Scaling the hit distance by 0.75 takes a point three quarters of the way from
				// the camera to the plane; it is then mapped to screen space and back out through
				// the GUI camera at that same depth.
				dist*=0.75f;
				mousePos = ray.GetPoint(dist);
				
				mousePos = Camera.main.WorldToScreenPoint(mousePos);
				mousePos = cameraGUI.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, dist));
				
				AddPoint(mousePos, normalVector);
			}
		}
			
		switch (type) {
		case (TYPE.continuous) :
			// The oldest edge pairs are dropped first, capping the ribbon at nSegments pairs.
			while (listPosOnTrailLeft.Count > nSegments) {
				listPosOnTrailLeft.RemoveAt(0);
				listPosOnTrailRight.RemoveAt(0);
			}
			
			if (Time.frameCount % shortenTrailEveryN == 0 && listPosOnTrailLeft.Count > 0) {
				listPosOnTrailLeft.RemoveAt(0);
				listPosOnTrailRight.RemoveAt(0);
			}
			CreateFingerTrail(-Vector3.forward);
			break;
		case (TYPE.dots) :
			break;
		}
	}
	
	// http://mathforum.org/library/drmath/view/55239.html
	private Vector3 GetCircleCenter(Vector3 pt1, Vector3 pt2, Vector3 pt3)
	{
		// Solves three linear equations for the centre c: equal distance from pt1 and pt2, equal
		// distance from pt2 and pt3, and lying in the plane of the points. For example, (0,0,0),
		// (1,1,0) and (2,0,0) give (1,0,0). Collinear points return Vector3.zero.
		Vector3 normal = Vector3.Cross(pt2 - pt1, pt3 - pt1);
    if (normal.magnitude == 0)
      return Vector3.zero;
    Vector3 m1 = (pt1 + pt2) / 2;
		Vector3 m2 = (pt2 + pt3) / 2;
		
		DotNetMatrix.GeneralMatrix mat = new DotNetMatrix.GeneralMatrix(3, 3);

	  mat.SetElement(0, 0, pt2.x - pt1.x);
		mat.SetElement(1, 0, pt3.x - pt2.x);
		mat.SetElement(2, 0, normal.x);
		
		mat.SetElement(0, 1, pt2.y - pt1.y);
		mat.SetElement(1, 1, pt3.y - pt2.y);
		mat.SetElement(2, 1, normal.y);
		
		mat.SetElement(0, 2, pt2.z - pt1.z);
		mat.SetElement(1, 2, pt3.z - pt2.z);
		mat.SetElement(2, 2, normal.z);

		DotNetMatrix.GeneralMatrix towb = new DotNetMatrix.GeneralMatrix(3, 1);
		
		towb.SetElement(0, 0, Vector3.Dot(m1, pt2 - pt1));
		towb.SetElement(1, 0, Vector3.Dot(m2, pt3 - pt2));
		towb.SetElement(2, 0, Vector3.Dot(m1, normal));
		
		DotNetMatrix.GeneralMatrix solved = mat.Solve(towb);
		
		return new Vector3((float) solved.GetElement(0, 0), (float) solved.GetElement(1, 0), (float) solved.GetElement(2, 0));
	}
}
