/*
 * Gives the background its own material copy tinted with bckgColor, then polls each frame for a
 * descendant named parentName, attaches there with a fixed local pose and removes this component
 * so polling stops.
 */
using UnityEngine;

public class CameraCloseUp : MonoBehaviour {
	public MeshRenderer bckgRenderer;
	public Color bckgColor;
	public string parentName;
	public Vector3 localPos;
	public Vector3 localEuler;


	// Use this for initialization
	void Start () {
		Material material = new Material(bckgRenderer.material);
		material.color = bckgColor;
		bckgRenderer.material = material;
	}
	
	// Update is called once per frame
	void Update () {
		Transform parentTransform = GameManager.FindChildRecursive(transform.parent, parentName);
		
		if (parentTransform)
		{
			transform.parent = parentTransform;
			transform.localEulerAngles = localEuler;
			transform.localPosition = localPos;
			
			Destroy(this);
		}
	}
}
