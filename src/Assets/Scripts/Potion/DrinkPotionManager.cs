/*
 * Plays a potion-drinking animation over the game. On Start it mutes every other audio source
 * while remembering its volume, disables the UI, spawns the potion animation, bubble particles and
 * a skip label, and schedules its own end. Each frame the background spins with accelerating speed
 * and grows to its original scale. A mouse release or the scheduled timer calls DestroyAnim, which
 * restores the saved volumes, re-enables the UI and tells the loading screen that the animation is
 * over.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrinkPotionManager : MonoBehaviour 
{
	private Transform	background; 
	public  float 		bckgRotSpeed;
	public  float 		bckgRotAcc;
	private Animation	animation;
	private Vector3 	bckgEndScale;
	public  float	 	durationToReachBckgEndScale;
	private float		timeStart;
	private Camera		cameraAnim;
	private GameObject 	bullesGO;
	private List<AUDIO> listAudios = new List<AUDIO>();
	public  float 		musicExplosionTime = 2.25f;
	
	public class AUDIO
	{
		public AudioSource 	audio;
		public bool			enabled;
		public float		volume;
		
		public AUDIO(AudioSource audio, bool enabled, float volume)
		{
			this.audio 		= audio;
			this.enabled 	= enabled;
			this.volume 	= volume;
		}
	}
	
	void InstantiateBulles()
	{
		bullesGO = Instantiate(GlobalMediaManager.manager.GetMedia("POTION_BOOSTER_BULLES")) as GameObject;
		bullesGO.layer = LayerMask.NameToLayer("animPotion");
		foreach(Transform trans in bullesGO.transform)
		{
			trans.gameObject.layer = LayerMask.NameToLayer("animPotion");
		}
		bullesGO.transform.parent 	= animation.transform;
		// A depth of 4 places the bubbles four units in front of the animation camera at the
		// screen centre.
		bullesGO.transform.position = cameraAnim.ScreenToWorldPoint(new Vector3(Screen.width/2f, Screen.height/2f, 4));
	}
	
	void EmitBulles()
	{
		foreach(Transform trans in bullesGO.transform)
		{
			trans.particleEmitter.Emit();
		}
	}
	
	void Start () 
	{
		cameraAnim = GetComponentInChildren<Camera>();
		AudioSource[] audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource audioS in audioSources)
		{
			// Sources on objects sharing this object's name are skipped, so its own music keeps
			// its volume.
			if(!audioS.name.Equals(name))
			{
				listAudios.Add(new AUDIO(audioS, audioS.enabled, audioS.volume));
				audioS.volume = 0;
			}
		}

		// Animation potion lance et Loading
		if ( SoundsManager.manager.isMusicON )
		{
			audio.Play ();
		}

		UIManager.instance.enabled = false ;
		
		GameObject PotionAnim = Instantiate(MediaManager.manager.GetMedia("POTION_ANIM")) as GameObject;
		PotionAnim.transform.parent = transform;
		PotionAnim.transform.localPosition = Vector3.zero;
		PotionAnim.transform.localRotation = Quaternion.Euler(Vector3.zero);

		// The background's authored scale becomes the target, and it starts at zero so Update can
		// grow it.
		background = GameManager.FindChildRecursive(transform, "FondPotion").transform;
		bckgEndScale = background.localScale;
		background.localScale = Vector3.zero;
		
		Animation[] listAnimations = GetComponentsInChildren<Animation>();
		foreach(Animation anim in listAnimations)
		{
			// The first child animation that has clips supplies the length used to time the end.
			if(anim.GetClipCount() > 0)
			{
				animation = anim;
				break;
			}		
		}
		
		InstantiateBulles();
		// The end waits for whichever is longer, the music clip or the animation clip.
		Invoke("DestroyAnim", Mathf.Max(audio.clip.length, animation.clip.length));
		// Bubbles burst at musicExplosionTime seconds, 2.25 by default.
		Invoke("EmitBulles", musicExplosionTime);
		timeStart = Time.time;

		GameObject txtGO = Instantiate(GlobalMediaManager.manager.GetMedia("TEXT")) as GameObject;
		txtGO.layer = LayerMask.NameToLayer("animPotion");
		txtGO.transform.parent = cameraAnim.transform;
		txtGO.transform.localScale = Vector3.one * 0.1f;
		SpriteText sprTxt 		= txtGO.GetComponent<SpriteText>();
		sprTxt.anchor 			= SpriteText.Anchor_Pos.Lower_Right;
		// Viewport x 0.97 and y 0 put the lower-right-anchored label near the bottom-right corner,
		// 2 units in front.
		txtGO.transform.position= cameraAnim.ViewportToWorldPoint(new Vector3(0.97f, 0, 2));
		sprTxt.Text 			= LANG.manager.TEXT("SKIP");
	}
	
	void DestroyAnim()
	{
		foreach(AUDIO audio in listAudios)
		{
			audio.audio.volume = audio.volume;
		}
		
		Destroy(gameObject);
		UIManager.instance.enabled = true ;
		EventLoadingScreen.manager.DrinkPotionAnimHasBeenTerminated() ;
	}
	
	// Update is called once per frame
	void Update () 
	{
		background.Rotate(new Vector3(0, bckgRotSpeed * Time.deltaTime, 0));
		// Spin speed grows linearly by bckgRotAcc per second.
		bckgRotSpeed += bckgRotAcc * Time.deltaTime;
		// The elapsed fraction of durationToReachBckgEndScale, clamped to 1, drives the scale; 0.5
		// s of 2 s gives a quarter of the end scale.
		background.localScale = Vector3.Lerp(Vector3.zero, bckgEndScale, Mathf.Clamp01((Time.time - timeStart)/durationToReachBckgEndScale));
		
		if(Input.GetMouseButtonUp(0))
		{
			// A click release ends the animation before the timer does.
			DestroyAnim();
		}
	}
}
