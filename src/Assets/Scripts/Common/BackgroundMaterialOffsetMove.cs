using UnityEngine;

public class BackgroundMaterialOffsetMove : MonoBehaviour {
	
	public float speedCoef;
	public Material material;
	
	private Vector3 previousPos;
	
	// Use this for initialization
	void Start () {
		previousPos = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Absolute x movement means moving left or right scrolls the same way. The y offset is
		// forced to 0 each frame.
		material.mainTextureOffset = new Vector2(material.mainTextureOffset.x + Mathf.Abs(transform.position.x-previousPos.x)*speedCoef, 0);
		
		previousPos = transform.position;
	}
}
