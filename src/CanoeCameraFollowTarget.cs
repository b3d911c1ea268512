/*
 * Smoothly chases a target. PositionCamera, called from Canoe's FixedUpdate, lerps toward a point
 * distance behind and height above the target, lerps a separate look point toward it, then zeroes
 * the roll.
 */
using UnityEngine;

public class CanoeCameraFollowTarget : MonoBehaviour {
	
	public float height;
	public float distance;
	
	public Transform target;
	
	Vector3 targetLookAtPos;
	
	public float lerpSpeedPos;
	public float lerpSpeedLookAt;
	
	void Start()
	{
		targetLookAtPos = target.position;
	}
	
	public void PositionCamera () 
	{
		transform.position =  Vector3.Lerp(transform.position,
										target.position - distance * target.forward + height * Vector3.up,
										Time.deltaTime * lerpSpeedPos);
		
		targetLookAtPos = Vector3.Lerp(targetLookAtPos,target.position,Time.deltaTime * lerpSpeedLookAt );
		
		transform.LookAt(targetLookAtPos);
		
		Vector3 v = transform.eulerAngles;
		
		v.z = 0;
		
		transform.eulerAngles = v;
		
	}
	
}
