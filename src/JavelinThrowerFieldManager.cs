/*
 * Builds the sector markings of the throwing field from generated meshes. These are concentric
 * dashed arcs every deltaRadius from startRadius, each labelled with its distance, plus two dashed
 * border lines at ±fieldAngle/2 around local +z and an optional record arc. Each circle's base arc
 * and the border quad are built once as templates, cloned into dashes, then deactivated. Init then
 * rotates the field around Y and shifts it by offsetGlobalPos along −x, and refPosition adds that
 * offset back to give the foul-line position JavelinThrower tests against.
 */
using UnityEngine;
using System.Collections.Generic;

public class JavelinThrowerFieldManager : MonoBehaviour{
	
	public static JavelinThrowerFieldManager manager;
	/// <summary>
	/// The first instance to wake becomes the shared manager.
	/// </summary>
	void Awake()
	{
		if(!manager) manager = this;
	}
	
	public int nQuadsPerSegment;
	public int minNSegments;
	public int maxNSegments;
	public float startRadius;
	public float deltaRadius;
	public float nCircles;
	public float offsetGlobalPos;
	
	public float lineThickness;
	
	public float borderLineElmtLength;
	public Material lineMaterial;
	public Material lineMaterialRecord;
	private GameObject borderLineGO;
	
	public float finalRotationAroundY;
	
	public GameObject fieldNumberPrefab;
	
	List<GameObject> listBaseElements = new List<GameObject>();
	List<GameObject> listElements = new List<GameObject>();
	List<GameObject> listBorderLines = new List<GameObject>();
	
	public Vector3 refPosition
	{
		get
		{
			return transform.position + offsetGlobalPos * Vector3.right;
		}
	}
	
	/// <summary>
	/// Sector width in degrees, split evenly on each side of local +z.
	/// </summary>
	float fieldAngle {
		get {
			return 6;
		}
	}
	
	/// <summary>
	/// Normalises the point relative to the world origin. It accepts points ahead on +x within ±3°
	/// sideways: (100,0,5) gives asin(≈0.05) ≈ 2.86°, which is inside.
	/// </summary>
	public bool ContainsPoint(Vector3 point)
	{
		point.Normalize();
		return  point.x >0 && Mathf.Abs(Mathf.Asin(point.z)) < fieldAngle/2 / 180 * Mathf.PI;
	}
	
	/// <summary>
	/// Builds a unit quad lying in the x-z plane, 1 wide in x and running from z 0 to 1, so that
	/// scaling sets the line thickness and dash length. The collider and default mesh are removed
	/// immediately so the new MeshFilter can be added at once.
	/// </summary>
	void BuildBorderElement()
	{
		if(borderLineGO) Destroy(borderLineGO);
	
		borderLineGO = GameObject.CreatePrimitive(PrimitiveType.Quad);
		borderLineGO.name = "BorderLine";
		DestroyImmediate(borderLineGO.collider);
		DestroyImmediate(borderLineGO.GetComponent<MeshFilter>());
		MeshFilter meshFilter = borderLineGO.AddComponent<MeshFilter>();
		
		borderLineGO.isStatic = true;
		borderLineGO.name = "BORDERLINE_ELMT";
		
		
		Vector3[] vertexArray = new Vector3[4];
		Vector3[] normalArray = new Vector3[4];
		int[] trianglesArray = new int[6];
		Vector2[] uvArray = new Vector2[4];
		
		vertexArray[0] = new Vector3(-0.5f,0,0);
		vertexArray[1] = new Vector3(-0.5f,0,1);
		vertexArray[2] = new Vector3(0.5f,0,1);
		vertexArray[3] = new Vector3(0.5f,0,0);
		
		uvArray[0] = new Vector3(0,0);
		uvArray[1] = new Vector3(0,1);
		uvArray[2] = new Vector3(1,1);
		uvArray[3] = new Vector3(1,0);
		
		for(int i = 0; i < 4; i++) normalArray[i] = Vector3.up;
		
		trianglesArray[0] = 0;
		trianglesArray[1] = 1;
		trianglesArray[2] = 2;
		
		trianglesArray[3] = 0;
		trianglesArray[4] = 2;
		trianglesArray[5] = 3;
		
		Mesh arcMesh = new Mesh();
		arcMesh.name = meshFilter.name;
		
		arcMesh.vertices = vertexArray;
		arcMesh.normals = normalArray;
		arcMesh.uv = uvArray;
		arcMesh.triangles = trianglesArray;
		meshFilter.sharedMesh = arcMesh;
		meshFilter.sharedMesh.RecalculateBounds();
	}
	void BuildBorderLines()
	{
		foreach(GameObject go in listBorderLines)
		{
			Destroy(go);
		}
		listBorderLines.Clear();
		float arcAngle = fieldAngle  * Mathf.PI / 180;
		
		// Counts dash slots out to the outermost circle. For example, maxDist 100 with elements of
		// length 2 gives n = 52.
		float maxDist = startRadius + deltaRadius * nCircles;
		int n = (int)(maxDist / borderLineElmtLength) + 2;
		
		for(int j = 0; j < 2; j++)
		{
			// j = 0 gives the left edge at π/2 + arc/2, and j = 1 gives the right edge at π/2 −
			// arc/2.
			float angle = Mathf.PI/2 + arcAngle * (0.5f - j /1f);
			// Odd multiples only, so dashes alternate with equal gaps.
			for(int i = 1 ; i < n ; i+=2)
			{
				// Dashes no farther than offsetGlobalPos from the centre are skipped, so the
				// border starts at the foul line.
				if(i * borderLineElmtLength > offsetGlobalPos)
				{
					GameObject go = Instantiate(borderLineGO) as GameObject;
					go.transform.parent = transform;
					go.transform.localScale = new Vector3(lineThickness,1, borderLineElmtLength);
					go.transform.localPosition = new Vector3( Mathf.Cos(angle), 0 , Mathf.Sin(angle)) * (float)i * borderLineElmtLength ;
					// Turning toward a point farther out lines the quad's local +z, its length,
					// along the radius.
					go.transform.LookAt(transform.TransformPoint(go.transform.localPosition + go.transform.localPosition.normalized));
					
					go.renderer.material = lineMaterial;
					listBorderLines.Add(go);
				}
			}
		}
		
		borderLineGO.active = false;
	}
	
	/// <summary>
	/// Builds a flat strip of nSegments quads along an arc of the given radius and width, centred
	/// on +z. Vertices 0..n form the inner edge and n+1..2n+1 the outer edge. Subtracting radius
	/// from z puts the arc's apex at the local origin. With nSegments 4 there are 10 vertices and
	/// 24 indices.
	/// </summary>
	void BuildBaseElement ( MeshFilter meshFilter, float radius, int nSegments, float arcAngle, float thickness)
	{
		arcAngle = arcAngle  * Mathf.PI / 180;
		Vector3[] vertexArray = new Vector3[(nSegments+1)*2];
		Vector3[] normalArray = new Vector3[(nSegments+1)*2];
		int[] trianglesArray = new int[6*nSegments];
		Vector2[] uvArray = new Vector2[(nSegments+1)*2];
		for(int i = 0; i <= nSegments;i ++)
		{
			float angleStart = Mathf.PI/2 + arcAngle/2 - i * arcAngle / nSegments;
			Vector3 P = radius * new Vector3( Mathf.Cos(angleStart), 0 , Mathf.Sin(angleStart));
			Vector3 P1 = P + P.normalized * thickness/2;
			Vector3 P2 = P - P.normalized * thickness/2;
			vertexArray[i] = new Vector3(P2.x , 0, P2.z -radius);
			normalArray[i] = Vector3.up;
			vertexArray[i + nSegments + 1] = new Vector3(P1.x , 0, P1.z -radius);
			normalArray[i + nSegments + 1] = Vector3.up;
			uvArray[i] = new Vector2((float)i / (float)nSegments, 0);
			uvArray[i + nSegments+1] = new Vector2((float)i / (float)nSegments, 1);
		}
		
		for(int j = 0; j < nSegments; j++)
		{
		
			trianglesArray[6*j+0] = j;
			trianglesArray[6*j+1] = j + nSegments + 1;
			trianglesArray[6*j+2] = j + nSegments + 2;
			trianglesArray[6*j+3] = j;
			trianglesArray[6*j+4] = j + nSegments + 2;
			trianglesArray[6*j+5] = j + 1 ;
		}
		
		Mesh arcMesh = new Mesh();
		arcMesh.name = meshFilter.name;
		
		arcMesh.vertices = vertexArray;
		arcMesh.normals = normalArray;
		arcMesh.uv = uvArray;
		arcMesh.triangles = trianglesArray;
		meshFilter.sharedMesh = arcMesh;
		meshFilter.sharedMesh.RecalculateBounds();
	}
	
	void BuildBaseElements()
	{
		foreach(GameObject go in listBaseElements)
		{
			Destroy(go);
		}
		listBaseElements.Clear();
		
		for(int i = 0; i < nCircles; i++)
		{
			float radius= startRadius + deltaRadius * i;
			
			GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad);
			DestroyImmediate(go.collider);
			DestroyImmediate(go.GetComponent<MeshFilter>());
			MeshFilter meshFilter = go.AddComponent<MeshFilter>();
			
			go.isStatic = true;
			go.name = "ARC_"+i;
			
			// Segment count grows linearly across circles; nCircles is a float, so the division is
			// fractional. For example, min 10, max 30 and 5 circles give 20 at i = 2.
			int nSegments = (int) Mathf.Lerp(minNSegments,maxNSegments,i/(nCircles-1));
			
			// Each base element is one dash spanning fieldAngle/nSegments, smoothed into
			// nQuadsPerSegment quads.
			BuildBaseElement ( meshFilter, radius, nQuadsPerSegment, fieldAngle / nSegments, lineThickness);
			listBaseElements.Add(go);
		}
	}
	
	void BuildLines()
	{
		foreach(GameObject go in listElements)
		{
			Destroy(go);
		}
		listElements.Clear();
		float arcAngle = fieldAngle  * Mathf.PI / 180;
		
		for(int i = 0; i < nCircles; i++)
		{
			float radius = startRadius + deltaRadius * i;
			
			int nSegments = (int) Mathf.Lerp(minNSegments,maxNSegments,i/(nCircles-1));
			float arcSegmentAngle = arcAngle / nSegments;
			// Every other segment gets a dash. Each dash is centred in its segment and turned so
			// the base mesh's apex faces outward along the radius.
			for(int j = 0 ; j < nSegments ; j+=2)
			{
				float angle = Mathf.PI/2 + arcAngle/2 - (j + 0.5f) * arcSegmentAngle;
				GameObject go = Instantiate(listBaseElements[i]) as GameObject;
				go.transform.parent = transform;
				go.transform.localPosition = new Vector3( Mathf.Cos(angle), 0 , Mathf.Sin(angle)) * radius;
				go.transform.LookAt(transform.TransformPoint(go.transform.localPosition + go.transform.localPosition.normalized));
				
				go.renderer.material = lineMaterial;
				listElements.Add(go);
			}
			
			GameObject fieldNumberGO = Instantiate(fieldNumberPrefab) as GameObject;
			
			// The label is set as a world position straight ahead at radius + 0.6, and parenting
			// keeps that position. The text subtracts offsetGlobalPos so distances count from the
			// foul line.
			fieldNumberGO.transform.position = new Vector3( Mathf.Cos(Mathf.PI/2), 0 , Mathf.Sin(Mathf.PI/2)) * (radius+0.6f) ;
			fieldNumberGO.GetComponentInChildren<SpriteText>().Text = ((int)radius - offsetGlobalPos).ToString();
			fieldNumberGO.transform.parent = transform;
			fieldNumberGO.transform.LookAt(transform.TransformPoint(fieldNumberGO.transform.localPosition + fieldNumberGO.transform.localPosition.normalized));
		}
	}
	
	public void BuildRecordLine(float radius)
	{
		float arcAngle = fieldAngle * Mathf.PI / 180;
				
		// The radius must fall on a built circle; otherwise the index is outside listBaseElements.
		int i = (int)((radius -startRadius) / deltaRadius); //index of radius
				
		int nSegments = (int) Mathf.Lerp(minNSegments,maxNSegments,i/(nCircles-1));
		float arcSegmentAngle = arcAngle / nSegments;
				
		for(int j = 0 ; j < nSegments ; j+=2)
		{
			float angle = Mathf.PI/2 + arcAngle/2 - (j + 0.5f) * arcSegmentAngle;
			GameObject go = Instantiate(listBaseElements[i]) as GameObject;
			go.active = true; // the base elements are inactive by now (Init)
			go.transform.parent = transform;
			// Raised 0.01 so the record arc draws over a regular arc at the same radius.
			go.transform.localPosition = new Vector3( Mathf.Cos(angle), 0 , Mathf.Sin(angle)) * radius + Vector3.up * 0.01f;
			go.transform.LookAt(transform.TransformPoint(go.transform.localPosition + go.transform.localPosition.normalized));
					
			go.renderer.material = lineMaterialRecord;
			listElements.Add(go);
		}			
	}
	
	/// <summary>
	/// BuildLines clones listBaseElements, so the base elements must exist before it runs and are
	/// hidden only afterwards. A recordRadius of −1 means no record line; any other value is
	/// measured from the foul line, so the offset is added back.
	/// </summary>
	public void Init(float recordRadius = -1)
	{
		BuildBaseElements();
		BuildLines();
		foreach(GameObject go in listBaseElements)
		{
			go.active = false;
		}
		
		BuildBorderElement();
		BuildBorderLines();
		
		if(recordRadius != -1) BuildRecordLine(recordRadius + offsetGlobalPos);
		
		// This call takes radians, hence the conversion from degrees.
		transform.RotateAroundLocal(Vector3.up, finalRotationAroundY * Mathf.PI / 180);
		
		transform.position -= Vector3.right * offsetGlobalPos;
	}
}
