/*
 * Spawns randomly chosen recycled dinosaur objects below the landscape surface and keeps them
 * ahead of the camera. Init lines them up from x = 0 at random gaps. Update replaces a dinosaur
 * once the camera has passed it by more than 17 units. Start must run before Init, because ground
 * lookups use the collider cached there.
 */
using System.Collections.Generic;
using UnityEngine;

public class BMXDinosaureManager : MonoBehaviour {

	public string[] dinosaurePrefabNames;
	
	public int nDinosaures;
	
	public GameObject landscape;
	MeshCollider landscapeCollider;
	
	List<GameObject> listDinosaures = new List<GameObject>();
	
	Vector3 GetPointOnGround(Vector3 pt)
	{
		RaycastHit hit;
		landscapeCollider.Raycast(new Ray(pt + Vector3.up * 20f, -Vector3.up), out hit, Mathf.Infinity);
		
		return hit.point;
	}
	
	GameObject InstantiateDinosaure (float posX)
	{
		GameObject dinosaure = ObjectRecyclerManagement.manager.NextFree (dinosaurePrefabNames [Random.Range(0, dinosaurePrefabNames.Length)]);
		Vector3 pt = GetPointOnGround (new Vector3 (posX, 0, 0));
		// Sinks the dinosaur 3 to 10 units below the ground, since Random.value is in [0, 1].
		pt.y -= 3f + Random.value*7;
		pt.z = -1.8f;

		dinosaure.transform.position = pt;
		dinosaure.transform.eulerAngles = new Vector3 (0, 0, Random.value*360);

		return dinosaure;
	}
	
	public void Init ()
	{
		listDinosaures.Clear ();
		float posX = 0;
		for (int i = 0; i < nDinosaures; i ++)
		{
			GameObject dino = InstantiateDinosaure (posX);
			// Gap of 4 to 8 units; Random.value 0.5 gives 6.
			posX += 4f + Random.value*4f;
			
			listDinosaures.Add (dino);
		}
	}
	
	// Use this for initialization
	void Start () 
	{	
		landscapeCollider = landscape.GetComponent<MeshCollider>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		for(int i=0; i<listDinosaures.Count;i++)
		{
			GameObject dino = listDinosaures[i];
			
			if (Camera.main.transform.position.x - dino.transform.position.x > 17f)
			{
				dino.SetActiveRecursively (false);
				
				listDinosaures[i] = InstantiateDinosaure(Camera.main.transform.position.x + 17f);
				// Recycles at most one dinosaur per frame.
				break;
			}
		}
	}
}
