/*
 * Maps each recycler's prefabName to it during Awake, and forwards NextFree, Init and
 * FreeAllObjects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectRecyclerManagement : MonoBehaviour {
	
	public static ObjectRecyclerManagement manager;
	
	public ObjectRecycler[] recyclers;
	
	Dictionary<string, ObjectRecycler> dicoRecyclers;
	
	public GameObject NextFree(string name)
	{
		return dicoRecyclers[name].NextFree;
	}
	
	void Awake()
	{
		if (!manager)
		{
			manager = this;
		}
		
		dicoRecyclers = new Dictionary<string, ObjectRecycler>();
		foreach(ObjectRecycler ora in recyclers)
		{
			if (ora)
			{
				// Dictionary.Add throws on a duplicate prefabName, and NextFree throws for an
				// unknown name.
				dicoRecyclers.Add(ora.prefabName,ora);
			}
		}
		
	}
	
	public void FreeAllObjects()
	{
		foreach(KeyValuePair<string , ObjectRecycler> keypair in dicoRecyclers)
		{
			keypair.Value.FreeAllObjects();
		}
	}
	
	public void Init()
	{
		foreach(ObjectRecycler ora in recyclers)
		{
			if (ora)
			{
				ora.InitObjectRecycler();
			}
		}		
	}
}
