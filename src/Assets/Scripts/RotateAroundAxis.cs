using UnityEngine;

public class RotateAroundAxis : MonoBehaviour
{
	public Vector3 axis;
	public float rotSpeed;
	
	// Update is called once per frame
	void Update ()
	{
		// Scaled by Time.deltaTime, so rotSpeed is an angle per second about the local axis.
		transform.RotateAroundLocal( axis, rotSpeed * Time.deltaTime );
	}
}
