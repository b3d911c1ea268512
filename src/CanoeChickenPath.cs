/*
 * Moves a chicken ahead of the canoe along the path's chicken stands and whistles while the canoe
 * is out of bounds. Init takes the stands from the path manager, resets the pose and restarts the
 * Animate coroutine. That coroutine flies to each stand in turn and waits there for the canoe to
 * approach. InstantiateGFX must run before Init, since Animate uses the animation and particle
 * emitter it finds.
 */
using UnityEngine;
using System.Collections;

public class CanoeChickenPath : MonoBehaviour {

	public static CanoeChickenPath manager;
	
	private float lastTimeWhistles;
	public float durationBetweenWhistles;
	
	
	private float flySpeed
	{
		get {return Canoe.manager.chickenSpeed;}
	}
	
	
	public Transform enemyTarget;
	public float radiusEscape;
	public float flySpeedRotate;
	public float flyHeight;
	
	private Transform[] landingSpots;
	
	public string clipAnimChickenFly;
	public string clipAnimChickenIdle;
	public string clipAnimChickenFoul;
	
	private Animation animationChicken;
	private int indexSpot;
	
	private Vector3 startPosition;
	private Quaternion startRotation;
	
	private GameObject chickenGfxGO;
	
	void Awake()
	{
		if (!manager) manager = this;
	}
	
	/// <summary>
	/// Zeroing the timer makes the next out-of-path call whistle at once; while the canoe stays
	/// outside, whistles come at least durationBetweenWhistles apart.
	/// </summary>
	public void CanoeIsInsidePath()
	{
		lastTimeWhistles = 0;
	}
	
	public void CanoeIsOutsidePath()
	{
		if(Time.time - lastTimeWhistles > durationBetweenWhistles)
		{
			lastTimeWhistles = Time.time;
			AthleticEvent.manager.PlaySound("CHICKEN_WHISTLE",0);
		}
	}
	
	void SetOrientation()
	{
		transform.LookAt(enemyTarget);
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
	}
	
	float horizDistanceToTarget
	{
		get
		{
			Vector3 v = enemyTarget.position - transform.position;
			v.y = 0;
			return v.magnitude;
		}
	}
	
	ParticleEmitter plumesEmitter;
	/// <summary>
	/// The loop runs at least once, so landingSpots must hold at least one stand. Each flight takes
	/// distance divided by flySpeed. Height follows 4k(1−k), which is 0 at both ends and 1 at k =
	/// 0.5, scaled by flyHeight; for example, k = 0.25 gives 0.75. The heading turns toward the
	/// flight line at flySpeedRotate degrees per second.
	/// </summary>
	IEnumerator Animate()
	{	do
		{
			plumesEmitter.emit = true;
			
			animationChicken.CrossFade(clipAnimChickenFly);
			
			if(audio) audio.Play();
			
			Vector3 initPos = transform.position;
			Vector3 targetPos = landingSpots[indexSpot].position;
		
			float travelDuration = (transform.position-targetPos).magnitude / flySpeed;
			
			float elapsedTime = 0f;
		
		
			while(elapsedTime < travelDuration)
			{
				float k = elapsedTime / travelDuration;
				
				transform.position = Vector3.Lerp(initPos,targetPos,k) + Vector3.up * flyHeight * (-4 * k * k + 4 * k);
				
				transform.LookAt(transform.position +
													Vector3.RotateTowards(transform.forward,
																		(targetPos-initPos).normalized,
																		flySpeedRotate * Mathf.PI/180*Time.deltaTime,
																		float.PositiveInfinity));
				elapsedTime +=Time.deltaTime;
				yield return null;
			}
			
			
			
		
			transform.position = landingSpots[indexSpot].position;
			animationChicken.CrossFade(clipAnimChickenIdle);
			plumesEmitter.emit = false;
			
			if(audio) audio.Stop();
			
			// Waits until the canoe is within radiusEscape either horizontally or along z alone,
			// facing it meanwhile.
			while(horizDistanceToTarget> radiusEscape 
						&& Mathf.Abs((transform.position - enemyTarget.position).z)> radiusEscape
					)
			{
				SetOrientation();
				yield return null;
			}
			
			AthleticEvent.manager.PlaySound("CHICKEN_JUMP",0);
			
			indexSpot++;
		}while(indexSpot < landingSpots.Length);
		
		yield return null;
	}

	void Start()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
		
		// The audio source exists only with sound on, which is why every use is guarded by if
		// (audio).
		if (SoundsManager.manager.isSoundON)
		{
			gameObject.AddComponent<AudioSource>();
			
			audio.loop = true;
			audio.playOnAwake = false;
			audio.maxDistance = 50;
			audio.rolloffMode = AudioRolloffMode.Linear;
		}
	}
	
	public void Init()
	{
		landingSpots = CanoeSlalomPathManager.manager.chickenStands;
		
		transform.position = startPosition;
		transform.rotation = startRotation;
		
		indexSpot = 0;
		// Stopping by name works because the coroutine is also started by name, so a repeated Init
		// restarts the flight from the first stand.
		StopCoroutine("Animate");
		StartCoroutine("Animate");
	}
	
	public void InstantiateGFX()
	{
		
		chickenGfxGO = Instantiate(MediaManager.manager.GetMedia("CHICKEN")) as GameObject;
		chickenGfxGO.transform.parent = transform;
		chickenGfxGO.transform.localPosition = Vector3.zero;
		chickenGfxGO.transform.localEulerAngles = Vector3.zero;	
		
		animationChicken = chickenGfxGO.GetComponent<Animation>();
		
		// Layer 1 lets the foul clip play over the fly and idle clips.
		animationChicken[clipAnimChickenFoul].layer = 1;
		
		plumesEmitter = chickenGfxGO.GetComponentInChildren<ParticleEmitter>();
		
		if(audio)    audio.clip = MediaManager.manager.GetMediaAudio("CHICKEN_FLYING2");

	}
}
