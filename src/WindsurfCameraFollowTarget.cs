/*
 * Eases the camera toward a point behind and above a target held in front of the surf, and eases a
 * separate look-at point toward that target. Each PositionCamera call closes a fraction of each
 * gap equal to Time.deltaTime times the lerp speed, e.g. 0.02 × 5 closes 10 percent.
 */
using UnityEngine;


public class WindsurfCameraFollowTarget : MonoBehaviour {
	
	public Transform target;
	
	private Vector3 targetLookAtPos;
	
	public float lerpSpeedPos;
	public float lerpSpeedLookAt;

	
	public float height {
		get {return WindsurfVariables.manager.cameraHeight;}
	}
	
	public float distance {
		get {return WindsurfVariables.manager.cameraDistanceFromTarget;}
	}

	public float targetDistanceFromSurf {
		get {return WindsurfVariables.manager.targetDistanceFromSurf;}
	}
	
	void Start () {
		targetLookAtPos = target.position;
	}
	
	public void PositionCamera () {
		
		// The target is reset to targetDistanceFromSurf along its parent's local z before the
		// camera goal is computed from it.
		target.localPosition = new Vector3 (0, 0, targetDistanceFromSurf);
		
		transform.position = Vector3.Lerp( transform.position, target.position - distance*target.forward + height * Vector3.up, Time.deltaTime * lerpSpeedPos);
		
		targetLookAtPos = Vector3.Lerp (targetLookAtPos, target.position, Time.deltaTime * lerpSpeedLookAt);
		
		transform.LookAt(targetLookAtPos);
	}
	
}
