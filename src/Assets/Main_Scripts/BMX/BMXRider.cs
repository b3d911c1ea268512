using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// Main script for athetic event motorbike game.
/// Task:
/// 		make the bmx revolve to the perfect angle and land on the terrain.
/// 		Tilt the device to rotate the bmx in the air and land it on its wheels.
/// States of the game:
/// 		*starter: waiting for the init
/// 		*animStart: a simple animation at the start
/// 		*run: the main game is here. in this step, the player has got to drive the bmx and try to land it on the terrain.
/// 		*animEnd: animation when the player crosses the arrival flag
/// 		*respawning: the bmx is reset after a fall
public class BMXRider: MonoBehaviour {
	
	public enum STEP
	{
		starter,
		run,
		animStart,
		animHit,
		animEnd,
		respawning,
	}

	bool boosterCoef1SetupOK = false;
	bool boosterCoef2SetupOK = false;
	float boosterCoef1 = 1f;
	float boosterCoef2 = 1f;

	public Transform arrivalFlag;
	private bool arrivalHasBeenSet = false;
	Vector3 startGravity;
	bool hasBeenInitiated = false;
	
	public static BMXRider manager ;
	
	[HideInInspector]
	public STEP step;						//!< step of the game
	int nTricksInTheAir;					//!< number of tricks in the air
	[HideInInspector]
	public int nTricks;						//!< total number of tricks
	[HideInInspector]
	public int nMaxTricksInTheAir;			//!< maximum number of tricks during a single flight
	
	public BMXCameraFollow cameraFollow;		//!< camera that follows the BMX
	public SphereCollider wheelFront;			//!< sphere collider of the front wheel
	public SphereCollider wheelRear;			//!< sphere collider of the rear wheel
	
	public Vector3 offsetPosBiker;		//!< offset position of the biker
	public Vector3 offsetPosBike;			//!< offset position of the bike
	public Vector3 offsetPosBooster;		//!< offset position of the booster
	public Vector3 offsetRotBooster;		//!< offset rotation of the booster
	
	public Animation animationBiker;			//!< animation of the biker
	public string clipAnimBikerRideFast; 				//!< clip animation of the biker riding at high speed
	public string clipAnimBikerRideSlow; 				//!< clip animation of the biker riding at low speed
	public string clipAnimBikerTrick1;				//!< clip animation of the biker trick1
	public string clipAnimBikerTrick2;				//!< clip animation of the biker trick2
	public string clipAnimBikerTrick3;				//!< clip animation of the biker trick3
	public string clipAnimBikerVictory;				//!< clip animation of the biker victory
	float clipAnimBikerRideFastInitSpeed;	//!< value of the clip animation at the init
	float clipAnimBikerRideSlowInitSpeed;	//!< value of the clip animation at the init
	
	public Animation animationBike;			//!< animation of the biker
	public string clipAnimBikeRide; 						//!< clip animation of the biker riding
	float clipAnimBikeRideInitSpeed;		//!< value of the clip animation at the init
	
	public Transform rotationPoint;			//!< transform of the rotation point of the bomxe
	
	Camera cameraGUI;						//!< gui camera

	Vector3 startPosition;							//!< position of the BMX at start
	Quaternion startRotation;						//!< rotation of the BMX at start

	public float gravity = 9.81f;
	bool inTheAir = true;	//! boolean saying if the bike is on the ground or not
	float relMoveForce;
	List<Renderer> renderers = new List<Renderer>();
	bool onGroundFront = false;
	bool onGroundRear = false;
	float maxDistAboveGroundInTheAir = 0f;

	public GameObject landscape;

	Vector3 previousMousePos;

	MeshCollider landscapeCollider;

	float timeLastJumpAnim;

	float timeLastWindSound;

	/// Speed of the bmx
	[HideInInspector]
	public float currSpeed;
	float targetForce;

	Vector3 terrainTrajectoryIntersection;

	[HideInInspector]
	public int nFalls;


	void Awake()
	{
		// The first instance keeps the static manager reference.
		if (!manager) {
			manager = this;
		}

		step = STEP.starter;

		// Start pose is stored here so every Init restores it.
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	private float distanceToRide {
		get {
			return BMXVariables.manager.distanceToRide;
		}
	}
	private float distanceAboveGroundToPlayTrick {
		get {
			return BMXVariables.manager.distanceAboveGroundToPlayTrick;
		}
	}
	private float speedFrontierSlowFast {
		get {
			return BMXVariables.manager.speedFrontierSlowFast;
		}
	}
	private float bikerRelStartSpeed {
		get {
			return BMXVariables.manager.bikerRelStartSpeed;
		}
	}
	private float bikerMinSpeed {
		get {
			return BMXVariables.manager.bikerMinSpeed;
		}
	}

	private float BoosterCoef1 {
		get {
			// Cached on first read and never recomputed here, so later booster changes are
			// ignored. If both boosts are active, booster 2 wins.
			if( !boosterCoef1SetupOK ) {
				if( AthleticEvent.manager.isBoost1Active ) {
					this.boosterCoef1 = BMXVariables.manager.booster1Coef1;
				}
				if( AthleticEvent.manager.isBoost2Active ) {
					this.boosterCoef1 = BMXVariables.manager.booster2Coef1;
				}
				boosterCoef1SetupOK = true;
			}
			return boosterCoef1;
		}
	}

	/// <summary>
	/// Same caching and precedence as BoosterCoef1.
	/// </summary>
	private float BoosterCoef2 {
		get {
			if( !boosterCoef2SetupOK ) {
				if( AthleticEvent.manager.isBoost1Active ) {
					this.boosterCoef2 = BMXVariables.manager.booster1Coef2;
				}
				if( AthleticEvent.manager.isBoost2Active ) {
					this.boosterCoef2 = BMXVariables.manager.booster2Coef2;
				}
				boosterCoef2SetupOK = true;
			}
			return boosterCoef2;
		}
	}

	private float bikerMaxSpeed {
		get {
			return BMXVariables.manager.bikerMaxSpeed * BoosterCoef1;
		}
	}
	private float maxSteeringForce {
		get {
			return BMXVariables.manager.maxSteeringForce * BoosterCoef2;
		}
	}
	private float coefAccTorque {
		get {
			return BMXVariables.manager.coefAccTorque;
		}
	}
	private float maxRotSpeed {
		get {
			return BMXVariables.manager.maxRotSpeed;
		}
	}
	private float coefAngularVelocityDamp {
		get {
			return BMXVariables.manager.coefAnuglarVelocityDamp;
		}
	}
	private float coefDynamicGravity {
		get {
			return BMXVariables.manager.coefDynamicGravity;
		}
	}
	private float coefBrakeWhenLanding {
		get {
			return BMXVariables.manager.coefMaxBrakeWhenLanding;
		}
	}
	private float maxLandingAngle {
		get {
			return BMXVariables.manager.maxLandingAngle;
		}
	}
	private float bmxTimeReset1 {
		get {
			return BMXVariables.manager.bmxTimeReset1;
		}
	}
	private float bmxTimeReset2 {
		get {
			return BMXVariables.manager.bmxTimeReset2;
		}
	}
	private float bmxHeightReset {
		get {
			return BMXVariables.manager.bmxHeightReset;
		}
	}
	private float minTimeBetweenFX {
		get {
			return BMXVariables.manager.minTimeBetweenFX;
		}
	}

	/// Returns true if die bmx is playing a trick animation
	bool isPlayingTrick {
		get {
			return animationBiker.IsPlaying(clipAnimBikerTrick1) ||
											animationBiker.IsPlaying(clipAnimBikerTrick2) ||
											animationBiker.IsPlaying(clipAnimBikerTrick3);
		}
	}
	
	/// returns the distance meter achieved by the player when crossing the arrival flag
	public int distanceAchieved {
		get {
			// Clamped to 0..distanceToRide, so overshooting the flag never counts extra.
			return (int)Mathf.Clamp(transform.position.x, 0, distanceToRide);
		}
	}
	
	IEnumerator AnimationStart()
	{
		yield return new WaitForSeconds(2f);
		AthleticEvent.manager.ThrowGO(0.0f,true);
		step = STEP.run;
	}

	void Start()
	{
		landscapeCollider = landscape.GetComponent<MeshCollider>();
	}

	public void Init()
	{
		if( !cameraGUI ) {
			cameraGUI = GameObject.Find("CameraGUI").camera;
		}

		transform.position = startPosition;
		transform.rotation = startRotation;
		step = STEP.animStart;
		StartCoroutine(AnimationStart());
		relMoveForce = 0.0f;
		currSpeed = bikerMinSpeed;
		if( !hasBeenInitiated ) {
			// Captured only on the first Init, so a later Init run mid-flight cannot record the
			// modified gravity as the base value.
			startGravity = Physics.gravity;
			hasBeenInitiated = true;
		}
		inTheAir = true;
		maxDistAboveGroundInTheAir = 0f;
		arrivalFlag.position = new Vector3(distanceToRide, 0f, 0f);
		arrivalHasBeenSet = false;
		nTricksInTheAir = 0;
		nTricks = 0;
		nMaxTricksInTheAir = 0;
		nFalls = 0;
	}
	

	
	/// Called when the player has crossed the arrival line
	public void CrossedTheArrivalLine() {
		step = STEP.animEnd;

		// Time stops before the finish is reported.
		TimeManager.manager.StopTime();
		AthleticEvent.manager.PlayerHasFinishedEvent(true);

		// Victory plays only when the objective was reached in time.
		if (AthleticEvent.manager.objectiveIsReached && !AthleticEvent.manager.timeOut)
			animationBiker.Play(clipAnimBikerVictory);
	}
	
	IEnumerator ResetBMXCoroutine()
	{
		float elapsedTime = 0f;
			
		// The respawn point is taken from where the fall happened, before the wait.
		Vector3 newPos = GetPointOnGround(transform.position) + Vector3.up*bmxHeightReset;

		// fade time
		while( elapsedTime < bmxTimeReset1 ) {
			// increment time
			elapsedTime += Time.deltaTime;
			
			yield return null;
		}
			
		transform.position = newPos;
		transform.right = ComputeTangentVectToTerrain(transform.position).normalized;

		elapsedTime = 0f;
		int frameCount =0;
		while( elapsedTime < bmxTimeReset2 ) {

			// Blinks the bike: hidden on frames 0 to 5 of every 20, shown on the other 14.
			bool display = frameCount%20 > 5;

			foreach( Renderer r in renderers)
				r.enabled = display;

			// increment time
			elapsedTime += Time.deltaTime;

			frameCount++;
			
			yield return null;
		}

		// Physics resumes only after both waits; ResetBMX made the body kinematic.
		rigidbody.isKinematic = false;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
		rigidbody.WakeUp();
		foreach( Renderer r in renderers)
			r.enabled = true;

		step = STEP.run;

		SetBullesAndSparkles(true);
	}

	void SetBullesAndSparkles(bool emit)
	{
		ParticleEmitter[] bikerEmitters = bikerGfxGO.GetComponentsInChildren<ParticleEmitter>();
		if (bikerEmitters != null) foreach (ParticleEmitter pe in bikerEmitters) pe.emit = emit;
		// The booster may not exist if InstantiateBooster was never called.
		if (boosterGfxGO) {
			ParticleEmitter[] boosterEmitters = boosterGfxGO.GetComponentsInChildren<ParticleEmitter>();
			if (boosterEmitters != null) foreach (ParticleEmitter pe in boosterEmitters) pe.emit = emit;
		}
	}

	void ResetBMXInvoke()
	{
		ResetBMX();
	}

	public void ResetBMX()
	{
		step = STEP.respawning;

		foreach( Renderer r in renderers)
			r.enabled = false;
		rigidbody.isKinematic = true;
	
		// StopCoroutine by name only stops coroutines started by that same name, which
		// ModifyGravity does. Gravity is restored by hand because the stopped coroutine never
		// reaches its own reset.
		StopCoroutine("ModifyGravityCoroutine");
		isModifyingGravity = false;
		Physics.gravity = startGravity;
		cameraFollow.BMXIsGrounded();

		StartCoroutine(ResetBMXCoroutine());
	}

	void InstantiateDust(Vector3 position)
	{
		GameObject go = Instantiate(MediaManager.manager.GetMedia("DUST_PARTICLES")) as GameObject;
		go.transform.position = position;

		go.particleEmitter.Emit();
		foreach (Transform t in go.transform)
		{
			t.particleEmitter.Emit();
		}
	}


	bool isModifyingGravity;

	IEnumerator ModifyGravityCoroutine()
	{
		isModifyingGravity = true;
		float elapsedTime = 0f;
		float duration = 1f;
		while( elapsedTime < duration ) {
			// evolute k
			float k = elapsedTime / duration;

			// 4k(1-k) is 0 at k=0, 1 at k=0.5 and 0 at k=1. Gravity eases to coefDynamicGravity
			// times its start value half a second in, then back over one second.
			Physics.gravity = Vector3.Lerp(startGravity, coefDynamicGravity * startGravity, 4f * k * (1f - k));
			
			// increment time
			elapsedTime += Time.deltaTime;
			
			yield return null;
		}
		
		isModifyingGravity = false;
		Physics.gravity = startGravity;
	}

	void ModifyGravity()
	{
		StartCoroutine("ModifyGravityCoroutine");
	}

	/// Update this instance.
	/// step starter / animStart: hides the bike smoke
	/// step run: updates the gravity, the speed, the tricks and the animations
	/// step respawning: hides the bike smoke
	void Update()
	{

		// if the bike is on the ground, then run the animation
		switch( step ) {
		case STEP.starter:
		case STEP.animStart:
			if( bikeSmokeGfxGO ) {
				bikeSmokeGfxGO.SetActiveRecursively(false);
			}
			break;
		case STEP.run:

			// currSpeed eases toward bikerMaxSpeed by a quarter of the frame time per frame. It is
			// the target speed for the drive force.
			currSpeed = Mathf.Lerp(currSpeed, bikerMaxSpeed, Time.smoothDeltaTime*0.25f);

			// if the bmx is in the air, lower the gravity to make it go further
			// this give the sensation that the player is creating the bmx speed by himself
			if( hasBeenInitiated
				&& !onGroundFront && !onGroundRear
				&& !isModifyingGravity ) {
				// Fires near the top of a jump, when vertical speed is under 10% of bikerMaxSpeed
				// and the bike is more than one unit up.
				if( Mathf.Abs(rigidbody.velocity.y) < bikerMaxSpeed*0.1f && distanceAboveGround > 1 ) {
					ModifyGravity();
				}
			}

			if (!onGroundFront && !onGroundRear && distanceAboveGround > 1) {
				// Wind plays only while rising, at most once every 4 seconds.
				if( rigidbody.velocity.y > 0 && Time.time - timeLastWindSound > 4) {
					AthleticEvent.manager.PlaySound("JUMP_WIND", 0f, false);
					timeLastWindSound = Time.time;
				}
			}
			
			if( !arrivalHasBeenSet )
			{
				// The flag is snapped onto the ground once, when within 30 units of it.
				if( distanceToRide - transform.position.x < 30 )
				{
					// compute
					arrivalFlag.position = GetPointOnGround(new Vector3(distanceToRide, 0, 0.5f));
					arrivalHasBeenSet = true;
				}
			}

			if( distanceAboveGround > distanceAboveGroundToPlayTrick && !onGroundFront && !onGroundRear && !isPlayingTrick ) {
				// Tricks start near the apex, when vertical speed is under 0.5. They never start
				// while one is already playing.
				if( Mathf.Abs(rigidbody.velocity.y) < 0.5f ) {
					float rnd = UnityEngine.Random.value;
					string trick = rnd < 0.33f ? clipAnimBikerTrick1 : ( rnd < 0.66f ? clipAnimBikerTrick2 : clipAnimBikerTrick3 );
					animationBiker.Play(trick);
				}
			}

			// The tilt tip shows only during the first 20 seconds, while more than 2 units up.
			if( distanceAboveGround > 2 &&  TimeManager.manager.elapsedTime < 20f) {
				ShakeDeviceTip.manager.gameObject.SetActiveRecursively(true);
			}
			else {
				ShakeDeviceTip.manager.gameObject.SetActiveRecursively(false);
			}

			if( rigidbody.velocity.magnitude < speedFrontierSlowFast ) {
				animationBiker.CrossFade(clipAnimBikerRideSlow);
			}
			else {
				animationBiker.CrossFade(clipAnimBikerRideFast);
			}
			// Ride clips freeze in the air. On the ground they play at 1.5 times their share of
			// max speed; at half max speed that is 0.75 times the initial clip speed.
			if( inTheAir ) {
				animationBiker[clipAnimBikerRideSlow].speed = 0f;
				animationBiker[clipAnimBikerRideFast].speed = 0f;
			}
			else {
				nTricksInTheAir = 0;
				animationBiker[clipAnimBikerRideSlow].speed =
					clipAnimBikerRideSlowInitSpeed*Mathf.InverseLerp(0,bikerMaxSpeed,rigidbody.velocity.magnitude)*1.5f;
				animationBiker[clipAnimBikerRideFast].speed =
					clipAnimBikerRideFastInitSpeed*Mathf.InverseLerp(0,bikerMaxSpeed,rigidbody.velocity.magnitude)*1.5f;
			}

			// Euler z within 15 degrees of 180 means the bike is upside down. That counts as a
			// trick, rate-limited inside InstantiateSuccessFX.
			if( Mathf.Abs(transform.eulerAngles.z-180f) < 15 ) {
				InstantiateSuccessFX();
			}

			if( bikeSmokeGfxGO ) {
				if( onGroundRear ) {
					bikeSmokeGfxGO.SetActiveRecursively(true);
					bikeSmokeGfxGO.transform.localScale = Vector3.one*Mathf.InverseLerp(0,bikerMaxSpeed,rigidbody.velocity.magnitude)*1.5f;
				}
				else {
					bikeSmokeGfxGO.SetActiveRecursively(false);
				}
			}

			break;
		case STEP.respawning:
			if( bikeSmokeGfxGO ) {
				bikeSmokeGfxGO.SetActiveRecursively(false);
			}
			break;
		}
	}
	
	// ========================================================
	
	/// Computes a tangent vector to the terrain from a point in 3d in the xy plane
	Vector3 ComputeTangentVectToTerrain(Vector3 pos)
	{
		Debug.DrawRay(pos + Vector3.up*10, -Vector3.up);
		RaycastHit hit;	// raycasting hit description
		landscapeCollider.Raycast(new Ray(pos + Vector3.up*10, -Vector3.up), out hit, float.PositiveInfinity);
		RaycastHit hit2;	// raycasting hit description
		landscapeCollider.Raycast(new Ray(pos + Vector3.right*0.1f + Vector3.up*10, -Vector3.up), out hit2, float.PositiveInfinity);
		
		// The chord between two vertical hits 0.1 apart in x. It only follows the slope when both
		// rays hit the landscape.
		return hit2.point - hit.point;
	}
	

	bool RayCastLandscape(Vector3 pos, float radius)
	{
		int nrays = 10;
		Ray[] rays = new Ray[nrays];

		for( int i=0; i<nrays; i++ ) {
			
			// Ten rays fan across the lower half circle in the xy plane, from -180° to 0° in 20°
			// steps. They cover left, down and right of the wheel.
			float a = Mathf.Lerp(-Mathf.PI,0,(float)i/(float)(nrays-1));
			rays[i] = new Ray(pos, new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0f));

			RaycastHit[] hits = Physics.RaycastAll(rays[i], radius);
			if( hits != null ) {
				foreach( RaycastHit hit in hits ) {
					// Any collider whose name contains LANDSCAPE, in any letter case, counts as
					// ground.
					if( (hit.collider.name.ToUpper()).Contains("LANDSCAPE") )
						return true;
				}
			}
		}

		return false;
	}
	
	void DisactivateDeviceShakeTip()
	{
		ShakeDeviceTip.manager.gameObject.SetActiveRecursively(false);
	}


	public void Fall()
	{
		SetBullesAndSparkles(false);

		Vector3 tangentVectToTerrain = ComputeTangentVectToTerrain(transform.position).normalized;
		InstantiateDust(transform.position - Vector3.forward*1.5f + tangentVectToTerrain*1.5f - Vector3.up*2);
		
		// ResetBMX switches step to respawning, so the run logic stops from the next step on.
		ResetBMXInvoke();
		AthleticEvent.manager.PlaySound("FALLING", 0f, false);

		nFalls++;
	}

	GameObject fxGO;

	void InstantiateActionFX()
	{
		// Creates the FX only once while a previous one still exists.
		if( !fxGO ) {
			fxGO = GameManager.manager.InstantiateActionFX1(transform.position, -Vector3.forward, Vector3.one*2);
			fxGO.transform.parent = transform;
			fxGO.transform.localPosition = Vector3.zero;
		}
	}

	float latestFXTime = 0f;

	void InstantiateSuccessFX()
	{
		if( Time.time - latestFXTime > minTimeBetweenFX ) {
			latestFXTime = Time.time;
			fxGO = GameManager.manager.InstantiateActionFX1(transform.position, -Vector3.forward, Vector3.one*2);
			fxGO.transform.parent = transform;
			fxGO.transform.localPosition = Vector3.zero;
			AthleticEvent.manager.SendMessage("IncreaseBonus");
			
			if(UnityEngine.Random.value > 0.5f)
				AthleticEvent.manager.PlaySound(MediaManager.manager.GetMediaAudio("CROWD"), 0f, false);

			nTricksInTheAir ++ ;
			nTricks ++;
			nMaxTricksInTheAir = Mathf.Max(nMaxTricksInTheAir, nTricksInTheAir);
		}
	}

	Vector3 GetPointOnGround(Vector3 pt)
	{
			RaycastHit hit;	// raycasting hit description
			// Casts from 20 units above the point, so ground higher than that start is missed.
			landscapeCollider.Raycast(new Ray(pt + Vector3.up*20, -Vector3.up), out hit, float.PositiveInfinity);
			return hit.point;
	}

	float distanceAboveGround;
	
	void FixedUpdate()
	{
		switch( step ) {
		case STEP.run:
	
			// The ground point comes from a vertical ray, so this distance is the height straight
			// above the ground.
			distanceAboveGround = (transform.position-GetPointOnGround(transform.position)).magnitude;

			Vector3 tangentVectToTerrain = ComputeTangentVectToTerrain(transform.position).normalized;
			float scalarProd = Vector3.Dot(tangentVectToTerrain, transform.right);

			//check if wheels are on the ground
			onGroundFront = RayCastLandscape(wheelFront.transform.position, wheelFront.radius*1.1f);
			onGroundRear = RayCastLandscape(wheelRear.transform.position, wheelRear.radius*1.1f);
			
			Vector3 tempF, torque;
			tempF = Vector3.zero;
			torque = Vector3.zero;
			
			// Input is doubled and then clamped, so a tilt of 0.5 already gives full torque.
			torque.z = coefAccTorque*Mathf.Clamp(Input.acceleration.y*2, -1, 1);

			// Landing brake, applied only on the touch-down step when the front wheel hits a
			// rising slope at more than 20 degrees off the terrain (cos 20° ≈ 0.94). Example:
			// scalarProd 0.8 with coefBrakeWhenLanding 0.5 keeps 40% of the velocity.
			if( inTheAir && onGroundFront && Mathf.Clamp01(scalarProd) < Mathf.Cos(Mathf.Deg2Rad*20f) && tangentVectToTerrain.y > 0f ) {
				rigidbody.velocity *= Mathf.Clamp01(scalarProd)*coefBrakeWhenLanding;
			}

			if( inTheAir && TimeManager.manager.elapsedTime > 5f) {
				if( onGroundRear && !onGroundFront ) {
					GameObject goHit1 = GameManager.InstantiateHit(3, wheelRear.transform.position, -Vector3.forward, Vector3.one*0.5f, 0.3f);
					goHit1.transform.parent = wheelRear.transform;
					goHit1.transform.localPosition = new Vector3(0f, -0.193f, -0.4834f);
					goHit1.transform.localEulerAngles = new Vector3(0f, 90, 315.75f);
					goHit1.GetComponent<PackedSprite>().SetColor(Color.white);
				}
				if( onGroundFront && !onGroundRear ) {
					GameObject goHit2 = GameManager.InstantiateHit(2, wheelFront.transform.position, -Vector3.forward, Vector3.one*0.5f, 0.5f);
					goHit2.transform.parent = wheelFront.transform;
					goHit2.transform.localPosition = Vector3.zero;
					goHit2.transform.localPosition = new Vector3(0f, -0.28f, 0.54f);
					goHit2.transform.localEulerAngles = new Vector3(0f, 90, 141);
					// Example: maxLandingAngle 60 (cos 0.5) and scalarProd 0.9 give k = 0.2. This
					// is a small, mostly white hit sprite.
					float k = Mathf.Clamp01((1f-scalarProd)/Mathf.Cos(maxLandingAngle*Mathf.PI/180f));
					goHit2.transform.localScale = Vector3.Lerp(Vector3.one*0.64f,Vector3.one*1.52f, k) * 1f;
					goHit2.GetComponent<PackedSprite>().SetColor(Color.Lerp(Color.white, Color.red, k));
				}
			}


			// The assignment inside the condition updates inTheAir for the rest of this step. The
			// landing checks above still read last step's value, so they fire only on the first
			// step a wheel touches after a flight.
			if( inTheAir = !(onGroundRear || onGroundFront) ) {
				// Zero x velocity happens after a respawn zeroes velocity. The bike is aligned to
				// the terrain and the rest of the physics step is skipped.
				if( rigidbody.velocity.x == 0f) {
					transform.right = tangentVectToTerrain;
					cameraFollow.SetPosition(transform.position);
					break;
				}
			}
			else if( onGroundFront || onGroundRear ) {
				// Both vectors are unit length, so scalarProd is the cosine of the angle between
				// bike and slope. Example: maxLandingAngle 60 gives cos 0.5, so any touch tilted
				// more than 60 degrees counts as a fall.
				if( scalarProd < Mathf.Cos(maxLandingAngle*Mathf.PI/180f) ) {
					Fall();
					break;
				}
			}

			if( onGroundRear && onGroundFront ) {
				// Clamp01 gives no drive when the bike faces against the slope.
				targetForce = Mathf.Clamp01(scalarProd);
				relMoveForce = Mathf.Lerp(relMoveForce, targetForce, Time.fixedDeltaTime*2);
				// The force scales with the gap between currSpeed and actual speed. It drops to
				// zero once speed reaches currSpeed and never turns negative, so it never brakes.
				rigidbody.AddForce(  tangentVectToTerrain*relMoveForce*maxSteeringForce*(currSpeed-Mathf.Clamp(rigidbody.velocity.magnitude,0,currSpeed)),
				                   ForceMode.Force);
			}

			// Torque applies in the air, or on a wheelie with only the rear wheel down. Applying
			// it resets the drive so it eases back up from zero.
			if( !onGroundRear && !onGroundFront
			   	||
			   onGroundRear && !onGroundFront ) {
			   		//apply torque
			   	if( torque != Vector3.zero ) {
					relMoveForce = 0;
					rigidbody.AddTorque(torque);
				}
			}

			// Zeroes x and y spin and caps z spin at maxRotSpeed while keeping its direction.
			if( inTheAir ) {
				//limit the angular velocity in the z axis
				rigidbody.angularVelocity = new Vector3( 0, 0,
				                                         Mathf.Min(maxRotSpeed, Mathf.Abs(rigidbody.angularVelocity.z)) * Mathf.Sign(rigidbody.angularVelocity.z)
				                                         );
			}
			
			cameraFollow.SetPosition(transform.position);

			if( !onGroundFront && !onGroundRear ) {
				 if( distanceAboveGround > 0.5f ) {
					cameraFollow.BMXIsFlying(1.0f);
				}
				else {
					cameraFollow.BMXIsGrounded();
				}
			}
			else
				cameraFollow.BMXIsGrounded();
			 
			// Maps 0..360 to -180..180 so the Lerp below turns the short way.
			float mesh_Z_angle = transform.rotation.eulerAngles.z;
			if( mesh_Z_angle > 180f )
				mesh_Z_angle = mesh_Z_angle - 360f;
			
			float terrain_Z_angle = mesh_Z_angle;
			//track the terrain
			if(onGroundFront)
			{
				if (tangentVectToTerrain.x > 0f)
				{
					// Signed slope angle in degrees. It is only computed when the tangent points
					// forward; otherwise the current angle is kept and no turn happens.
					terrain_Z_angle = Mathf.Acos(tangentVectToTerrain.x) * Mathf.Sign(tangentVectToTerrain.y) * 180f / Mathf.PI;
				}

				float coef = 10;//high: cancel rotation quicly ...but spasm when landing
				float newAngle = Mathf.Lerp(mesh_Z_angle, terrain_Z_angle, Time.smoothDeltaTime*coef);
				rigidbody.MoveRotation(Quaternion.Euler(0, 0, newAngle));
			}
			
			// limit velocity
			maxVelocityY = Mathf.Max( maxVelocityY, Mathf.Abs(rigidbody.velocity.magnitude) );
			// Caps speed at 85% of bikerMaxSpeed. A zero velocity stays zero.
			rigidbody.velocity = rigidbody.velocity.normalized * Mathf.Min(rigidbody.velocity.magnitude, bikerMaxSpeed*0.85f);

			// Runs last in the step, so near the finish it overrides the earlier camera mode.
			if( distanceToRide - transform.position.x < 100 ) {
				cameraFollow.BMXIsFlying(2.0f);
			}

			break;
		case STEP.animEnd:
			cameraFollow.SetPosition(transform.position);

			if(!rigidbody.isKinematic)
				rigidbody.velocity *= 0.98f;

			break;
		case STEP.respawning:
			cameraFollow.BMXIsGrounded();
			cameraFollow.SetPosition(transform.position);

			break;
			
		default:
			cameraFollow.SetPosition(transform.position);
			break;
		}
		
		

	}
	
	//---- gfx ------------------

	GameObject bikerGfxGO;
	GameObject bikeGfxGO;
	GameObject boosterGfxGO;
	GameObject bikeSmokeGfxGO;

	List<GameObject> listSpheresDebug = new List<GameObject>();

	float maxVelocityY = float.NegativeInfinity;

	/// Instanties the gfx.
	/// instantiate the gfx
	/// setup biker gfx
	/// 	instantiate an animation for each jump
	/// setup bike gfx
	/// get all the ugly renderers for death purpose (renderer.enabled = false)
	///  
	public void InstantiateGFX()
	{
		// biker GFX
		bikerGfxGO = Instantiate(MediaManager.manager.GetMedia("BIKER")) as GameObject;
		bikerGfxGO.transform.parent = transform;
		bikerGfxGO.transform.localPosition = offsetPosBiker;
		bikerGfxGO.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
		
		animationBiker = bikerGfxGO.GetComponent<Animation>();
		// Base speeds are read before any change and used as the reference when scaling by bike
		// speed.
		clipAnimBikerRideFastInitSpeed = animationBiker[clipAnimBikerRideFast].speed;
		clipAnimBikerRideSlowInitSpeed = animationBiker[clipAnimBikerRideSlow].speed;

		//speed up all biker animations
		animationBiker[clipAnimBikerTrick1].speed *= 1.5f;
		animationBiker[clipAnimBikerTrick2].speed *= 1.5f;
		animationBiker[clipAnimBikerTrick3].speed *= 1.5f;
		
		// Layer 10 lets tricks and victory override the ride clips, which stay on the default
		// layer.
		animationBiker[clipAnimBikerTrick1].layer = 10;
		animationBiker[clipAnimBikerTrick2].layer = 10;
		animationBiker[clipAnimBikerTrick3].layer = 10;
		animationBiker[clipAnimBikerVictory].layer = 10;

		SphereCollider[] bikerSpheres = bikerGfxGO.GetComponentsInChildren<SphereCollider>();
		foreach (SphereCollider sc in bikerSpheres) {
			// Disabled spheres are skipped; enabled ones become triggers that report through the
			// relay.
			if (!sc.enabled) continue;
			sc.gameObject.AddComponent<BMXBikerColliderRelay>();
			sc.isTrigger = true;
		}
		
		// bike
		bikeGfxGO = Instantiate(MediaManager.manager.GetMedia("BIKE")) as GameObject;
		bikeGfxGO.transform.parent = transform;
		bikeGfxGO.transform.localPosition = offsetPosBike;
		bikeGfxGO.transform.localEulerAngles = new Vector3(270, 90f, 0f);

		animationBike = bikeGfxGO.GetComponent<Animation>();
		clipAnimBikeRideInitSpeed = animationBike[clipAnimBikeRide].speed;
		
		// Collected so the bike can be hidden and blinked while respawning.
		SkinnedMeshRenderer[] ugly_renderers = bikerGfxGO.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer smr in ugly_renderers ) {
			renderers.Add(smr);
		}
		
		ugly_renderers = bikeGfxGO.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer smr in ugly_renderers ) {
			renderers.Add(smr);
		}
		
		// bike smoke
		bikeSmokeGfxGO = Instantiate(MediaManager.manager.GetMedia("BIKE_SMOKE")) as GameObject;
		bikeSmokeGfxGO.transform.parent = bikeGfxGO.transform;
		bikeSmokeGfxGO.transform.localPosition = new Vector3(0, 0.4878f, 0.051f);
		bikeSmokeGfxGO.transform.localEulerAngles = new Vector3(0, 270f, 270f);
		
		// Hidden until the rear wheel touches ground during run.
		bikeSmokeGfxGO.SetActiveRecursively(false);
	}
	
	public void InstantiateBooster()
	{
		// booster
		boosterGfxGO = Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject;
		boosterGfxGO.transform.parent = transform;
		boosterGfxGO.transform.localPosition = offsetPosBooster;
		boosterGfxGO.transform.localEulerAngles = offsetRotBooster;
		
		renderers.Add(boosterGfxGO.renderer);

		if( SoundsManager.manager.isSoundON ) {
			boosterGfxGO.audio.clip = MediaManager.manager.GetMediaAudio("MOTORBIKE");
			boosterGfxGO.audio.Play();
		}
	}
	
	public float coefGravity;	// coef to add to the gravity
	bool ComputeTerrainTrajectoryIntersection(ref float t, ref Vector3 point)
	{
		Vector3 currentPos = transform.position;
		float currentGravity;
		float dt;		// delta time
		
		currentGravity = gravity;
		Vector3 vel = rigidbody.velocity;
		vel.z = 0f;
		
		// Steps the flight forward up to 10 seconds. It returns the first segment that crosses the
		// landscape, or false with a zero point.
		for( t=0f; t<10f; t+= dt ) {
			dt = Time.fixedDeltaTime*1f;
			Vector3 pos = currentPos + vel*dt;
			
			Debug.DrawLine(currentPos, pos, Color.red);
			
			// calcul intersection
			Vector3 dir = pos-currentPos;
			RaycastHit hit;
			if( dir != Vector3.zero && landscapeCollider.Raycast(new Ray(currentPos, dir.normalized), out hit, dir.magnitude) ) {
				point = hit.point;
				return true;
			}
			
			// compute next physics step 
			currentGravity = gravity;
			vel += coefGravity*currentGravity*Vector3.down * dt / rigidbody.mass;
			currentPos = pos;
		}
		
		point = Vector3.zero;
		return false;
	}
}
