using System.Collections.Generic;
using UnityEngine;

public class BMXEnvironmentManager : MonoBehaviour {

	public static BMXEnvironmentManager manager;
	public float elementWidth;
	public int nElementsToDisplay;
	public float offsetX;
	
	GameObject fencesFlagsGO;
	Vector3 fencesFlagsInitPos;
	
	List<GameObject> listElements = new List<GameObject>();
	
	float distanceToRide { get { return BMXVariables.manager.distanceToRide; } }
	
	bool bigJumpDone;
	
	void Awake()
	{
		if (!manager)
		{
			manager = this;
		}
	}
	
	// Initial set of elements
	public void Init () 
	{
		listElements.Clear ();
		bigJumpDone = false;
		
		float xPos = AthleticEvent.manager.cameraAnimGO.transform.position.x - (nElementsToDisplay - 1) * elementWidth / 2 + offsetX;
		
		for (int i = 0; i < nElementsToDisplay; i ++)
		{
			GameObject go = ObjectRecyclerManagement.manager.NextFree("ENVIRONMENT_ELEMENT");
			if (listElements.Count == 0)
				go.transform.position = new Vector3(xPos + i * elementWidth, go.transform.position.y, go.transform.position.z);
			else
				go.transform.position = listElements[listElements.Count - 1].transform.position + listElements[listElements.Count - 1].transform.right * elementWidth;
				
			listElements.Add(go);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (listElements.Count > 0)
		{
			// Is the first element too far behind the camera ?
			if (Camera.main.transform.position.x - listElements[0].transform.position.x > 3f * elementWidth)
			{
				// Do a big jump ? 
				if (Camera.main.transform.position.x > elementWidth*2 && !bigJumpDone)
				{
					// Only one big jump per race
					listElements[0].transform.position = listElements[listElements.Count - 1].transform.position + Vector3.right * (distanceToRide - 3f * elementWidth);
					bigJumpDone = true;
				}
				else
				{					
					// Update its position to make it be in front of the camera instead of behind
					listElements[0].transform.position = listElements[listElements.Count - 1].transform.position + Vector3.right * elementWidth;
				}
				
				listElements.Add(listElements[0]);
				listElements.RemoveAt(0);
			}
		}
	}
}
