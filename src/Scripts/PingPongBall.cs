/*
 * Controls a ping-pong ball's trail material, its service placement and its move into the waiting
 * position. While PingPongManager is in the service step and the ball has a parent, it blinks and
 * hovers offsetYWaitingForService above localServicePos. JoinServicePosition runs a coroutine that
 * lowers the ball by that same offset over the given duration.
 */
using UnityEngine;
using System.Collections.Generic;

public class PingPongBall : MonoBehaviour {

	public enum TRAIL { none, low, high }
	
	// position du service
	public Vector3 localServicePos;
	public float offsetYWaitingForService;
	
	// la trail de la balle
	public TrailRenderer trail;
	
	public Material trailMaterialLow;
	public Material trailMaterialHigh;
	
	public void SetTrail(TRAIL type)
	{
		switch(type)
		{
		case TRAIL.none:
			trail.enabled = false;
			break;
		case TRAIL.low:
			trail.enabled = true;
			trail.material = trailMaterialLow;
			break;
		case TRAIL.high:
			trail.enabled = true;
			trail.material = trailMaterialHigh;
			break;
		}
	}

	public void PositionService()
	{
		renderer.enabled = true;
		
		transform.localPosition = localServicePos;
	}
	
	System.Collections.IEnumerator JoinServicePositionCoroutine(float duration)
	{
		float elapsedTime = 0;
		
		Vector3 startPos = transform.position;
		// Drops by the same offset that Update adds while the ball waits for service.
		Vector3 targetPos = transform.position - Vector3.up*offsetYWaitingForService;
		
		while(elapsedTime < duration)
		{
			float t = elapsedTime/duration;
			// The square root eases out: halfway through the time, the ball has covered about 71%
			// of the distance.
			transform.position = Vector3.Lerp(startPos,targetPos,Mathf.Sqrt(t));
			
			elapsedTime += Time.deltaTime;
			
			yield return null;
		}
		
		transform.position = targetPos;
	}
	
	public void JoinServicePosition(float duration)
	{
		StartCoroutine(JoinServicePositionCoroutine(duration));
	}
	
	void Update()
	{
		
		switch(PingPongManager.manager.step)
		{
		case PingPongManager.STEP.service:
			// Only a parented ball is held in place and blinked.
			if (transform.parent != null)
			{
				// Visible for 10 frames out of every 15.
				renderer.enabled = Time.frameCount%15<10?true:false;
				transform.localPosition = localServicePos + Vector3.up * offsetYWaitingForService;
			}
			break;
		}
		
		
	}
}
