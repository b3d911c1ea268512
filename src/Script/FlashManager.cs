/*
 * Spawns a pooled "FLASH" object at a randomly chosen spot while the target is within
 * distancePlayFlash. It fires at most once per durationBetweenFlashes seconds, and only after the
 * timer passes 0.5 seconds.
 */
using UnityEngine;

public class FlashManager : MonoBehaviour
{
	public Transform[] flashSpots;
	
	public Transform target;
	public string targetName;
		
	public float distancePlayFlash;
	public float durationBetweenFlashes;
	private float nextTimeFlash;
	
	public float flashScale = 1;
	
	void Update()
	{
		if (target && TimeManager.manager.elapsedTime > 0.5f) {
			if ((transform.position-target.position).magnitude < distancePlayFlash) {
				if (Time.time > nextTimeFlash) {
					GameObject flash = ObjectRecyclerManagement.manager.NextFree("FLASH");
					// Integer Random.Range excludes its maximum, so any index from 0 to Length−1
					// can be picked.
					flash.transform.position = flashSpots[Random.Range(0, flashSpots.Length)].position;
					flash.transform.localScale = Vector3.one * flashScale;
					nextTimeFlash = Time.time + durationBetweenFlashes;
				}
			}
		}
	}
	
	void Start()
	{
		if (!target)
			target = GameObject.Find(targetName).transform;
	}
}
