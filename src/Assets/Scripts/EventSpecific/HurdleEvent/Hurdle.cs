/*
 * A single hurdle: when sent a HurdleWasHit message with the runner's relative speed, it disables
 * its collider, marks itself hit and runs a coroutine that tips it over, slides it forward and
 * then spawns dust. Its visual is instantiated as a child in Start.
 */
using UnityEngine;
using System.Collections;

public class Hurdle : MonoBehaviour {
	
	public float minDurationTipOver, maxDurationTipOver;
	public float minDistanceMoveHurdle, maxDistanceMoveHurdle;
	public Vector3 offsetDust;
	public bool hasBeenHit;
	
	void Start(){
		GameObject go = Instantiate(MediaManager.manager.GetMedia("HURDLE")) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
	}
	
	IEnumerator AnimationTipOver(float runnerRelSpeed){
		// runnerRelSpeed acts as a 0..1 lerp factor, and Mathf.Lerp clamps it. A faster runner
		// pushes the hurdle farther and tips it quicker, because the duration uses
		// 1-runnerRelSpeed.
		float distanceMoveHurdle = Mathf.Lerp(minDistanceMoveHurdle, maxDistanceMoveHurdle, runnerRelSpeed);
		float durationTipOver = Mathf.Lerp(minDurationTipOver, maxDurationTipOver, 1-runnerRelSpeed);
		
		float elapsedTime = 0;
		Vector3 initPos = transform.localPosition;
		
		while(elapsedTime < durationTipOver){
			float k = elapsedTime/durationTipOver;
			
			// Rotation grows with k squared, so the fall starts slow, while the slide grows with
			// sqrt(k), so it starts fast. At k=0.5 the hurdle is at -21.5 degrees and about 71% of
			// the slide distance.
			transform.localRotation = Quaternion.Euler(0, 0, -86 * k * k);
			transform.localPosition = initPos + Vector3.right * Mathf.Sqrt(k) * distanceMoveHurdle;
			
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		// The loop exits before k reaches 1, so the final pose is set exactly here.
		transform.localRotation = Quaternion.Euler(0, 0, -86);
		transform.localPosition = initPos + Vector3.right * distanceMoveHurdle;
		
		GameObject dustGO = Instantiate(MediaManager.manager.GetMedia("DUST_PARTICLES")) as GameObject;
		dustGO.transform.position = transform.position + offsetDust;
		dustGO.particleEmitter.Emit();
		
		foreach(Transform transf in dustGO.transform){
			transf.particleEmitter.Emit();
		}
	}
	
	void HurdleWasHit(float runnerRelSpeed){
		collider.enabled = false;
		hasBeenHit = true;
		StartCoroutine(AnimationTipOver(runnerRelSpeed));
	}
}
