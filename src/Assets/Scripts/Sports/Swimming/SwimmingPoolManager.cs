/*
 * Builds the pool scene from named media: end pieces, middle segments with coloured buoys, plots,
 * flags, banners, photographers and a row of spectators. Init rebuilds it through CreatePool,
 * which first destroys every object kept from an earlier build; InstantiateGFX does nothing. The
 * pool length is the configured one truncated and rounded up to even, because the middle is tiled
 * with two-unit segments between the end pieces.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwimmingPoolManager : MonoBehaviour 
{
	public string[] spectatorPrefabNames;
	
	public float spectatorsInitPosX;
	
	
	public Transform poolLimitRight;

	private GameObject                 photographersGFX;
	private GameObject                 poolRightGFX;
	private GameObject                 poolLeftGFX;
	private List<GameObject>           listPlotsGFX         = new List<GameObject>();
	private List<GameObject>           listPoolMiddleGFX    = new List<GameObject>();
	private List<GameObject>           listFlagsGFX         = new List<GameObject>();
	private List<GameObject>           listSpectatorsGFX    = new List<GameObject>();
	public float distanceBetweenPlots;
	public float distanceBetweenFlags;
	public float distanceBuoyColor1;
	public Material buoyColor1;
	public Material buoyColor2;
	
	public float distanceBetweenOriflammes;
	private List<GameObject>           listOriflammes       = new List<GameObject>();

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
	
	/// <summary>
	/// Lays spectator sprites edge to edge along x from spectatorsInitPosX while the running
	/// position is below poolLength - 2. Prefab indices are drawn like a bag: each is removed once
	/// used and the bag refills when empty, and a redraw avoids the previous index while more than
	/// one remains, so with two or more names each appears once per round and none twice in a row.
	/// With no names, indexing the empty list throws.
	/// </summary>
	private void InstantiateSpectators()
	{
		List<int> indicesLeft = new List<int>();
		for(int i=0; i<spectatorPrefabNames.Length; ++i)
		{
			indicesLeft.Add(i);
		}
		
		GameObject spectatorInstantiated;
		float distancePosX = spectatorsInitPosX;
		float triedIndex = -1;
		int indexSpriteToInstantiate;
		while(distancePosX<poolLength-2)
		{
			do
			{
				indexSpriteToInstantiate = indicesLeft[Random.Range(0,indicesLeft.Count)];
			}
			while(indexSpriteToInstantiate == triedIndex && indicesLeft.Count > 1);
			
			indicesLeft.Remove(indexSpriteToInstantiate);
			triedIndex = indexSpriteToInstantiate;
			if(indicesLeft.Count==0)
			{
				for(int i=0; i<spectatorPrefabNames.Length; ++i)
				{
					indicesLeft.Add(i);
				}
			}
			
			spectatorInstantiated = Instantiate(MediaManager.manager.GetMedia(spectatorPrefabNames[indexSpriteToInstantiate])) as GameObject;
			PackedSprite spr = spectatorInstantiated.GetComponent<PackedSprite>();
			// Advance half the scaled width to centre this sprite, then the other half plus a
			// random 0 or 3 unit gap.
			distancePosX+=(spr.width*(spectatorInstantiated.transform.localScale.x))/2;
			spectatorInstantiated.transform.position = new Vector3(distancePosX, spectatorInstantiated.transform.position.y, spectatorInstantiated.transform.position.z);
			distancePosX+=(spr.width*(spectatorInstantiated.transform.localScale.x))/2+((Random.value>0.5f)?3:0);
			listSpectatorsGFX.Add(spectatorInstantiated);
		}
	}

	private void CreatePool()
	{
		Destroy(poolLeftGFX);
		Destroy(poolRightGFX);
		Destroy (photographersGFX);
		foreach(GameObject go in listPoolMiddleGFX)
		{
			Destroy(go);
		}
		listPoolMiddleGFX.Clear();
		
		foreach(GameObject go in listPlotsGFX)
		{
			Destroy(go);
		}
		listPlotsGFX.Clear();
		
		foreach(GameObject go in listFlagsGFX)
		{
			Destroy(go);
		}
		listFlagsGFX.Clear();
		
		foreach(GameObject go in listSpectatorsGFX)
		{
			Destroy(go);
		}
		listSpectatorsGFX.Clear();
		
		foreach(GameObject go in listOriflammes)
		{
			Destroy(go);
		}
		listOriflammes.Clear();
		
		// Three plots at z = -distanceBetweenPlots, 0 and +distanceBetweenPlots.
		for(int i=0; i<3; ++i)
		{
			GameObject plotGO = Instantiate(MediaManager.manager.GetMedia("PLOT")) as GameObject;
			plotGO.transform.position = new Vector3(plotGO.transform.position.x, plotGO.transform.position.y, distanceBetweenPlots*(i-1));
			listPlotsGFX.Add(plotGO);
		}
		poolLeftGFX = Instantiate(MediaManager.manager.GetMedia("POOL_LEFT")) as GameObject;
		poolRightGFX = Instantiate(MediaManager.manager.GetMedia("POOL_RIGHT")) as GameObject;
		poolRightGFX.transform.position = poolLeftGFX.transform.position + Vector3.right*poolLength;
		poolLimitRight.position = poolRightGFX.transform.position + Vector3.right * 0.5f;
		
		// Segments are 2 units long and fill the space between the ends: pool 26 gives 12 segments
		// at x offsets 2 to 24.
		int nPoolMiddle = ((int)poolLength-2)/2;
		for(int i=0; i<nPoolMiddle; ++i)
		{
			GameObject poolMiddleGO = Instantiate(MediaManager.manager.GetMedia("POOL_MIDDLE")) as GameObject;
			poolMiddleGO.transform.position = poolLeftGFX.transform.position + Vector3.right*2*(1+i);
			
			// Segments within distanceBuoyColor1 of either end get buoyColor1: with pool 26 and
			// distance 5, those at 2, 4, 22 and 24; the rest get buoyColor2.
			if(2*(i+1)<distanceBuoyColor1 || 2*(i+1)>poolLength-distanceBuoyColor1)
			{
				foreach(Transform t in poolMiddleGO.transform)
				{
					t.renderer.material = buoyColor1;
				}
			}
			else
			{
				foreach(Transform t in poolMiddleGO.transform)
				{
					t.renderer.material = buoyColor2;
				}
			}
			listPoolMiddleGFX.Add(poolMiddleGO);
		}
		
		// Count is truncated so flags end before the last 2 units: pool 26 and spacing 5 give 24 /
		// 5 = 4 flags at 5, 10, 15 and 20 from the left end.
		int nFlags = (int)(((int)poolLength-2)/distanceBetweenFlags);
		for(int i=0; i<nFlags; ++i)
		{
			GameObject flagsGO = Instantiate(MediaManager.manager.GetMedia("FLAGS")) as GameObject;
			flagsGO.transform.position = new Vector3(poolLeftGFX.transform.position.x + (i+1)*distanceBetweenFlags, flagsGO.transform.position.y, flagsGO.transform.position.z);
			listFlagsGFX.Add(flagsGO);
		}
		
		int nOriflammes = (int)(((int)poolLength-2)/distanceBetweenOriflammes);
		for(int i=0; i<nOriflammes; ++i)
		{
			GameObject flagsGO = Instantiate(MediaManager.manager.GetMedia("ORIFLAMME")) as GameObject;
			flagsGO.transform.position = new Vector3(poolLeftGFX.transform.position.x + (i+1)*distanceBetweenOriflammes, 0.4f , 8f);
			flagsGO.transform.eulerAngles = new Vector3(270f,270f,0f);
			listOriflammes.Add(flagsGO);
		}
		
		photographersGFX = Instantiate(MediaManager.manager.GetMedia("PHOTOGRAPHERS")) as GameObject;
		
		InstantiateSpectators();
	}
	
	
	public void Init()
	{
		CreatePool();
	}
	
	public void InstantiateGFX()
	{
		
	}

}
