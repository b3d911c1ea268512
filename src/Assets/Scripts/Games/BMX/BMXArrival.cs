using UnityEngine;

public class BMXArrival : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnTriggerEnter(Collider col)
	{
		// Only objects named BMXRIDER, in any case, finish the race, and only while running.
		if(col.name.ToUpper().Contains("BMXRIDER") && BMXRider.manager.step==BMXRider.STEP.run)
		{
			BMXRider.manager.CrossedTheArrivalLine();
		}
	}
}
