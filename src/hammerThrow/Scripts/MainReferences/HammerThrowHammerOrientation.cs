/*
 * Points a flying hammer along its velocity and keeps it from sinking far below a floor height set
 * from outside.
 */
using UnityEngine;

public class HammerThrowHammerOrientation : MonoBehaviour {
	
	
	[HideInInspector]
	public float minPosY; // defined in HammerThrowerHammer.cs
	
	void Update () {
		
		if(!rigidbody.isKinematic)
		{
			// Skipped at zero speed, where LookAt would have no direction.
			if(!Mathf.Approximately((rigidbody.velocity).magnitude, 0))
			{
				transform.LookAt(transform.position + rigidbody.velocity);
			}
		}
		
		// The snap fires only once y is below 80% of minPosY and restores it to minPosY. With
		// minPosY = 1, a hammer at 0.79 is lifted back to 1.
		if(transform.position.y < minPosY * 0.8f)
		{
			transform.position = new Vector3(transform.position.x, minPosY, transform.position.z);
		}
	}
	
}
