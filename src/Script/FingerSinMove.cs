/*
 * Moves the object back and forth along its own right, up or forward direction around its starting
 * local position, with offset amplitude × sin(time × speed).
 */
using UnityEngine;

public class FingerSinMove : MonoBehaviour {

	public enum AXIS {x, y, z};
	
	public AXIS axis;
	public float speed;
	public float amplitude;
	
	Vector3 startPos;
	
	
	// Use this for initialization
	void Start () {
		startPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// For example, speed π gives a 2-second period, with the offset swinging between
		// -amplitude and +amplitude.
		float dist = amplitude * Mathf.Sin(Time.time * speed);

		switch (axis) {
		case (AXIS.x): transform.localPosition = startPos + transform.right * dist;
			break;
		case (AXIS.y): transform.localPosition = startPos + transform.up * dist;
			break;
		case (AXIS.z): transform.localPosition = startPos + transform.forward * dist;
			break;
		}
	}
}
