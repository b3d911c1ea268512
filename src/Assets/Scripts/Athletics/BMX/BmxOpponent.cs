/*
 * Moves a rival along x at a constant speed, set so it covers distanceToRide in the objective
 * time. bmxEvent.bonus pushes it back, and each frame it snaps to the terrain height with a
 * raycast. Init resets its position and shows only the medal for the current level.
 */
using UnityEngine;

public class BmxOpponent : MonoBehaviour {
	
	public BMXEvent bmxEvent;
	private MeshCollider landscapeCollider;
	
	public GameObject landscape;
	
	private Vector3 startPosition;
	
	private float speed;
	private float distance = 0;
	
	private float baseDistance = 0;
	
	private float distanceToRide
	{
		get { return BMXVariables.manager.distanceToRide; }
	}
	
	public GameObject[] medalsGO;
	public float speedRotMedal;
	
	public void Init()
	{
		distance = 0;
		baseDistance = 0;
		transform.position = startPosition;
		
		AthleticEventsSetup.EventSetup eventSetup = AthleticEventsSetup.manager.GetEventSetup(EventVariables.manager.eventName);
		
		// For example, 500 units over an objective of 50 gives 10 units per second.
		speed = distanceToRide/AthleticEvent.manager.objective;
		
		for(int i=0;i<medalsGO.Length; ++i)
		{
			medalsGO[i].active = GameManager.manager.Level == i;
		}
	}
	
	void Awake () 
	{
		startPosition = transform.position;
	}
	
	void Start ()
	{
		landscapeCollider = landscape.GetComponent<MeshCollider>();
	}
	
	void Update () 
	{
		baseDistance+=speed*TimeManager.manager.deltaTime;
		// Each bonus unit moves the rival back by one second of travel, and the result is clamped
		// to 0..distanceToRide.
		distance = Mathf.Clamp(baseDistance-bmxEvent.bonus*speed,0,distanceToRide);
		
		
		Vector3 newPos = Vector3.Lerp(transform.position , new Vector3(startPosition.x+distance, transform.position.y, startPosition.z), Time.deltaTime*10);
		
		newPos.x = Mathf.Clamp(newPos.x, startPosition.x, distanceToRide+0.25f);
		
		RaycastHit hit;
		
		bool hasHit = landscapeCollider.Raycast(new Ray(newPos+Vector3.up*20, -Vector3.up), out hit, Mathf.Infinity);
		
		if(hasHit)
		{
			// Keeps the rival 0.25 units above the terrain hit point.
			newPos.y = hit.point.y + 0.25f;
			
		}
		
		transform.position = newPos;
		
		for(int i=0;i<medalsGO.Length; ++i)
		{
			medalsGO[i].transform.RotateAroundLocal(Vector3.up,Time.deltaTime*speedRotMedal);
		}
	}
}
