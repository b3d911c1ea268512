/*
 * Makes an obstacle rise and sink between the heights upY and downY in an endless cycle. Start
 * picks the up or down state at random and schedules the next move with Invoke. GoUp retries every
 * second while the canoe is too close. Each move lerps the position and scales the wave splash,
 * and while rising the obstacle turns to face the canoe. The collider stays on from the start of a
 * rise until the end of the descent. Durations come from CanoeVariables and are jittered by
 * randomValue.
 */
using UnityEngine;
using System.Collections;

public class ObstacleCanoeSlalom : MonoBehaviour 
{
	float obstacleMvtDuration { get { return CanoeVariables.manager.obstacleMvtDuration; } }
	float obstaclePosUpDuration { get { return CanoeVariables.manager.obstaclePosUpDuration; } }
	float obstaclePosDownDuration { get { return CanoeVariables.manager.obstaclePosDownDuration; } }
	float minDistanceToCanoeObstacleCanEmerge { get { return CanoeVariables.manager.minDistanceToCanoeObstacleCanEmerge; } }
	
	
	public float randomRange;
	/// <summary>
	/// A multiplier in the range 1±randomRange. For example, 0.2 gives 0.8 to 1.2.
	/// </summary>
	float randomValue
	{
		get{return 1f+(Random.value-.5f)*2*randomRange;}
	}
	
	// the sprite of the water wave when the obstacle is jumping out
	public PackedSprite sprWaterWave;
	public float wavePosY;
	
	// up and down position of the obstacle
	public float upY;
	public float downY;
	
	Vector3 upPosition;
	Vector3 downPosition;
	
	// the original scale of the obstacle and the wave splash
	Vector3 startScale;
	Vector3 waveStartScale;
	
	// Obstacle GAMEOBJECT
	GameObject obstacleGFX;
	
	
	void GoUp()
	{
		// Emerges only if farther than minDistanceToCanoeObstacleCanEmerge; otherwise it retries
		// after one second.
		if ((transform.position-Canoe.manager.transform.position).magnitude > minDistanceToCanoeObstacleCanEmerge) 
		{
			// Random.Range with ints excludes the maximum, so the suffix is 1 or 2.
			AthleticEvent.manager.PlaySound("SUBMARINE"+Random.Range(1,3).ToString(),0);
			StartCoroutine(GoUpCoroutine());
		}
		else
		{
			Invoke("GoUp",1);
		}
	}
	
	void GoDown()
	{
		AthleticEvent.manager.PlaySound("SUBMARINE"+Random.Range(1,3).ToString(),0);
		StartCoroutine(GoDownCoroutine());
	}
	
	IEnumerator GoUpCoroutine()
	{
		sprWaterWave.gameObject.active = true;
		collider.enabled = true;
		
		float elapsedTime = 0;
		while(elapsedTime < obstacleMvtDuration)
		{
			elapsedTime += Time.deltaTime;
			// On the last frame t can pass 1. Lerp clamps it, and the position is snapped after
			// the loop.
			float t = elapsedTime/obstacleMvtDuration;
			transform.position = Vector3.Lerp(downPosition, upPosition, t);
			// The target is given the obstacle's own height, so it turns only about the vertical
			// axis.
			transform.LookAt(new Vector3(Canoe.manager.transform.position.x,transform.position.y,Canoe.manager.transform.position.z));
			
			// The splash is held at wavePosY while it is scaled.
			sprWaterWave.transform.position = new Vector3(sprWaterWave.transform.position.x,wavePosY,sprWaterWave.transform.position.z);
			
			sprWaterWave.transform.localScale = Vector3.Lerp(Vector3.zero,waveStartScale,t);
			yield return null;
		}
		
		transform.position = upPosition;
		Invoke("GoDown",obstaclePosUpDuration*randomValue);
	}
	
	IEnumerator GoDownCoroutine()
	{
		float elapsedTime = 0;
		while(elapsedTime < obstacleMvtDuration)
		{
			elapsedTime += Time.deltaTime;
			float t = elapsedTime/obstacleMvtDuration;
			transform.position = Vector3.Lerp(upPosition, downPosition, t);
			
			sprWaterWave.transform.position = new Vector3(sprWaterWave.transform.position.x,wavePosY,sprWaterWave.transform.position.z);
			
			sprWaterWave.transform.localScale = Vector3.Lerp(waveStartScale,Vector3.zero,t);
			yield return null;
		}
		
		transform.position = downPosition;
		
		sprWaterWave.gameObject.active = false;
		collider.enabled = false;
		Invoke("GoUp",obstaclePosDownDuration*randomValue);
	}
	
	void Start () 
	{
		// Requires a child named "OBSTACLE"; otherwise Find returns null and this line throws.
		obstacleGFX = transform.Find("OBSTACLE").gameObject;
		
		// Both heights keep the x and z captured here at Start.
		upPosition = new Vector3(transform.position.x, upY, transform.position.z);
		downPosition = new Vector3(transform.position.x, downY, transform.position.z);
		
		startScale = transform.localScale;
		waveStartScale = sprWaterWave.transform.localScale;
		
		// The obstacle starts up or down with equal chance.
		if (Random.value > .5f)
		{
			transform.position = upPosition;
			sprWaterWave.gameObject.active = true;
			
			sprWaterWave.transform.position = new Vector3(sprWaterWave.transform.position.x,wavePosY,sprWaterWave.transform.position.z);
			
			
			sprWaterWave.transform.localScale = waveStartScale;
			
			Invoke("GoDown",obstaclePosUpDuration*randomValue);
		}
		else
		{
			transform.position = downPosition;
			sprWaterWave.gameObject.active = false;
			
			sprWaterWave.transform.localScale = Vector3.zero;
			
			Invoke("GoUp",obstaclePosDownDuration*randomValue);
		}
			
	}
}
