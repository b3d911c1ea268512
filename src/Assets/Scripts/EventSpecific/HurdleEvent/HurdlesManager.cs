/*
 * Creates the row of hurdles from HurdlesVariables settings, plus a copy of each in a neighbouring
 * lane. It reports how many were hit or jumped, whether all fell, and whether any hurdle remains
 * ahead of a runner. Init can be called again to rebuild, and destroys the previous set first. Hit
 * counts come only from the main-lane Hurdle components' hasBeenHit flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class HurdlesManager : MonoBehaviour {
	
	public static HurdlesManager manager;
	
	public GameObject hurdlePrefab;
	
	List<Hurdle> listHurdles = new List<Hurdle>();
	List<GameObject> listOtherLaneHurdles = new List<GameObject>();
	
	void Awake(){
		if(!manager){
			manager = this;
		}
	}
		
	public int nHurdles{
		get{return (int)HurdlesVariables.manager.nHurdles;}
	}
	
	public float offsetXPosHurdles{
		get{return HurdlesVariables.manager.offsetXPosHurdles;}
	}
	
	public float spaceBetweenHurdles{
		get{return HurdlesVariables.manager.spaceBetweenHurdles;}
	}
	
	public float spaceBetweenLastHurdleAndArrival{
		get{return HurdlesVariables.manager.spaceBetweenLastHurdleAndArrival;}
	}
	
	public float hurdleWidth{
		get{return HurdlesVariables.manager.hurdleWidth;}
	}
	
	public float hurdleHeight{
		get{return HurdlesVariables.manager.hurdleHeight;}
	}
	
	public bool allHurdlesHaveBeenHit{
		// With zero hurdles this is true, since 0 equals 0.
		get{ return nHurdlesHit == listHurdles.Count;}
	}
	
	public int nHurdlesHit{
		get{
			int nHits = 0;
			foreach(Hurdle hurdle in listHurdles){
				if(hurdle.hasBeenHit){
					nHits++;
				}
			}
			return nHits;
		}
	}
	
	public int nHurdlesJumped{
		// Every hurdle not hit counts as jumped, including hurdles not yet reached.
		get{return listHurdles.Count - nHurdlesHit;}
	}
	
	public bool isItPossibleToJump(Runner110Hurdles runner){
		foreach(Hurdle hurdle in listHurdles){
			if(hurdle){
				float dist = hurdle.transform.position.x - runner.transform.position.x;
				// Returns true as soon as any hurdle still present lies strictly ahead of the
				// runner in x; destroyed entries are skipped.
				if(dist > 0) return true;
			}
		}
		return false;
	}
		
	public void Init(){
		// Both lists are filled together in pairs, so checking the main list covers both.
		if(listHurdles.Count > 0){
			foreach(Hurdle hurdle in listHurdles){
				if(hurdle){
					Destroy(hurdle.gameObject);
				}
			}
			listHurdles.Clear();
			foreach(GameObject hurdleGO in listOtherLaneHurdles){
				Destroy(hurdleGO);
			}
			listOtherLaneHurdles.Clear();
		}
		
		for(int i = 0; i<nHurdles; ++i){
			GameObject hurdleGO = Instantiate(hurdlePrefab) as GameObject;
			hurdleGO.transform.localScale = new Vector3(hurdleWidth, hurdleHeight, hurdleGO.transform.localScale.z);
			// Hurdles are spaced along x from offsetXPosHurdles; offset 10 and spacing 5 give x =
			// 10, 15, 20 and so on.
			hurdleGO.transform.position = new Vector3(offsetXPosHurdles + i*spaceBetweenHurdles, 0, 0);
			hurdleGO.transform.parent = transform;
			listHurdles.Add(hurdleGO.GetComponent<Hurdle>());
			
			// The copy is cloned from the hurdle just built and shifted 1.44 along z. It goes only
			// into listOtherLaneHurdles, so it never counts toward hits or jumps.
			hurdleGO = Instantiate(hurdleGO) as GameObject;
			hurdleGO.transform.localPosition += Vector3.forward * 1.44f;
			hurdleGO.transform.parent = transform;
			listOtherLaneHurdles.Add(hurdleGO);
		}
	}
}
