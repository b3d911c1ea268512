/*
 * Spins this object around a local axis at rotSpeed degrees per second and keeps the arrow at a
 * fixed world offset and fixed world orientation, unaffected by the spin.
 */
using UnityEngine;

public class HaloRotateAroundAxis : MonoBehaviour {
	
	public Vector3 axis;
	public float rotSpeed;
	public Transform arrow;
	
	public Vector3 arrowLocalPos;
	
	public Vector3 arrowLocalEuler;
	
	// Update is called once per frame
	void Update () {
		transform.RotateAroundLocal(axis, rotSpeed * Time.deltaTime);
		arrow.position = transform.position + arrowLocalPos;
		arrow.eulerAngles = arrowLocalEuler;
	}
}
