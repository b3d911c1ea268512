/*
 * Moves a pace opponent along the sampled path at the constant speed that reaches the arrival at
 * the objective time, while the player's time bonus moves it back. Init resets it to the position
 * saved in Awake and must follow the path manager's Init, which sets lengthPathToArrival.
 */
using UnityEngine;

public class WindsurfOpponent : MonoBehaviour {

	
	Vector3 startPosition;
	
	public WindsurfEvent windsurfEvent;
	
	float speed;
	
	float distance;
	float baseDistance;
	
	public GameObject[] medalsGO;
	public float speedRotMedal;
	
	public WindsurfPathManager pathManager;
	
	float pathLength;
	
	
	Vector3 lookAtTarget;
	
	public void Init () {

		distance = 0;
		baseDistance = 0;
		transform.position = startPosition;

		AthleticEventsSetup.EventSetup eventSetup = AthleticEventsSetup.manager.GetEventSetup (EventVariables.manager.eventName);
		float timeToBeat = AthleticEvent.manager.objective;

		pathLength = pathManager.lengthPathToArrival;
		
		// E.g. a 600-unit path and a 120 s objective give 5 units per second.
		speed = pathLength / timeToBeat;
		Debug.Log ("pathLength = " + pathLength + "   speed = " + speed);
		
		for (int i = 0; i < medalsGO.Length; i++) {
			medalsGO [i].active = (GameManager.manager.Level == i);
		}
	}
	
	void Awake () {
		startPosition = transform.position;
		lookAtTarget = startPosition+10*Vector3.forward;
	}
	
	void Update () {
		
		baseDistance += speed * TimeManager.manager.deltaTime;
		// E.g. a 4 s bonus at 5 units per second puts it 20 units behind its timed position; the
		// clamp keeps it between start and arrival.
		distance = Mathf.Clamp(baseDistance - windsurfEvent.timeBonus * speed, 0, pathLength);
		
		Vector3 dir;
		transform.position = Vector3.Lerp(transform.position, pathManager.GetPointAtLength(distance, out dir) + Vector3.up*0.1f, Time.deltaTime*10f);
		lookAtTarget = Vector3.Lerp (lookAtTarget, transform.position + 10*dir, Time.deltaTime*4);
		transform.LookAt(lookAtTarget, Vector3.right);
		
		for (int i = 0; i < medalsGO.Length; i++) {
			medalsGO[i].transform.RotateAroundLocal(Vector3.up, Time.deltaTime * speedRotMedal);
		}
	}
}
