/*
 * Drives a boxing opponent as a timer-driven state machine held in step. InstantiateGFX builds the
 * model and caches the animation, colliders and per-attack timing. Init then starts a loop in
 * which PlayIdle schedules PlayAttack, and PlayAttack schedules Attack and PlayIdle, all through
 * Invoke. Callers break into the loop with BoxerIsAttacking when a punch lands,
 * AttackHasBeenBlocked on a guard, and EndAction, KO or Victory to finish; each of these calls
 * CancelInvoke first so no pending step of the old loop fires later. Attacks shorten as nHits
 * grows, and most tuning values are read live from BoxeVariables.manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxerOpponent : MonoBehaviour
{
	/// <summary>
	/// idle waits for the next attack, attack1 is the wind-up, attack2 is the hitting phase read by
	/// isHitting, tired follows enough blocked hits, and stun, ko, victory and end are set by the
	/// hit and finishing methods.
	/// </summary>
	public enum STEP {idle, attack1,attack2, attacked, tired, stun, ko, victory, end };
	[HideInInspector]public STEP step;
	/// <summary>
	/// Counts blocks since the last tired phase; AttackHasBeenBlocked resets it to 0 once it
	/// reaches the threshold.
	/// </summary>
	[HideInInspector]public int nHitsBlocked = 0;
	/// <summary>
	/// Punches taken so far; PlayAttack uses it to shorten attacks.
	/// </summary>
	[HideInInspector]public int nHits = 0;

	/// <summary>
	/// Timing for one attack clip: inspector fields hold seconds, and the hidden Rel fields are
	/// those seconds divided by the clip length, filled in by InstantiateGFX.
	/// </summary>
	[System.Serializable]
	public class ATTACK_ANIM
	{
		public string animName;
		public float animRefSpeed;
		[HideInInspector]public float length;
		public float coldLength;
		[HideInInspector]public float coldRelLength;
		public float hitStart;
		[HideInInspector]public float hitRelStart;
		public float hitLength;
		[HideInInspector]public float hitRelLength;
		[HideInInspector]public float hotLength;
		[HideInInspector]public float hotRelLength;
		public bool canBeBoxedWhileAttacking;
		public float maxLength;
		public float minLength;
		
		public int hitZoneIndex;
		public string cameraMoveWhenHit;
		
		/// <summary>
		/// Maps progress 0..1 to a duration, 0 giving maxLength and 1 giving minLength; e.g. min
		/// 0.6, max 1.0 and relTime 0.5 give 0.8 seconds.
		/// </summary>
		public float AnimLength(float relTime)
		{
			return Mathf.Lerp(minLength,maxLength,1f- relTime);
		}
	}

	/// <summary>
	/// Set to null while idle, hit or stunned.
	/// </summary>
	public ATTACK_ANIM currAttack; //Current Attack Parameters
	public List<ATTACK_ANIM> listAttacks = new List<ATTACK_ANIM> ();//Available Attacks Parameters


	private float oppFirstIdleDuration
	{
		get{
			return BoxeVariables.manager.oppFirstIdleDuration;
		}
	}
	private float oppIdleRefDuration{   get{return BoxeVariables.manager.oppIdleRefDuration;} } //Boxeur oppent temps entre deux attaques
	private float oppIdleRelRandDuration{  get{return BoxeVariables.manager.oppIdleRelRandDuration;} } //Boxeur oppent temps entre deux attaques random 

	/// <summary>
	/// Random wait around oppIdleRefDuration by up to plus or minus oppIdleRelRandDuration of it;
	/// e.g. 2 s and 0.25 give anything from 1.5 to 2.5 s. Each read draws a new value.
	/// </summary>
	public float idleLength{ get{return oppIdleRefDuration*(1f+(Random.value-0.5f)*2f*oppIdleRelRandDuration);} }
	
	private float uppercutMaxLength{ get{return BoxeVariables.manager.uppercutMaxLength;} } 
	private float directMaxLength{   get{return BoxeVariables.manager.directMaxLength;} } 
	private float rightHookMaxLength{   get{return BoxeVariables.manager.rightHookMaxLength;} } 
	private float leftHookMaxLength{   get{return BoxeVariables.manager.leftHookMaxLength;} } 
	private float uppercutMinLength{  get{return BoxeVariables.manager.uppercutMinLength;} } 
	private float directMinLength{    get{return BoxeVariables.manager.directMinLength;} } 
	private float rightHookMinLength{  get{return BoxeVariables.manager.rightHookMinLength;} } 
	private float leftHookMinLength{   get{return BoxeVariables.manager.leftHookMinLength;} } 
	private float rightHookNoProtectMaxLength{  get{return BoxeVariables.manager.rightHookNoProtectMaxLength;} } 
	private float leftHookNoProtectMaxLength{   get{return BoxeVariables.manager.leftHookNoProtectMaxLength;} } 
	private float rightHookNoProtectMinLength{  get{return BoxeVariables.manager.rightHookNoProtectMinLength;} } 
	private float leftHookNoProtectMinLength{   get{return BoxeVariables.manager.leftHookNoProtectMinLength;} } 
	
	private int nHitsMinLengthReached{   get{return (int)BoxeVariables.manager.nHitsMinLengthReached;} } 
	private int nHitsBlockedBeforeBreathless{  get{return (int)BoxeVariables.manager.nHitsBlockedBeforeBreathless;} } 
	private float durationBreathless{  get{return BoxeVariables.manager.durationBreathless;} } 
	private float oppCoefHitsObjectiveToGetStun{   get{return BoxeVariables.manager.oppCoefHitsObjectiveToGetStun;} } 
	
	private Animation animationBoxerOpp;
	private GameObject boxerOppGfxGO;
	
	private SphereCollider boxerHeadSphereCollider;//Collider used to tap on boxer's head

	public string boxerHeadSphereColliderName;
	
	public string clipAnimIdle;
	public string clipAnimHitFromRight;
	public string clipAnimHitFromLeft;
	public string clipAnimHitBreathlessFromRight;
	public string clipAnimHitBreathlessFromLeft;
	public string clipAnimBreathlessIdle;
	public string clipAnimStunIdle;
	public string clipAnimStunHitFromRight;
	public string clipAnimStunHitFromLeft;
	public string clipAnimKO;
	public string clipAnimVictory;
	
	public string rightGloveName;
	public string leftGloveName;
	
	public Material[] gloveMaterials;
	
	public Vector3 boxerOppGfxLocalPos;
	public Vector3 boxerOppGfxLocalEuler;
	
	public string headName;
	[HideInInspector]
	public GameObject headGO;
	
	
	public Vector3 headLocalPosInstantiateParticles;
	
	public string birdRefPosName1;
	public string birdRefPosName2;
	
	public float birdRadius;
	public int birdN;
	public float birdRotSpeed;
	
	GameObject birdRefGO1;
	GameObject birdRefGO2;
	
	int nAttacks;

	public bool canBeBoxed;

	public string refTapPointName;
	GameObject refTapPointGO;
	/// <summary>
	/// Null until InstantiateGFX has found the tap point.
	/// </summary>
	public Transform refTapPoint
	{
		get{
			if (refTapPointGO)
			{
				return refTapPointGO.transform;
			}
			else
			{
				return null;
			}
		}
	}

	/// <summary>
	/// True from the Attack callback until PlayIdle or a landed punch changes step.
	/// </summary>
	public bool isHitting
	{
		get{
			return step == STEP.attack2;
		}
	}

	bool stunSndHasBeenPlayed;//Flag just to perform the stun sound only ONE time

	private ParticleEmitter headHitparticlesEmitter; //Hit particles instantiated at the boxer's head

	private Material hitMaterial; //Material used to change the boxer appearance when being hit
	public string hitMaterialParentName;
	private List<SkinnedMeshRenderer> listSkinnedMeshRenderers = new List<SkinnedMeshRenderer>();//SkinMeshRenderers of boxer component modified2 when being hit
	

	/// <summary>
	/// Builds two rings of birdN birds, one under each reference object, evenly spaced on a circle
	/// of birdRadius in the local YZ plane; the second ring is shifted by half a spacing, so with
	/// birdN 4 the first sits at 0, 90, 180 and 270 degrees and the second at 45, 135, 225 and 315.
	/// Each call adds new birds.
	/// </summary>
	private void InstantiateBirds()
	{
		birdRefGO1 = GameObject.Find(birdRefPosName1);
		birdRefGO2 = GameObject.Find(birdRefPosName2);
		
		for (int i=0;i<birdN;++i)
		{
			float angle = i*Mathf.PI*2f/birdN;
			
			GameObject birdGO = Instantiate(MediaManager.manager.GetMedia("BIRD"))as GameObject;
			birdGO.transform.parent = birdRefGO1.transform;
			birdGO.transform.localScale *=0.05f;
			birdGO.transform.localPosition = (new Vector3(0f, Mathf.Cos(angle),Mathf.Sin(angle)))*birdRadius;
			
			birdGO = Instantiate(MediaManager.manager.GetMedia("BIRD"))as GameObject;
			birdGO.transform.parent = birdRefGO2.transform;
			birdGO.transform.localScale *=0.05f;
			birdGO.transform.localPosition = new Vector3(0f, Mathf.Cos(angle+Mathf.PI/birdN),Mathf.Sin(angle+Mathf.PI/birdN))*birdRadius;
		}
	}
	
	/// <summary>
	/// Spins the bird rings in opposite directions about their local X axis, the normal of the
	/// plane the birds were placed in, and keeps every bird facing the main camera.
	/// </summary>
	void Update()
	{
		if (birdRefGO1)
		{
			birdRefGO1.transform.RotateAround(birdRefGO1.transform.position, birdRefGO1.transform.right, Time.deltaTime*birdRotSpeed);

			foreach (Transform child in  birdRefGO1.transform)
			{
				child.LookAt(Camera.main.transform);
			}
		}

		if (birdRefGO2)
		{
			birdRefGO2.transform.RotateAround(birdRefGO2.transform.position, birdRefGO2.transform.right, -Time.deltaTime*birdRotSpeed);

			foreach (Transform child in  birdRefGO2.transform)
			{
				child.LookAt(Camera.main.transform);
			}
		}



		// The hit tint grows with the player's score: score 6, objective 20 and coefficient 0.5
		// give 6/10 = 0.6, clamped to 0..1 and fed to the shader's _Blend.
		float coef = Mathf.Clamp01(BoxeManager.manager.scoreBoxer/(AthleticEvent.manager.objective*oppCoefHitsObjectiveToGetStun) );

		if (hitMaterial && listSkinnedMeshRenderers.Count>0)
		{
			hitMaterial.SetFloat("_Blend", coef);
			
			// All collected renderers get the one hitMaterial object, so one SetFloat drives all
			// of them.
			foreach (SkinnedMeshRenderer smr in listSkinnedMeshRenderers)
			{
				smr.material =  hitMaterial;
			}
		}
	}
	
	/// <summary>
	/// Ends the bout for this boxer: a stunned opponent falls instead; otherwise step becomes end
	/// and the pose depends on the objective and the scores.
	/// </summary>
	public void EndAction()
	{
		CancelInvoke();

		if (step == STEP.stun)
		{
			KO();
			return;
		}


		step = STEP.end;
		
		if (AthleticEvent.manager.objectiveIsReached)
		{
			animationBoxerOpp.CrossFade(clipAnimBreathlessIdle);
			
		}
		else
		{
			// A tie shows idle, not victory.
			if (BoxeManager.manager.scoreOpponent > BoxeManager.manager.scoreBoxer)
			{
				animationBoxerOpp.CrossFade(clipAnimVictory);
			}
			else
			{
				animationBoxerOpp.CrossFade(clipAnimIdle);
			}
		}
	}
	
	public void KO()
	{
		// Cancels pending callbacks so no queued idle or attack overrides the fall animation.
		CancelInvoke();

		step = STEP.ko;
		AthleticEvent.manager.PlaySound("FALL2");
		animationBoxerOpp.CrossFade(clipAnimKO);
	}

	public void Victory()
	{
		CancelInvoke();
		
		step = STEP.victory;
		animationBoxerOpp.CrossFade(clipAnimVictory);
	}

	/// <summary>
	/// Casts a ray from the main camera through the screen point against the head sphere alone, so
	/// other colliders in the way are ignored.
	/// </summary>
	public bool HeadHasBeenTapped(Vector2 fingerPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(fingerPos);
		RaycastHit hit;
		return boxerHeadSphereCollider.Raycast(ray,out hit,Mathf.Infinity);
	}
	
	public Vector3 headColliderCenterWorldPos
	{
		get{return boxerHeadSphereCollider.transform.TransformPoint(boxerHeadSphereCollider.center);}
	}
	
	/// <summary>
	/// Handles a landed punch and returns how long the reaction lasts: the length of the chosen hit
	/// clip, or 0 when side matches neither case. Cancelling every pending callback lets a punch
	/// interrupt an attack at any phase, including an open boxing window.
	/// </summary>
	public float BoxerIsAttacking(Boxer.SIDE side, bool stun)
	{
		nHits++;

		Debug.Log("BoxerIsAttacking stun = "+stun+"   step = "+step);
		float stopDuration = 0f;
		
		canBeBoxed = false;
		currAttack = null;
		
		//cancel planned Idle
		CancelInvoke();
		
		headHitparticlesEmitter.Emit();

		switch (side)
		{

			case Boxer.SIDE.left:
				
				// Clip choice depends on the current step: tired uses the breathless hit, stun
				// replays the stun hit and stays stunned, anything else uses the normal hit.
				if (step == STEP.tired)
				{
					stopDuration = animationBoxerOpp[clipAnimHitBreathlessFromLeft].length;
					
					animationBoxerOpp.CrossFade(clipAnimHitBreathlessFromLeft);
					// Integer Random.Range excludes the upper bound, so this picks HIT1 or HIT2.
					AthleticEvent.manager.PlaySound("HIT"+Random.Range(1,3));
					
					if (stun)
					{
						// PlayStun runs 0.15 s before the hit clip ends to reopen canBeBoxed,
						// while the stun idle is queued to follow the hit clip.
						Invoke("PlayStun", stopDuration-0.15f);
						animationBoxerOpp.CrossFadeQueued(clipAnimStunIdle);

						step = STEP.stun;
					}
					else
					{
						step = STEP.attacked;
						// Idle returns at 90% of the hit clip, which also schedules the next
						// attack.
						Invoke("PlayIdle",stopDuration*0.9f);
					}
				}
				else if (step == STEP.stun)
				{
					stopDuration = animationBoxerOpp[clipAnimStunHitFromLeft].length;
					
					animationBoxerOpp.CrossFade(clipAnimStunHitFromLeft);
					AthleticEvent.manager.PlaySound("HIT"+Random.Range(1,3));
					AthleticEvent.manager.PlaySound("STUN_NECKSTRETCHED"+Random.Range(1,3),0.3f);
					// Once the hit clip ends, Play without cross-fade snaps back to the stun idle;
					// step stays stun.
					Invoke("PlayStunNoCrossFade", stopDuration);
				}
				else
				{
					AthleticEvent.manager.PlaySound("HIT"+Random.Range(1,3));

					stopDuration = animationBoxerOpp[clipAnimHitFromLeft].length;
					
					animationBoxerOpp.CrossFade(clipAnimHitFromLeft);
					
					if (stun)
					{
						Invoke("PlayStun", stopDuration-0.15f);
						animationBoxerOpp.CrossFadeQueued(clipAnimStunIdle);

						step = STEP.stun;
					}
					else
					{
						step = STEP.attacked;
						Invoke("PlayIdle",stopDuration*0.9f);
					}
				}
				
				break;
				
			case Boxer.SIDE.right:
				
				if (step == STEP.tired)
				{
					stopDuration = animationBoxerOpp[clipAnimHitBreathlessFromRight].length;
					
					animationBoxerOpp.CrossFade(clipAnimHitBreathlessFromRight);
					AthleticEvent.manager.PlaySound("HIT"+Random.Range(1,3));
					
					if (stun)
					{
						step = STEP.stun;
						Invoke("PlayStun", stopDuration-0.15f);
						animationBoxerOpp.CrossFadeQueued(clipAnimStunIdle);
					}
					else
					{
						step = STEP.attacked;
						Invoke("PlayIdle",stopDuration*0.9f);
					}
				}
				else if (step == STEP.stun)
				{
					stopDuration = animationBoxerOpp[clipAnimStunHitFromRight].length;
					
					animationBoxerOpp.CrossFade(clipAnimStunHitFromRight);
					AthleticEvent.manager.PlaySound("HIT"+Random.Range(1,3));
					AthleticEvent.manager.PlaySound("STUN_NECKSTRETCHED"+Random.Range(1,3),0.3f);

					Invoke("PlayStunNoCrossFade", stopDuration);
				}
				else
				{
					stopDuration = animationBoxerOpp[clipAnimHitFromRight].length;
					
					animationBoxerOpp.CrossFade(clipAnimHitFromRight);
					AthleticEvent.manager.PlaySound("HIT"+Random.Range(1,3));
					
					if (stun)
					{
						step = STEP.stun;
						Invoke("PlayStun", stopDuration-0.15f);
						animationBoxerOpp.CrossFadeQueued(clipAnimStunIdle);
					}
					else
					{
						step = STEP.attacked;
						Invoke("PlayIdle",stopDuration*0.9f);
					}
				}
				break;
				
				
		}
		return stopDuration;
	}
	
	/// <summary>
	/// Invoked after durationBreathless to end the tired window.
	/// </summary>
	private void BreathlessIsOver()
	{
		PlayIdle();
	}
	
	/// <summary>
	/// Handles a guarded attack: after nHitsBlockedBeforeBreathless blocks the opponent turns tired
	/// and can be punched for durationBreathless, then goes idle; otherwise the idle loop resumes
	/// at once.
	/// </summary>
	public void AttackHasBeenBlocked ()
	{
		//cancel planned Idle
		CancelInvoke();
		
		nHitsBlocked++;
		AthleticEvent.manager.PlaySound("GUARD"+Random.Range(1,3));

		if (nHitsBlocked>=nHitsBlockedBeforeBreathless)
		{
			step = STEP.tired;
			canBeBoxed = true;
			animationBoxerOpp.CrossFade(clipAnimBreathlessIdle);
			Invoke("BreathlessIsOver", durationBreathless);

			nHitsBlocked = 0;
		}
		else
		{
			PlayIdle();
		}
	}
	
	/// <summary>
	/// Invoked from PlayAttack to open the window in which a punch can land mid-attack.
	/// </summary>
	void AuthorizeAttackOnOpponent()
	{
		canBeBoxed = true;
	}
	
	/// <summary>
	/// Invoked from PlayAttack to close that window.
	/// </summary>
	void ForbidAttackOnOpponent()
	{
		canBeBoxed = false;
	}

	/// <summary>
	/// Invoked when the wind-up ends; isHitting is true from here until PlayIdle.
	/// </summary>
	void Attack()
	{
		step = STEP.attack2;
	}
	
	/// <summary>
	/// The sound and birds happen only on the first stun of this component; later calls only reopen
	/// canBeBoxed.
	/// </summary>
	void PlayStun()
	{
		if (!stunSndHasBeenPlayed)
		{
			stunSndHasBeenPlayed = true;
		
			AthleticEvent.manager.PlaySound("STUN");
			
			InstantiateBirds();
		}
		
		currAttack = null;
		canBeBoxed = true;
	}

	/// <summary>
	/// Used after a punch on an already stunned opponent.
	/// </summary>
	void PlayStunNoCrossFade()
	{
		currAttack = null;
		canBeBoxed = true;
		animationBoxerOpp.Play(clipAnimStunIdle);
	}
	
	/// <summary>
	/// Resets to idle and schedules the next attack: the first wait uses oppFirstIdleDuration,
	/// later ones a fresh idleLength.
	/// </summary>
	void PlayIdle()
	{
		currAttack = null;
		canBeBoxed = false;
		step = STEP.idle;
		animationBoxerOpp.CrossFade(clipAnimIdle);

		if (nAttacks == 0)
		{
			Invoke("PlayAttack", oppFirstIdleDuration);
		}
		else
		{
			Invoke("PlayAttack", idleLength);
		}
	}
	
	void PlayAttack()
	{
		nAttacks ++;
		canBeBoxed = false;
		
		//Draw in list an animation
		int randomIndex = Random.Range(0, listAttacks.Count);
		
		currAttack = listAttacks[randomIndex];
		
		// Duration shrinks with hits taken: with nHitsMinLengthReached 10 and 5 hits, relTime 0.5
		// gives the midpoint of minLength and maxLength, and from 10 hits on it stays at
		// minLength.
		float attackDuration = currAttack.AnimLength(Mathf.Clamp01( (float)nHits / (float)nHitsMinLengthReached) );
	
		// Scales playback so the clip lasts attackDuration: a 1.2 s clip at reference speed 1
		// squeezed into 0.8 s plays at speed 1.5.
		animationBoxerOpp[currAttack.animName].speed = currAttack.animRefSpeed*currAttack.length/attackDuration;
		animationBoxerOpp.CrossFade(currAttack.animName);
		
		step = STEP.attack1;
		// The wind-up keeps its share of the clip: coldRelLength 0.25 with 0.8 s switches to
		// attack2 at 0.2 s.
		Invoke ("Attack", currAttack.coldRelLength * attackDuration);
		Invoke ("PlayIdle", attackDuration);

		switch (currAttack.animName)
		{
			case "BoxingUppercut":
			AthleticEvent.manager.PlaySound("HEADOUT_UPPERCUT");
			break;
			
			default:
			AthleticEvent.manager.PlaySound("STARTUP_HIT"+Random.Range(1,3));
			break;
		}
		
		if (currAttack.canBeBoxedWhileAttacking)
		{
			
			// The boxing window uses the same relative timing, from hitRelStart to hitRelStart
			// plus hitRelLength of the scaled duration.
			Invoke ("AuthorizeAttackOnOpponent", attackDuration*currAttack.hitRelStart);
			Invoke ("ForbidAttackOnOpponent", attackDuration*(currAttack.hitRelStart+currAttack.hitRelLength) );
		}
	}

	/// <summary>
	/// InstantiateGFX must have run first, since every step uses the cached animation.
	/// </summary>
	public void Init()
	{
		PlayIdle();
	}



	/// <summary>
	/// Creates the opponent model under this object and caches what the rest of the class relies
	/// on: head collider, tap point, animation component, hit particles and hit material.
	/// </summary>
	public void InstantiateGFX()
	{
		boxerOppGfxGO = Instantiate(MediaManager.manager.GetMedia("BOXER_OPPONENT"))as GameObject;
		boxerOppGfxGO.transform.parent = transform;
		boxerOppGfxGO.transform.localPosition = boxerOppGfxLocalPos;
		boxerOppGfxGO.transform.localEulerAngles = boxerOppGfxLocalEuler;
		
		boxerHeadSphereCollider = GameManager.FindChildRecursive(boxerOppGfxGO.transform, boxerHeadSphereColliderName).GetComponent<SphereCollider>();
		refTapPointGO = GameManager.FindChildRecursive(boxerOppGfxGO.transform, refTapPointName).gameObject;

		animationBoxerOpp = boxerOppGfxGO.GetComponentInChildren<Animation>();

		animationBoxerOpp[clipAnimStunHitFromLeft].speed *=1.3f;
		animationBoxerOpp[clipAnimStunHitFromRight].speed *=1.3f;
		
		animationBoxerOpp[clipAnimStunIdle].speed *=0.8f;
		
		foreach (ATTACK_ANIM attack in listAttacks)
		{
			// E.g. clip length 1.2 and coldLength 0.3 give hotLength 0.9, coldRelLength 0.25 and
			// hotRelLength 0.75.
			attack.animRefSpeed = animationBoxerOpp[attack.animName].speed;
			attack.length = animationBoxerOpp[attack.animName].length;
			attack.hotLength = attack.length-attack.coldLength;
			
			attack.coldRelLength = attack.coldLength/attack.length;
			attack.hotRelLength =  attack.hotLength /attack.length;
			
			// Names not listed here keep the min and max lengths set in the inspector.
			switch(attack.animName)
			{
			case "BoxingUppercut":
				attack.maxLength = uppercutMaxLength;
				attack.minLength = uppercutMinLength;
				break;
				
			case "BoxingDirect":
				attack.maxLength = directMaxLength;
				attack.minLength = directMinLength;
				break;
			case "BoxingRightHook":
				attack.maxLength = rightHookMaxLength;
				attack.minLength = rightHookMinLength;
				break;
			case "BoxingLeftHook":
				attack.maxLength = leftHookMaxLength;
				attack.minLength = leftHookMinLength;
				break;
			case "BoxingRightHookNoProtect":
				attack.maxLength = rightHookNoProtectMaxLength;
				attack.minLength = rightHookNoProtectMinLength;
				break;
			case "BoxingLeftHookNoProtect":
				attack.maxLength = leftHookNoProtectMaxLength;
				attack.minLength = leftHookNoProtectMinLength;
				break;
			}
			
			// Hit window fractions are computed only for attacks that allow punching while
			// attacking, the only case where PlayAttack reads them.
			if (attack.canBeBoxedWhileAttacking)
			{					
				attack.hitRelStart = attack.hitStart/attack.length;
				attack.hitRelLength = attack.hitLength/attack.length;
			}
		}
		
		// Glove material follows the game level clamped to 0..2, so gloveMaterials needs at least
		// three entries.
		GameObject.Find(rightGloveName).renderer.material = gloveMaterials[Mathf.Clamp(GameManager.manager.Level,0,2)];
		GameObject.Find(leftGloveName).renderer.material = gloveMaterials[Mathf.Clamp(GameManager.manager.Level,0,2)];
		
		
		//Init boxer head and Hit particles
		headGO = (GameManager.FindChildRecursive(transform, headName)).gameObject;
		
		// headGO is searched under this whole object, not just the model.
		GameObject hitParticlesInstance = Instantiate(MediaManager.manager.GetMedia("HIT_PARTICLES")) as GameObject;
		hitParticlesInstance.transform.parent = headGO.transform;
		hitParticlesInstance.transform.localPosition = headLocalPosInstantiateParticles;
		headHitparticlesEmitter = hitParticlesInstance.particleEmitter;
		
		
		//Set hit material for the boxer - opponent
		hitMaterial= (GameManager.FindChildRecursive(boxerOppGfxGO.transform,hitMaterialParentName)).GetComponent<MeshRenderer>().material;
		
		// Renderers whose material name equals the hit material's name are collected; Update then
		// assigns hitMaterial to them and drives its blend.
		SkinnedMeshRenderer[] smrArray =  boxerOppGfxGO.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach (SkinnedMeshRenderer c in smrArray)
		{
			if (c.material.name.Equals(hitMaterial.name))
			{
				listSkinnedMeshRenderers.Add(c);
			}
		}
	}
}
