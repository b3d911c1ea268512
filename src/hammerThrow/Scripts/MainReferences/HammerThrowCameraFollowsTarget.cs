/*
 * Moves the camera after a target found by name. Awake records the starting position, and Init
 * resolves the target and its vertical offset. Follow then starts a coroutine that recomputes the
 * desired position every frame. FixedUpdate eases the camera toward that position, so Init must
 * run before Follow.
 */
using UnityEngine;
using System.Collections;

public class HammerThrowCameraFollowsTarget : MonoBehaviour {
	
	public string targetName;
	
	private Transform target;
	
	public bool lookAtTarget;
	
	private Vector3 cameraInitPos;
	private Vector3 cameraPos;
	private float minYDistWithHammer;

	
	/// <summary>
	/// Read live from the shared tuning component and used while the target is above y = 1.
	/// </summary>
	private float maxYDistWithHammer { get {return HammerThrowVariables.manager.maxYDistWithHammer;}}
	
	
	public void Init ()
	{
		// Stopping coroutines ends any earlier follow loop, and resetting cameraPos makes
		// FixedUpdate pull the camera back to its start.
		StopAllCoroutines();
		cameraPos = cameraInitPos;
		target = GameObject.Find(targetName).transform;
		
		minYDistWithHammer = cameraInitPos.y - target.position.y;
		
	}
	
	
	void Awake()
	{
		cameraInitPos = transform.position;
		cameraPos = cameraInitPos;
	}
	
	
	IEnumerator FollowCoroutine()
	{
		while(true)
		{
			if(target.position.y > 1)
			{
				// The Max on x means the camera never moves back along x while following.
				cameraPos = new Vector3(Mathf.Max(transform.position.x, target.position.x), target.position.y + maxYDistWithHammer, target.position.z);
			}
			else
			{
				// At low target heights the camera keeps at least its starting height.
				cameraPos = new Vector3(Mathf.Max(transform.position.x, target.position.x), Mathf.Max(cameraInitPos.y, target.position.y + minYDistWithHammer), target.position.z);
			}
			yield return null;
		}
	}
	
	public void Follow()
	{
		StartCoroutine(FollowCoroutine());
	}
	
	void FixedUpdate () {
		// Frame-rate independent easing: about 6·fixedDeltaTime of the remaining distance is
		// covered per physics step.
		transform.position = Vector3.Lerp(transform.position, cameraPos, Time.fixedDeltaTime * 6f);
	}
}
