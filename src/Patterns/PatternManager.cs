/*
 * Loads one randomly chosen XML pattern at Start and spawns a point prefab for each child of the
 * document's first node, one per second. Each point reports touches by message to
 * PointHasBeenTouched. A touch is recorded only if it comes next in index order. Every frame,
 * Update rebuilds a 3D line from the recorded positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

// gestion de la création des points (en xml)
public class PatternManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first instance to wake. PatternPoint sends its touch messages through it.
	/// </summary>
	public static PatternManager manager;
	private VectorLine line;
	public Material lineMaterial;
	public Camera cameraGUI;
	public TextAsset patternsOrder;
	public TextAsset[] xmlPatterns;
	public GameObject pointGOPrefab;
	
	/// <summary>
	/// Main-camera world positions of the points touched in order. Entry n is always the point
	/// whose index is n.
	/// </summary>
	List<Vector3 > listPointsOnLine = new List<Vector3>();
	
	// pattern courant
	private int indexPattern;
	private XmlDocument pattern;
	
	// amplitude
	public float offsetYPoints;
	public Vector2 amplitudeDrawing;
	
	void Awake()
	{
		if (!manager)
		{
			manager = this;
		}
	}
	
	// on charge le pattern n°index trouvé dans le fichier xml
	XmlDocument LoadPattern(int index)
	{
		XmlDocument tempPattern = new XmlDocument();
		// With no resolver, external DTDs and entities referenced by the XML are not fetched.
		tempPattern.XmlResolver = null;
		tempPattern.LoadXml(xmlPatterns[index].text);
		
		return tempPattern;
	}

	IEnumerator InstantiatePoints(XmlDocument doc)
	{
		int indexPoint = 0;
		
		// The child count is read again on each pass, so the loop runs once per child node.
		while(indexPoint < doc.FirstChild.ChildNodes.Count)
		{
			GameObject pointGO = Instantiate(pointGOPrefab) as GameObject;
			
			XmlNode pos = doc.FirstChild.ChildNodes[indexPoint];
			
			// X and Y are scaled by amplitudeDrawing, and Y is also shifted by offsetYPoints. Z is
			// used as is. For example, X="0.5" with amplitudeDrawing.x = 4 gives 2. The invariant
			// culture keeps "0.5" parsing the same on any device locale.
			pointGO.transform.position = new Vector3(float.Parse(pos.Attributes["X"].Value, System.Globalization.CultureInfo.InvariantCulture)*amplitudeDrawing.x,
				float.Parse(pos.Attributes["Y"].Value, System.Globalization.CultureInfo.InvariantCulture)*amplitudeDrawing.y+offsetYPoints,
				float.Parse(pos.Attributes["Z"].Value, System.Globalization.CultureInfo.InvariantCulture));
			
			
			PatternPoint patternPoint = pointGO.GetComponent<PatternPoint>();
			
			patternPoint.cameraGUI = cameraGUI;
			// The XML order becomes the point's index. It drives both the touch order check and
			// the label.
			patternPoint.index = indexPoint;
			
			// The one-second wait plus the extra frame after it paces the spawns.
			yield return new WaitForSeconds(1);
			
			indexPoint++;
			
			yield return null;
		}
		
	}
	
	
	
	void PointHasBeenTouched(PatternPoint point)
	{

		// A touch is accepted only if its index equals the current count. With 2 recorded points,
		// only point 2 is added, and repeat touches on earlier points are ignored.
		if (point.index == listPointsOnLine.Count)
		{
			// The position is projected to the GUI camera's screen, then back into the main
			// camera's world.
			listPointsOnLine.Add(Camera.main.ScreenToWorldPoint(cameraGUI.WorldToScreenPoint(point.transform.position)));	
		}
		Debug.Log("PointHasBeenTouched: "+point.index);
	}

	void Start()
	{
		pattern = LoadPattern(Random.Range(0,xmlPatterns.Length));
		
		StartCoroutine(InstantiatePoints(pattern));
	}
	
	/// <summary>
	/// Turns consecutive points into segment pairs: A,B,C becomes A,B,B,C. Update calls it only
	/// with two or more points, because with none the array size would be negative.
	/// </summary>
	Vector3[] BuildPath(Vector3[] transfPath )
	{
		// build the path
		Vector3[] path = new Vector3[(transfPath.Length-1)*2];
		
		for (int i = 0; i < transfPath.Length-1; i++)
		{
			path[2*i] = transfPath[i];
			path[2*i+1] = transfPath[i+1];
		}
		
		
		return path;
	}
	

	
	
	/// <summary>
	/// The line is destroyed and rebuilt every frame, so it always matches the current list.
	/// </summary>
	void Update()
	{
		if (line != null)
			Vector.DestroyLine(ref line);
		
		if (listPointsOnLine.Count > 1)
		{
			line = new VectorLine("line", BuildPath(listPointsOnLine.ToArray()), lineMaterial, 5);		
		}

		
		if (line != null)
			Vector.DrawLine3D(line);
	}
}
