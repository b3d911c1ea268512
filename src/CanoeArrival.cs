/*
 * Places the arrival graphic as a child turned 180° about y. When a collider whose name contains
 * CANOE enters this trigger, it tells Canoe.manager the run has finished.
 */
using UnityEngine;

public class CanoeArrival : MonoBehaviour {
	
	public void InstantiateGFX()
	{
		//Instantiate the line and align with the player startPos

		GameObject go = Instantiate(MediaManager.manager.GetMedia("ARRIVAL")) as GameObject;
	
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = new Vector3(0,180,0);

	}
	
	void OnTriggerEnter(Collider col)
	{
		if (col.name.ToUpper().Contains("CANOE"))
		{
			Canoe.manager.CanoeHasCrossedArrival();
		}
		
	}
}
