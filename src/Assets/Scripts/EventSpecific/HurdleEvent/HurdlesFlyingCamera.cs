/*
 * Camera rig that follows the target along x, ramping its follow strength up over the first two
 * seconds of elapsed time. Once graphics are loaded it keeps the "objectif" object aimed at the
 * target, and it can pop a random text reaction above itself with a matching sound. The first
 * instance to wake becomes the static manager.
 */
using UnityEngine;

public class HurdlesFlyingCamera : MonoBehaviour {
	
	public static HurdlesFlyingCamera manager;
	
	Vector3 initPos;
	
	public Transform target;
	
	Transform objective;
	
	public float trackLength {
		get {return HurdlesVariables.manager.offsetXPosHurdles 
					+ ((int) (HurdlesVariables.manager.nHurdles -1)) * HurdlesVariables.manager.spaceBetweenHurdles 
					+ HurdlesVariables.manager.spaceBetweenLastHurdleAndArrival;}
	}
	
	void Awake(){
		initPos = transform.position;
		
		if(!manager){
			manager = this;
		}
	}
	
	void Update(){
		if(objective){
			objective.LookAt(target);
		}
		
		if(TimeManager.manager){
			// k goes from 0 to 1 over 2 seconds of elapsed time, so the camera barely moves at the
			// start and then follows at a lerp rate of deltaTime*5.
			float k = Mathf.Clamp01( TimeManager.manager.elapsedTime / 2);
			
			Vector3 wantedPos = Vector3.Lerp(transform.position,
								new Vector3(
									Mathf.Clamp(target.position.x + 4,
	                   					initPos.x,
										trackLength - 2),
									transform.position.y,
									transform.position.z),
								TimeManager.manager.deltaTime*k*5);
			
			transform.position = wantedPos;
				
		}
		
	}
	
	public void Init(){
		transform.position = initPos;
	}
	
	public void InstantiateGFX(){
		GameObject go = Instantiate(MediaManager.manager.GetMedia("FLYING_CAMERA")) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		
		// objective stays null until this runs, so Update skips the LookAt before graphics exist.
		objective = GameObject.Find("objectif").transform;
	}
	
	public void InstantiateSmiley(){
		// The integer Random.Range excludes its upper bound, giving 1 to 3. The same number picks
		// both the text and the CAMERA sound.
		int mediaNumber = Random.Range(1, 4);
		
		GameObject go = Instantiate(GlobalMediaManager.manager.GetMedia("TEXT")) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.up * 1.2f;
		go.transform.localScale = Vector3.one * 0.5f;
		go.layer = LayerMask.NameToLayer("Default");
		
		switch(mediaNumber){
		case 1 : go.GetComponent<SpriteText>().Text = "O-(";
			break;
		case 2 : go.GetComponent<SpriteText>().Text = "???";
			break;
		case 3 : go.GetComponent<SpriteText>().Text = "!!!";
			break;
		}
		
		AthleticEvent.manager.PlaySound(MediaManager.manager.GetMediaAudio("CAMERA" + mediaNumber));
	}
}
