/*
 * Builds the hammer-throw field markings from custom quad meshes parented to this object:
 * concentric dashed arcs spanning fieldAngle, and two dashed border lines along the sector edges.
 * Init first builds one template arc per circle, clones it into alternating slots around that
 * circle and hides the templates. It then builds one border quad template and lays dash copies
 * along both edges. ContainsPoint tests whether a point falls inside the sector, and each rebuild
 * destroys the earlier clones held in the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class HammerThrowerFieldManager : MonoBehaviour {
	
	// STATIC
		static public HammerThrowerFieldManager manager;
		
	// PUBLIC
		public int nQuadsPerSegment;
		/// <summary>
		/// A circle's segment count is interpolated from minNSegments on the first circle to
		/// maxNSegments on the last.
		/// </summary>
		public int minNSegments;
		public int maxNSegments;
		/// <summary>
		/// Circle i has radius startRadius + deltaRadius*i.
		/// </summary>
		public float startRadius, deltaRadius;
		/// <summary>
		/// Used both as the loop count of circles and, through nCircles-1, as the interpolation
		/// denominator.
		/// </summary>
		public float nCircles;
		public float lineThickness;
	
		/// <summary>
		/// Length of each border dash; dashes and gaps of this length alternate along each edge.
		/// </summary>
		public float borderLineElmtLength;
	
		public Material lineMaterial;
	
	// PRIVATE		
		List<GameObject> listBaseElements = new List<GameObject>();
		List<GameObject> listElements = new List<GameObject>();
		GameObject borderLineGO;
		List<GameObject> listBorderLines = new List<GameObject>();
	
	// METHODES
	
		void Awake(){
			if(!manager){
				manager = this;
			}
		}
	
		float fieldAngle{
			get{return HammerThrowVariables.manager.fieldAngle;}
		}
	
		public bool ContainsPoint(Vector3 point){
			point.Normalize();
			// After normalizing, only direction matters: the point must lie ahead in +x, and asin
			// of z must be within half of fieldAngle. A fieldAngle of 40 accepts up to 20 degrees
			// on either side.
			return point.x > 0 && Mathf.Abs(Mathf.Asin(point.z)) < fieldAngle/2.0f/180.0f*Mathf.PI;
		}
	
		void BuildBorderElement(){
			
			// Any previous template is destroyed before a new one is built.
			if(borderLineGO){
				Destroy(borderLineGO);
			}
			
			borderLineGO = GameObject.CreatePrimitive(PrimitiveType.Quad);
			borderLineGO.name = "BorderLine";
		
			// DestroyImmediate removes the built-in mesh filter at once, so a fresh MeshFilter can
			// be added in the same frame.
			DestroyImmediate(borderLineGO.collider);
			DestroyImmediate(borderLineGO.GetComponent<MeshFilter>());
		
			MeshFilter meshFilter = borderLineGO.AddComponent<MeshFilter>();
		
			borderLineGO.isStatic = true;
			borderLineGO.name = "BORDERLINE_ELMT";
		
			Vector3[] vertices = new Vector3[4];
		    Vector3[] normals = new Vector3[4];
		    int[] triangles = new int[3 * 2];
			Vector2[] uvs = new Vector2[4];
		
			// A unit quad in the XZ plane spanning x -0.5..0.5 and z 0..1, so scaling z by
			// borderLineElmtLength stretches it forward from its pivot.
			vertices[0] = new Vector3(-0.5f, 0.0f, 0);
			vertices[1] = new Vector3(-0.5f, 0.0f, 1);
			vertices[2] = new Vector3(0.5f, 0.0f, 1);
			vertices[3] = new Vector3(0.5f, 0.0f, 0);
		
			uvs[0] = new Vector3(0, 0);
			uvs[1] = new Vector3(0, 1);
			uvs[2] = new Vector3(1, 1);
			uvs[3] = new Vector3(1, 0);
		
			for(int i = 0; i<4; ++i){
				normals[i] = Vector3.up;
			}
		
		    // Two triangles, 0-1-2 and 0-2-3, cover the quad.
		    triangles[0] = 0;
		    triangles[1] = 1;
		    triangles[2] = 2;
		    triangles[3] = 0;
		    triangles[4] = 2;
		    triangles[5] = 3;
		
			Mesh mesh = new Mesh();
			mesh.name = meshFilter.name;
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.uv = uvs;
			mesh.triangles = triangles;
		
		    meshFilter.sharedMesh = mesh;
		    meshFilter.sharedMesh.RecalculateBounds();
		}
	
	//--------------------------------------------------
	
		void BuildBorderLines(){
			for(int i = 0; i<this.listBorderLines.Count; ++i){
				GameObject.Destroy(this.listBorderLines[i]);
			}
			this.listBorderLines.Clear();
		
			float arcAngle = fieldAngle * Mathf.PI/180;
			float lastRadius = startRadius + deltaRadius * nCircles;
			// Dashes sit at odd multiples of the dash length, and the +2 carries them past the
			// last circle. With lastRadius 50 and length 4, nSegments is 14 and dashes fall at j =
			// 1, 3, ... 13.
			int nSegments = (int)(lastRadius / borderLineElmtLength) + 2;
		
			for(int i = 0; i<2; ++i){
				// i = 0 gives pi/2 + arcAngle/2 and i = 1 gives pi/2 - arcAngle/2: the two sector
				// edges.
				float angle = Mathf.PI/2 + arcAngle * (0.5f - i / 1.0f);
				for(int j = 1; j<nSegments; j += 2){
					GameObject borderLineElmtGO = Instantiate(this.borderLineGO) as GameObject;
					borderLineElmtGO.transform.parent = this.transform;
					borderLineElmtGO.transform.localScale = new Vector3(lineThickness, 1, borderLineElmtLength);
					borderLineElmtGO.transform.localPosition = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * j * borderLineElmtLength;
					// The dash is aimed outward along its radius, then sunk 0.1 and pulled 1.7
					// back toward the centre along its forward axis.
					borderLineElmtGO.transform.LookAt(this.transform.TransformPoint(borderLineElmtGO.transform.localPosition + borderLineElmtGO.transform.localPosition.normalized));
					borderLineElmtGO.transform.localPosition += Vector3.up * -0.1f - this.transform.InverseTransformDirection(borderLineElmtGO.transform.forward) * 1.7f;
					borderLineElmtGO.renderer.material = this.lineMaterial;
					this.listBorderLines.Add(borderLineElmtGO);
				}
			}
		
			// The template stays hidden, so only its clones render.
			this.borderLineGO.active = false;
		}
	
		/// <summary>
		/// Builds a flat arc strip of nSegments quads centred on +Z, with arcAngle given in degrees
		/// and thickness as the strip width. Vertices 0..n run along the inner edge and n+1..2n+1
		/// along the outer edge. z is shifted by -radius so the arc's middle sits at the local
		/// origin and the curve's centre lies radius units behind it.
		/// </summary>
		void BuildBaseElement(
			MeshFilter meshFilter,
			float radius,
			int nSegments, 
			float arcAngle, 
			float thickness){
		
			Debug.Log("BuildBaseElement " 
					+ radius + "  " 
					+ nSegments + "  " 
					+ arcAngle +  "  " + thickness);
		
			arcAngle = arcAngle * Mathf.PI/180;		
			Vector3[] vertices = new Vector3[(nSegments + 1)*2];
		    Vector3[] normals = new Vector3[(nSegments+1)*2];
		    int[] triangles = new int[6*nSegments];
			Vector2[] uvs = new Vector2[(nSegments+1)*2];
		
			for(int i = 0; i<nSegments+1; ++i){
				// Angles sweep from +arcAngle/2 down to -arcAngle/2 around pi/2; 3 segments over
				// 30 degrees give 105, 95, 85 and 75 degrees.
				float angle = Mathf.PI/2 + arcAngle/2 - i*arcAngle/nSegments;
				Vector3 p1 = radius * new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
				Vector3 p2Out = p1 + p1.normalized * thickness/2;
				Vector3 p2In = p1 - p1.normalized * thickness/2;
			 
				vertices[i] = new Vector3(p2In.x, 0, p2In.z - radius) ;
				normals[i] = Vector3.up;
			
				vertices[i+nSegments+1] = new Vector3(p2Out.x, 0, p2Out.z - radius);
				normals[i+nSegments+1] = Vector3.up;
			
				// U runs from 0 to 1 along the arc, and V is 0 on the inner edge and 1 on the
				// outer edge.
				uvs[i] = new Vector2((float)i/(float)nSegments,0);
				uvs[i+nSegments+1] = new Vector2((float)i/(float)nSegments,1);
			}
		
			for(int i = 0; i<nSegments; ++i){
				triangles[6*i] = i;
				triangles[6*i+1] = i+nSegments+1;
				triangles[6*i+2] = i+nSegments+2;
				triangles[6*i+3] = i;
				triangles[6*i+4] = i+nSegments+2;
				triangles[6*i+5] = i+1;	
			}
		
			Mesh mesh = new Mesh();
			mesh.name = meshFilter.name;
		    mesh.vertices = vertices;
		    mesh.normals = normals;
			mesh.uv = uvs;
		    mesh.triangles = triangles;
		
		    meshFilter.sharedMesh = mesh;
		    meshFilter.sharedMesh.RecalculateBounds();
		}
	
		void BuildBaseElements(){
			for(int i = 0; i<this.listBaseElements.Count; ++i){
				GameObject.Destroy(this.listBaseElements[i]);
			}
			this.listBaseElements.Clear();
		
			for(int i = 0; i<nCircles; ++i){
				float radius = startRadius + deltaRadius * i;
				GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad);
				DestroyImmediate(go.collider);
				DestroyImmediate(go.GetComponent<MeshFilter>());
				go.isStatic = true;
				MeshFilter meshFilter = go.AddComponent<MeshFilter>();
				go.name = "ARC_" + i;
			
				// With min 10, max 30 and 5 circles, circle 2 lerps at 0.5 to 20 segments,
				// truncated to an int.
				int nSegments = (int)Mathf.Lerp(minNSegments, maxNSegments, i/(nCircles-1));
				// Each template spans one segment's angle, fieldAngle/nSegments, drawn with
				// nQuadsPerSegment quads. BuildLines repeats the same segment count so its copies
				// line up.
				BuildBaseElement(meshFilter, radius, nQuadsPerSegment, fieldAngle/nSegments, lineThickness);
				listBaseElements.Add(go);
			}
		}
	
		void BuildLines(){
			for(int i = 0; i<listElements.Count; ++i){
				GameObject.Destroy(listElements[i]);
			}
			listElements.Clear();
		
			float arcAngle = fieldAngle * Mathf.PI/180;
			for(int i = 0; i<nCircles; ++i){
				float radius = startRadius + deltaRadius * i;
				int nSegments = (int)Mathf.Lerp(minNSegments, maxNSegments, i/(nCircles-1));
				float sectorAngle = arcAngle/nSegments;

				// Only even j get a copy, so dashes alternate with equal gaps, and angle points at
				// the centre of sector j.
				for(int j = 0; j<nSegments; j+=2){
					float angle = Mathf.PI/2 + arcAngle/2 - (j+0.5f)*sectorAngle;
					// The matching template is cloned by circle index, so BuildBaseElements must
					// run first.
					GameObject go = Instantiate(listBaseElements[i]) as GameObject;
					go.transform.parent = transform;
					go.transform.localPosition = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
					// Aiming local +Z outward puts the template's centre of curvature back at the
					// field origin, so the dash lies on its circle.
					go.transform.LookAt(transform.TransformPoint(go.transform.localPosition + go.transform.localPosition.normalized));
					go.transform.localPosition -= Vector3.up * 0.1f;
					go.renderer.material = this.lineMaterial;
					this.listElements.Add(go);
				}
			}
		}
		
	//----------------------------------------------------------------
		
		
		public void Init(){
			BuildBaseElements();
			BuildLines();
			// Templates are hidden after cloning, so only the dashes show.
			foreach(GameObject go in this.listBaseElements){
				go.active = false;
			}
			
			BuildBorderElement();
			BuildBorderLines();

		}

	//----------------
	
		public void InstantiateGFX(){
			Instantiate(MediaManager.manager.GetMedia("FIELD_NET"));
		}
}
