/*
 * Moves a rival swimmer along the pool at the constant speed that finishes exactly in the
 * objective time, and shows the medal for the current level. Init restores the position captured
 * in Awake and derives that speed; Update advances a clamped distance and eases the x position
 * toward it, folding back at the far wall.
 */
using UnityEngine;

public class SwimmingOpponent : MonoBehaviour 
{
	public float    duration;

	private Vector3 startPosition;
	private float   speed;
	private float   distance;

	

	public GameObject[] medalsGO;
	public float speedRotMedal;
	
	void Awake()
	{
		startPosition  = transform.position;
	}

	public float poolLength
	{
		get
		{
			int intPoolLength = (int)SwimmingVariables.manager.poolLength;
			if (intPoolLength%2==1)
			{
				intPoolLength++;
			}
			return(intPoolLength);
		}
	}
	
	private int nLengthsToSwim
	{
		get//Returns number of pool lengths to swim
		{
			return(AthleticEvent.manager.objectiveSetup!=null?(int)AthleticEvent.manager.objectiveSetup.param1:0);
		}
	}
	
	public void Init()
	{
		distance = 0;
		transform.position = startPosition;
		
		AthleticEventsSetup.EventSetup e = AthleticEventsSetup.manager.GetEventSetup(EventVariables.manager.eventName);
		duration   = AthleticEvent.manager.objective; 
		// Covers the total distance from the start x in the objective time: pool 26, 2 lengths,
		// start x 0 and objective 40 s give 1.3 units per second.
		speed      = (poolLength*nLengthsToSwim-startPosition.x)/duration;

		for(int i = 0; i < medalsGO.Length; i++)
		{
			medalsGO[i].active = GameManager.manager.Level == i; // Desactive all medals except the one who represent the current level
		}
	}

	void Update()
	{
		distance += speed*TimeManager.manager.deltaTime;
		// Clamped 0.2 short of the full race distance.
		distance = Mathf.Clamp(distance,0, nLengthsToSwim*poolLength-0.2f); 

		// For the first 4 s the medal is hidden and the position is not updated, though distance
		// keeps growing, so the opponent then eases forward to catch up.
		if(TimeManager.manager.elapsedTime > 4f)
		{
			if(GameManager.manager.Level < 3)
				medalsGO[GameManager.manager.Level].renderer.enabled = true;
			
			// PingPong folds distance into 0..poolLength: with pool 26, distance 30 targets x 22
			// on the way back; the return length eases at twice the rate.
			if(distance<poolLength) // Première longueur de piscine
			{
				transform.position = Vector3.Lerp(transform.position, new Vector3(Mathf.PingPong(distance, poolLength), startPosition.y, startPosition.z), TimeManager.manager.deltaTime*2);
			}
			else// deuxieme longueur
			{
				transform.position = Vector3.Lerp(transform.position, new Vector3(Mathf.PingPong(distance, poolLength), startPosition.y, startPosition.z), TimeManager.manager.deltaTime*4);
			}
		}
		else
		{
			if(GameManager.manager.Level < 3)
				medalsGO[GameManager.manager.Level].renderer.enabled = false;
		}
		for(int i = 0; i < medalsGO.Length; i++)
		{
			medalsGO[i].transform.RotateAroundLocal(Vector3.up, Time.deltaTime * speedRotMedal);
		}
	}
}
