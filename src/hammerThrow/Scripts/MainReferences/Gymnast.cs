/*
 * Draws a ribbon that trails a dragged finger. Start lays out an initial hanging spiral of link
 * points. Each frame, Update pushes a new head point whenever the touch has moved more than one
 * link length, and lets every link sag toward y = 0. It then rebuilds the drawn line from a spline
 * through the links.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gymnast : MonoBehaviour {

	
	public GameObject ribbon;
	public Material ribbonMaterial;
	public Vector3 ribbonStartPos;
	private Vector3 ribbonPreviousPos;
	private Vector3 ribbonTargetPos;
	private VectorLine line;
	public float lengthRibbonLink;
	
	public int maxRibbonLinks;
	
	public int nSegmentsDisplayRibbon;
	
	private List<Vector3> listRibbonLinksPos = new List<Vector3>();
	
	// Use this for initialization
	void Start () {
		
		// The previous and target positions start at the anchor, so the first touch only adds a
		// link once it is more than lengthRibbonLink from the start position.
		ribbonPreviousPos = ribbonStartPos;
		ribbonTargetPos = ribbonStartPos;
		
		listRibbonLinksPos.Add(ribbonStartPos);
		
		Vector3 lastPos = ribbonStartPos;
		
		float maxHeight = 1f;
		
		float maxSpiralRadius = 1;
		
		int nTurns = 2;
		for(int i =0; i < maxRibbonLinks; i ++)
		{
			// coefI runs from 0 to 1 over the links. Each point drops by up to maxHeight and
			// swings sideways by sin(2π·nTurns·coefI). The sin(π·coefI) factor makes the swing
			// zero at both ends. For example, at coefI = 0.5 the point is 0.5 below the start with
			// no sideways offset.
			float coefI = (float)i / (float)(maxRibbonLinks - 1);
			lastPos = ribbonStartPos - (Vector3.up * maxHeight * coefI) + 
				(Vector3.right * Mathf.Sin(coefI * Mathf.PI * 2 * nTurns) * (maxSpiralRadius) * Mathf.Sin(Mathf.PI * coefI));
			
			listRibbonLinksPos.Add(lastPos);
			
		}
		
		
	}
	
	
	/// <summary>
	/// Returns point pairs for nSegmentsDisplayRibbon separate segments along the iTween spline
	/// through transfPath. Each segment is padded by offset/n on both sides, clamped to [0,1], so
	/// neighbours overlap. With n = 10, segment 0 spans t = 0 to 0.11 and segment 1 spans 0.09 to
	/// 0.21.
	/// </summary>
	private Vector3[] BuildSplinePath(Vector3[] transfPath)
	{
		float offset = 0.1f;
		
		Vector3[] newPath = new Vector3[nSegmentsDisplayRibbon * 2];
		
		for(int i =0; i < nSegmentsDisplayRibbon; i++)
		{	
	        newPath[2*i] = iTween.PointOnPath(transfPath, Mathf.Clamp01((i - offset)/nSegmentsDisplayRibbon));
			newPath[2*i + 1] = iTween.PointOnPath(transfPath, Mathf.Clamp01((i + 1 + offset)/nSegmentsDisplayRibbon));
		}
		
		return newPath;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.touchCount == 1)
		{
			if(Input.touches[0].phase == TouchPhase.Moved)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
				
				Plane planeGUI = new Plane(Vector3.forward, Vector3.zero);
				
				float raycastDist = 0;
				
				// Projects the touch onto the z = 0 plane. Halving y flattens vertical finger
				// motion.
				planeGUI.Raycast(ray, out raycastDist);
				
				Vector3 touchPos = ray.GetPoint(raycastDist);
				
				touchPos.y *= 0.5f;
				
				if((touchPos - ribbonPreviousPos).magnitude > lengthRibbonLink)
				{	
					ribbonPreviousPos = touchPos;
					
					// New links go at index 0, so the head follows the finger and the oldest link
					// is dropped from the tail.
					listRibbonLinksPos.Insert(0, touchPos);
					
					if(listRibbonLinksPos.Count > maxRibbonLinks)
					{
						listRibbonLinksPos.RemoveAt(listRibbonLinksPos.Count - 1);
					}
					
						
				}

			}
		}
		
		// Move ribbon
		for(int i = 0 ; i < listRibbonLinksPos.Count; i++)
		{
			Vector3 p = listRibbonLinksPos[i];
			// The lerp factor grows with the link index and is capped at 0.1, so links farther
			// down the ribbon fall toward y = 0 faster. At index 40 with deltaTime 0.02 the factor
			// is 0.01.
			p.y = Mathf.Lerp(p.y, 0, Mathf.Clamp(Time.deltaTime * (float)i / 80f, 0, 0.1f));
			listRibbonLinksPos[i] = p;
		}

		
		// Draw glittery ribbon
		if(line != null)
		{	
			// The line is destroyed and rebuilt every frame from the current link positions.
			Vector.DestroyLine(ref line);
		}
		
		line = new VectorLine("rope", BuildSplinePath(listRibbonLinksPos.ToArray()), ribbonMaterial, 10.0f);
		
		Vector.DrawLine3D(line);
	}
	
	void FixedUpdate()
	{
	}
}
