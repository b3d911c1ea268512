using UnityEngine;
using System.Collections.Generic;
using DotNetMatrix;

/// <summary>
/// Builds a chain of hinge-jointed links along a circular arc from this transform to end, then
/// draws a smooth line through them every frame.
/// </summary>
public class Rope : MonoBehaviour
{
	// variables variables variables variables variables variables variables variables variables 
	static int nRopes = 0;
	
	public GameObject maillonPrefab;
	public int nMaillons;
	public float widthRope;
	Transform start;
	public Transform end;
	public float kLength;
	public int nSegments;
	public Material ropeMaterial;
	
	VectorLine line;
	
	List<Transform> transfPath = new List<Transform>();
	Transform endMaillon;
	int nRope;
	
	// voids voids voids voids voids voids voids voids voids voids voids voids voids voids voids  
	void ActiveGravityForMaillons()
	{
		// On traverse chaque enfant
		// On prend l'enfant et joint mesh colider fill
		List<Transform> childTransforms = new List<Transform>();
		// Children are copied to a list first, because setting parent to null while enumerating
		// transform would change the collection being walked.
		foreach( Transform childTransform in transform )
		{
			childTransforms.Add( childTransform );
		}
		foreach( Transform childTransform in childTransforms )
		{
			if( childTransform.rigidbody )
			{
				childTransform.rigidbody.useGravity = true;
			  	childTransform.rigidbody.isKinematic = false;
				// Detached from the rope, so the links move only under physics and no longer
				// follow this transform.
				childTransform.parent = null;
			}
		}
	}
	
	// Use this for initialization
	void Start()
	{
		// Each rope takes the next number from the counter shared by all ropes.
		nRope = nRopes;
		nRopes++;
		
		start = transform;
		// If start and end coincide there is no chord and no circle to place links on, so the rope
		// removes itself.
		if ( (start.position - end.position).magnitude < float.Epsilon )
		{
			Destroy( gameObject );
			return;
		}
		// angle is half the arc angle, so the links share 2 * angle between them.
		float angle; 
				
		// On calcul le centre du cercle trigonométrique de M en fonction de
		// la position de départ, de la position d'arrivée, et de kLength
		// angle est le 1/2 angle entre centre du cercle et position de départ
		Vector3 centre = GetCircleCenter( kLength, start.position, end.position, out angle );
		
		// Ecart entre le centre du cercle et la première boule
		// On veut que la première boule se mette exactement devant la position de départ
		float offset = (centre - start.position).magnitude;
		
		// A centre du cercle posé, on applique la rotation angulaire de maillon à maillon
		float maillonToMaillonAngle = 2f * angle / nMaillons;
		
		// Longueur de la corde calc
		float lenghtCorde = kLength * (start.position - end.position).magnitude;
		
		// Origine des maillons
		GameObject oriMaillon = new GameObject();
		// The pivot sits at the circle centre facing start. Each link is pushed offset along the
		// pivot's forward axis, which puts it on the circle at start's radius.
		oriMaillon.transform.position = centre;
		oriMaillon.transform.LookAt(start);
		// The first turn is half a step, so link centres fall midway between arc divisions. The
		// sign of the x difference picks the turning direction.
		oriMaillon.transform.RotateAroundLocal(Vector3.forward, maillonToMaillonAngle / 2f * Mathf.Sign(end.position.x - start.position.x));
		
		transfPath.Add( transform);
		for(int i=0; i<nMaillons; i++)
		{
			// Instantiation de nouvelle Maillon
			GameObject maillon = Instantiate( maillonPrefab ) as GameObject;
			maillon.name = "M" + (i+1);
			// Scale y is half of each link's share of the rope. For example, kLength 1.5 and a
			// span of 4 give a rope of 6; with 10 links that is 6 / 10 / 2 = 0.3.
			maillon.transform.localScale = new Vector3(widthRope, lenghtCorde / nMaillons / 2f, widthRope);
			maillon.transform.parent = oriMaillon.transform;
			maillon.transform.localPosition = new Vector3(0f, 0f, offset);
			maillon.transform.LookAt(oriMaillon.transform);
			
			// Check anchor pour savoir si on a un maillon positionné à l'envers
			if( Vector3.Dot(maillon.transform.TransformDirection( maillon.hingeJoint.anchor ), start.position - end.position) > 0f )
			{
				// Le maillon a une orientation pas prévu
				// On le met dans le bon sens
				maillon.transform.RotateAround( maillon.transform.position, maillon.transform.forward, 180f );
			}
			
			// The previous element hinges onto the new link: first this transform, then each
			// earlier link. So this transform and every link prefab need a HingeJoint.
			transfPath[i].hingeJoint.connectedBody = maillon.rigidbody;
			transfPath.Add( maillon.transform );
			// Reparented before the pivot turns again, so the next rotation does not drag the
			// already placed links along.
			maillon.transform.parent = transform;
			oriMaillon.transform.RotateAroundLocal(Vector3.forward, maillonToMaillonAngle * Mathf.Sign(end.position.x - start.position.x) );
		}
		
		endMaillon = transfPath[transfPath.Count-1];
		// The last link has nothing to connect to, so its joint is removed.
		Destroy(endMaillon.GetComponent<HingeJoint>() );
		
		// Suppression origine maillon
		Destroy(oriMaillon.gameObject);
		
		// Gravity and dynamics start 0.1 s later. By then the deferred Destroy calls on the end
		// joint and the pivot have taken effect.
		Invoke("ActiveGravityForMaillons", 0.1f);
	}
	

	// Fait en sorte d'avoir des petits segments réguliers
	Vector3[] BuildSplinePath(Transform[] transfPath)
	{
		float offsetPos = 0.01f; // On regarde un peu avant et un peu après nos points pour que les maillons ressortent bien
		// Each segment i gives a pair of points, at (i - 0.01) / n and (i + 1.01) / n, clamped to
		// [0, 1]. For example, with n = 10 and i = 0 they are 0 and 0.101. The array holds 2 *
		// nSegments points.
		Vector3[] ptsPath = new Vector3[nSegments*2];
		for (int i = 0; i < nSegments; i++)
		{
			ptsPath[2*i] = iTween.PointOnPath(transfPath, Mathf.Clamp01( (i-offsetPos) / nSegments));
			ptsPath[2*i+1] = iTween.PointOnPath(transfPath, Mathf.Clamp01( (i+1+offsetPos) / nSegments));
		}
		return ptsPath;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Empty until Start has added this transform.
		if ( transfPath.Count == 0 ) return;
		
		// The line is rebuilt every frame, so the previous one is destroyed first to avoid piling
		// up one line per frame.
		if( line != null ) Vector.DestroyLine( ref line );
		
		line = new VectorLine("rope", BuildSplinePath( transfPath.ToArray() ), ropeMaterial, 10f, LineType.Points, Joins.Weld);
		Vector.DrawLine3D( line );
	}
	
	// PhP dichotomy : sin(x) = kX pour trouver x ( sin(x) - kx = 0 )
	float DichotomySinXEqualsKX( float k )
	{
		int nMax = 0;
		float epsilon = 0.000001f;
		// f(x) = sin x - kx peaks at acos k, where cos x = k, and is positive there. f(pi) = -k *
		// pi is negative, so a single root lies in the bracket. This needs 0 < k < 1, that is
		// kLength > 1.
		float inf = Mathf.Acos(k); // On converge au plus vite
		float up = Mathf.PI;
		float mid = (inf + up) / 2f;
		float result;
		do
		{
			result = Mathf.Sin( mid ) - k * mid;
			if( result > 0f ) inf = mid;
			else up = mid;
			mid = (inf + up) / 2f;
			nMax++;
			
		}while( Mathf.Abs( result ) > epsilon && nMax < 10000 );
		// Returns the midpoint after the last halving, not the last tested point.
		return mid;
	}
	
	// Formule circonférence
	Vector3 CenterCircumcircle( Vector3 pt1, Vector3 pt2, Vector3 pt3 )
	{
		//         A
		//B-------------------C
		
		// On cherche les point équidistants de A et B, de A et C, qui soit dans le plan (ABC)
		// Donc on prend le produit vectoriel ABxAC ! LA NORMALE :)
		var n = Vector3.Cross( pt2 - pt1, pt3 - pt1 );
		
		// On vérifie que les 3 points ne sont pas alignés
		if( n.magnitude == 0f ) return Vector3.zero;
		
		//                        Point M => équdistance de A et B
		//A---------------------B
		//|                     |
		//                      |
		//|                     |
		//D---------------------C     Point N => équidistance de B et C
		
		// On va calculer un point M tel que
		// AM = BM
		// On sait aussi que ABCD forme un rectangle
		// Le point O de centre d'une circonférence tel
		// O à l'intersection MO avec ON !!!
		
		// M. Et il y a plus qu'à !
		// On prend
		var M = ( pt1 + pt2 ) / 2f;
		
		// On prend aussi le point N
		var N = ( pt2 + pt3 ) / 2f;
		
		// System for linear equation
		// R =/= A
		// R + B[k] = M;
		// R + C[l] = N;
		GeneralMatrix MatrixK = new GeneralMatrix(3, 3);
		// Rows: (B-A)·X = M·(B-A) and (C-B)·X = N·(C-B) are the two bisector planes, and n·X = M·n
		// keeps X in the plane of the three points.
		MatrixK.SetElement(0, 0, pt2.x - pt1.x);
		MatrixK.SetElement(1, 0, pt3.x - pt2.x);
		MatrixK.SetElement(2, 0, n.x);
				
		MatrixK.SetElement(0, 1, pt2.y - pt1.y);
		MatrixK.SetElement(1, 1, pt3.y - pt2.y);
		MatrixK.SetElement(2, 1, n.y);
		
		MatrixK.SetElement(0, 2, pt2.z - pt1.z);
		MatrixK.SetElement(1, 2, pt3.z - pt2.z);
		MatrixK.SetElement(2, 2, n.z);
		
		GeneralMatrix MatrixR = new GeneralMatrix(3, 1);
		MatrixR.SetElement(0, 0, Vector3.Dot(M, pt2 - pt1));
		MatrixR.SetElement(1, 0, Vector3.Dot(N, pt3 - pt2));
		MatrixR.SetElement(2, 0, Vector3.Dot(M, n));
		
		GeneralMatrix result = (MatrixK.Solve(MatrixR));
		
		return new Vector3( (float)result.GetElement(0, 0), (float)result.GetElement(1, 0), (float)result.GetElement(2, 0));
	}
	
	// Courbure
	float Courbure( Vector3 pt1, Vector3 pt2, Vector3 pt3 )
	{
		Vector3 center = CenterCircumcircle( pt1, pt2, pt3 );
		// Curvature is 1 / radius. Vector3.zero is the collinear marker returned by
		// CenterCircumcircle.
		if( center.Equals( Vector3.zero ) ) return Mathf.Infinity;
		return 1f / (center - pt1).magnitude;
	}
	
	// Getting center of the circle knowning the rectilignea distance between A and B with radians angle of kLength
	Vector3 GetCircleCenter( float kLength, Vector2 A, Vector2 B, out float angle )
	{
		// Arc length over chord is kLength, which gives angle / sin(angle) = kLength, i.e.
		// sin(angle) = angle / kLength. Example: kLength = pi/2 gives angle = pi/2.
		angle = DichotomySinXEqualsKX( 1f / kLength ); 
		
		// L'ordre doit être tel que A.x > B.x (pour ne pas avoir de soucis de signe angulaire)
		if( A.x < B.x )
		{
			// Swapping so that A.x >= B.x fixes which side of AB the arc bulges to, whichever end
			// is start.
			Vector2 tmp = A;
			A = B;
			B = tmp;
		}
		
		// Get milden of A and B
		Vector2 M = (A + B) / 2f;
		
		// We want an orthonormal vector in the same direction as Y looking to 0. vector
		// ie. If A = (8, 12) and B = (12, 0), normalVector should be orientate to the top right screen corner to follow the unity orientation of Z
		Vector2 normalVector = new Vector2( A.y - B.y, B.x - A.x).normalized;
		
		// The Vector2 parameters drop z, so the circle is computed in the z = 0 plane.
		float longueur = kLength * (A - B).magnitude;
		// R(1 - cos angle) with R = L / (2 angle) is the sagitta, so c is the arc's midpoint.
		// Example: chord 2 and kLength pi/2 give R = 1 and distance 1, putting the centre at M.
		float distance = longueur / (2f * angle) * ( 1f - Mathf.Cos(angle) );
		
		Vector2 c = M + normalVector * distance;
		
		return CenterCircumcircle( A, c, B );
	}
}
