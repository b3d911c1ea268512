/*
 * Moves an opponent along the slalom path at a constant pace so that it reaches the arrival at the
 * objective time, and shows only the medal matching the current level. Init relies on the start
 * position saved in Awake.
 */
using UnityEngine;

public class CanoeOpponent : MonoBehaviour {

	private Vector3 startPosition;
	private float speed;
	private float distance;
	
	public GameObject[] medalsGO;
	public float speedRotMedal;
	
	public CanoeSlalomPathManager pathManager;
	private float pathLength;
	
	public void Init()
	{
		distance = 0;
		transform.position = startPosition;
		
		AthleticEventsSetup.EventSetup eventSetup = AthleticEventsSetup.manager.GetEventSetup(EventVariables.manager.eventName);
		
		
		float objective = AthleticEvent.manager.objective;
		
		pathLength = pathManager.lengthPathToArrival;
		
		// For example, a path length of 300 with an objective of 60 gives 5 per unit of
		// TimeManager time.
		speed = pathLength / objective;
		
		Debug.Log("pathLength = " + pathLength + "   speed = " + speed);
		
		for (int i= 0; i< medalsGO.Length; i++)
		{
			medalsGO[i].active = GameManager.manager.Level == i;
		}
	}
	
	void Awake()
	{
		startPosition = transform.position;
		lookAtTarget = startPosition + 10*Vector3.forward;		
	}

	Vector3 lookAtTarget;
	// Update is called once per frame
	void Update () 
	{
		// Distance is clamped to the path end. Position and facing are smoothed toward the path
		// point 0.1 above the path, with Vector3.right as the up hint.
		distance = Mathf.Clamp(distance + speed * TimeManager.manager.deltaTime, 0,pathLength);
		
		Vector3 pathDirection;
		transform.position = Vector3.Lerp(transform.position,pathManager.GetPointAtLength(distance, out pathDirection) + Vector3.up * .1f,Time.deltaTime * 10);
		
		lookAtTarget = Vector3.Lerp(lookAtTarget,transform.position + 10*pathDirection,Time.deltaTime * 4); 

		transform.LookAt(lookAtTarget,Vector3.right);
		
		for(int i= 0; i < medalsGO.Length; i++)
		{
			medalsGO[i].transform.RotateAroundLocal(Vector3.up, Time.deltaTime * speedRotMedal);
		}
	}
}
