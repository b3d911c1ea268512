/*
 * Pools GameObjects, taken from a prefab or from media looked up by prefabName. InitObjectRecycler
 * destroys any earlier pool and builds ntotalObjectsAtStart inactive copies. NextFree hands out
 * the first inactive object and grows the pool when none is left. Freeing an object only
 * deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ObjectRecycler : MonoBehaviour
{
	List<GameObject> objectList;
	public string prefabName;
	public GameObject prefabToRecycle ;
	public int ntotalObjectsAtStart;
	/// <summary>
	/// Suffix for instance names. It grows with each new instance and resets in InitObjectRecycler.
	/// </summary>
	private int counter =0;
	
	public delegate void ObjectRecyclerChangedEventHandler(int available, int total);
    public event ObjectRecyclerChangedEventHandler onObjectRecylerChanged;
	
	public void InitObjectRecycler()
	{
		counter = 0;
		
		// Destroying the old objects lets InitObjectRecycler run more than once.
		if (objectList!= null)
		{
			foreach(GameObject go in objectList)
			{
				Destroy(go);
			}
		}
		objectList = new List<GameObject>(ntotalObjectsAtStart);
		
		for (int i = 0; i < ntotalObjectsAtStart; i++)
		{
			GameObject pGo;
			// Uses prefabToRecycle if set; otherwise the object comes from MediaManager by
			// prefabName.
			if (prefabToRecycle)
			{
				pGo = Instantiate(prefabToRecycle) as GameObject;
				pGo.name = prefabToRecycle.name + "_" + counter;
			}
			else
			{
				pGo = Instantiate(MediaManager.manager.GetMedia(prefabName)) as GameObject;
				pGo.name = MediaManager.manager.GetMedia(prefabName).name + "_" + counter;
			}
			
			pGo.gameObject.SetActiveRecursively(false);
			counter ++;

			objectList.Add(pGo);
		}
	}
	
	//call the event
	void InfoChangedEvent()
	{
        if (onObjectRecylerChanged != null)
		{
			// Inactive objects count as available.
			IEnumerable<GameObject> notUsedGO = objectList.Where(item => item.active == false);
			
            onObjectRecylerChanged(notUsedGO.Count(),objectList.Count);
		}
	}
	public GameObject NextFree
	{
		get{	
			// get the "non active GO"
			IEnumerable<GameObject> notUsedGO = objectList.Where(item => item.active == false);
			// The result is null when every pooled object is active, and a new instance is then
			// added.
			GameObject nextObject = notUsedGO.FirstOrDefault();
			
			if (nextObject == null)
			{
				if (prefabToRecycle)
				{
					nextObject = Instantiate(prefabToRecycle) as GameObject;
					nextObject.name = prefabToRecycle.name + "_" + counter;
				}
				else
				{
					nextObject = Instantiate(MediaManager.manager.GetMedia(prefabName)) as GameObject;
					nextObject.name = MediaManager.manager.GetMedia(prefabName).name + "_" + counter;
				}
				counter++;
				
				objectList.Add(nextObject);
			}
			// Activating the object here stops the next call from returning it again.
			nextObject.SetActiveRecursively(true);
			return nextObject;	
		}
	}
	
	public void FreeAllObjects()
	{
		foreach(GameObject go in objectList)
		{
			// Skips entries that have been destroyed.
			if (go)
				FreeObject(go);
		}
	}
	public void FreeObject(GameObject objectToFree)
	{
		objectToFree.gameObject.SetActiveRecursively(false);
	}
}
