/*
 * Runs the thrower through a step state machine: start animation, spinning, release or foul. Init
 * resets the pose and starts the start-clip coroutine, which switches to the turn step. In the
 * turn step, Update turns finger circles around the rotation point's screen position into
 * acceleration of a 0–1 relative spin speed. The speed rotates and advances the thrower and scrubs
 * the turn clips. Lifting the finger releases the hammer with a speed proportional to the spin.
 * Crossing the distance limit fouls. Tuning comes from HammerThrowVariables through the properties
 * below.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HammerThrower : MonoBehaviour {
	
	/// <summary>
	/// Once set, these flags keep the booster multipliers cached for the component's lifetime. Init
	/// does not clear them.
	/// </summary>
	bool boosterCoef1SetupOK;
	bool boosterCoef2SetupOK;
	
	float boosterCoef1 = 1.0f;
	float boosterCoef2 = 1.0f;
	
	public static HammerThrower manager;
	[HideInInspector]
	public STEP step;
	
	private ParticleEmitter sweatParticlesEmitter;
	public string sweatParticlesParentName;
	private float sweatMinMaxParticlesEmision;
	
	private Camera cameraGUI;
	
	
	public HammerThrowCameraFollowsTarget cameraFollow;
	
	public Transform rotationPoint;
	
	public Transform startPosTransf;
	public Transform endPosTransf;
	
	public Transform jaugeVitesse;
	
	
	public float throwerMaxRotSpeed { get { return HammerThrowVariables.manager.throwerMaxRotSpeed; } }
	public float throwerInitRelRotSpeed { get { return HammerThrowVariables.manager.throwerInitRelRotSpeed ; } }
	public float throwerRelRotSpeedDeccRate { get { return HammerThrowVariables.manager.throwerRelRotSpeedDeccRate ; } }
	public float throwerRelRotSpeedMinIncRate { get { return HammerThrowVariables.manager.throwerRelRotSpeedMinIncRate; } }
	public float throwerCoefFingerRotSpeedToRotAcc { 
		get { 
			return HammerThrowVariables.manager.throwerCoefFingerRotSpeedToRotAcc * BoosterCoef2; 
		} 
	}
	public float throwerMaxSpeed { get { return HammerThrowVariables.manager.throwerMaxSpeed; } }
	public float throwerMaxMoveDist { get { return HammerThrowVariables.manager.throwerMaxMoveDist; } }
	public float throwerCoefRotSpeedToSpeed { get { return HammerThrowVariables.manager.throwerCoefRotSpeedToSpeed; } }
	/// <summary>
	/// The radius is scaled by the screen ratio so it covers a comparable part of the screen on
	/// different resolutions.
	/// </summary>
	public float minFingerRotRadius { get { return HammerThrowVariables.manager.minFingerRotRadius * ScreenRatioManager.manager.screenRatio; } }
	public float minFingerRotSpeed { get { return HammerThrowVariables.manager.minFingerRotSpeed; } }
	public float maxFingerRotSpeed { get { return HammerThrowVariables.manager.maxFingerRotSpeed; } }
	public float coefRotSpeedToHammerSpeed { 
		get { 
			return HammerThrowVariables.manager.coefRotSpeedToHammerSpeed * BoosterCoef1; 
		} 
	}
	
	/// <summary>
	/// Defaults to 1. When both boosters are active, the second booster's value wins because it is
	/// checked last.
	/// </summary>
	private float BoosterCoef1 {
		get {
			if(!boosterCoef1SetupOK)
			{
				if(AthleticEvent.manager.isBoost1Active)
				{
					boosterCoef1 = HammerThrowVariables.manager.booster1Coef1;
				}
				
				if(AthleticEvent.manager.isBoost2Active)
				{
					boosterCoef1 = HammerThrowVariables.manager.booster2Coef1;
				}
				boosterCoef1SetupOK = true;
			}
			return boosterCoef1;
		}
	}
	
	private float BoosterCoef2 {
		get {
			if(!boosterCoef2SetupOK)
			{
				if(AthleticEvent.manager.isBoost1Active)
				{
					boosterCoef2 = HammerThrowVariables.manager.booster1Coef2;
				}
				
				if(AthleticEvent.manager.isBoost2Active)
				{
					boosterCoef2 = HammerThrowVariables.manager.booster2Coef2;
				}
				boosterCoef2SetupOK = true;
			}
			return boosterCoef2;
		}
	}
	
	
	/// <summary>
	/// Degrees turned since Init. It drives the yaw, the cycle sound and which turn clip is shown.
	/// </summary>
	private float rotatedAngle;
	/// <summary>
	/// Fraction of throwerMaxRotSpeed. It trails targetRelRotSpeed through a lerp, so changes in
	/// target are smoothed.
	/// </summary>
	private float relRotSpeed;
	
	private float targetRelRotSpeed;
	
	/// <summary>
	/// A finger step larger than 10° with the same sign as turnDir counts as circling the wrong
	/// way.
	/// </summary>
	public float turnDir = 1;
	
	private Vector3 moveVect;
	
	
	
	/// <summary>
	/// Touch samples from consecutive frames with a moving finger. There are at most 20 after
	/// trimming.
	/// </summary>
	private List<FINGERPOS> listFingerPos = new List<FINGERPOS>();
	
	class FINGERPOS
	{
		public Vector2 pos;
		public float time;
		
		public FINGERPOS(Vector2 pos, float time)
		{
			this.pos = pos;
			this.time = time;
		}
	}
	
	private float fingerRotSpeed;
	
	private bool isAccelerating;

	private Quaternion startRotation;
	
	private Vector3 startPosition;



	//------------------------------------------------------------------------------
	// ANIMATIONS MONITORING
	public enum STEP
	{
		starter,
		turn,
		throwing,
		animStart,
		hammerHit,
		failed
	}
	
	public Animation animationThrower;

	/// <summary>
	/// InstantiateGFX records the authored clip speeds. The turn clips are frozen at speed 0 so
	/// Update can scrub them with normalizedTime.
	/// </summary>
	private float clipAnimStartInitSpeed;
	
	private float clipAnimTurn1InitSpeed;
	private float clipAnimTurn2InitSpeed;
	
	#region clips
	public string clipAnimStart;
	public string clipAnimTurn1;
	public string clipAnimTurn2;
	public string clipAnimThrow;
	public string clipAnimSleep;
	
	#endregion
	
	public HammerThrowerHammer hammer;
	
	
	private float coefLerpMaterialFingerTrailLocal;
	
	private float lastTimeCycleSoundPlayed;
	
	void Awake()
	{
		//---------------------------------------------------------------
		// SINGLETON
		if(!manager)
		{
			manager = this;
		}
		// Keeps the thrower's own height and takes only x and z from the start marker.
		startPosition = new Vector3(startPosTransf.position.x, transform.position.y, startPosTransf.position.z);
		startRotation = transform.rotation;
		step = STEP.starter;
	}
	

	/// <summary>
	/// Maps fingerRotSpeed linearly between minFingerRotSpeed and maxFingerRotSpeed onto 0–1,
	/// squares it, and eases the stored value toward it by 2·deltaTime. Each read advances the
	/// smoothing. With min 200, max 600 and finger 400, the target is 0.5² = 0.25.
	/// </summary>
	public float coefLerpMaterialFingerTrail
	{
		get {
			Debug.Log("fingerRotSpeed = " + fingerRotSpeed);

			float currentCoefLerpMaterialFingerTrail = Mathf.Clamp01((Mathf.Min(fingerRotSpeed, maxFingerRotSpeed) - minFingerRotSpeed) / (maxFingerRotSpeed - minFingerRotSpeed));
			coefLerpMaterialFingerTrailLocal = Mathf.Lerp(coefLerpMaterialFingerTrailLocal, currentCoefLerpMaterialFingerTrail * currentCoefLerpMaterialFingerTrail, Time.deltaTime * 2.0f);
			return coefLerpMaterialFingerTrailLocal;
		}
	}
	
	public bool canDisplayFingerTrail
	{
		get
		{
			return step == STEP.turn && isAccelerating;
		}
	}
	
	IEnumerator PlayRotatingSounds()
	{
		while(step == STEP.turn)
		{
			// Silence while stopped. The thresholds pick one of three loop sounds, and the next
			// pick waits for the whole clip length.
			while(relRotSpeed == 0)
			{
				yield return null;
			}
			string sndName = string.Empty;

			if(relRotSpeed < 0.5f)
			{
				sndName = "ROTATING_SPEED1";
			}
			else if(relRotSpeed < 0.8f)
			{
				sndName = "ROTATING_SPEED2";
			}
			else
			{
				sndName = "ROTATING_SPEED3";
			}
			AthleticEvent.manager.PlaySound(sndName, 0, false);
			yield return new WaitForSeconds(MediaManager.manager.GetMediaAudio(sndName).length);
			
		}
		// Reached once the step leaves turn, after any clip wait in progress has finished.
		AthleticEvent.manager.PlaySound("ROTATING_END", 0, false);
	}
	
	/// <summary>
	/// When Init starts this coroutine it runs up to its first yield at once, so the start clip's
	/// speed is restored within the same Init call.
	/// </summary>
	IEnumerator AnimationStart()
	{
		AthleticEvent.manager.PlaySound("START_EARS", 2);
		animationThrower[clipAnimStart].speed = clipAnimStartInitSpeed;
		yield return new WaitForSeconds(animationThrower[clipAnimStart].length);
		animationThrower.Play(clipAnimTurn1);
		AthleticEvent.manager.ThrowGO();
		// Spinning input is only read from here on.
		step = STEP.turn;
		
		StartCoroutine(PlayRotatingSounds());
	}
	
	IEnumerator AnimationThrow()
	{
		animationThrower.Stop();
		animationThrower.Play(clipAnimThrow);
		yield return new WaitForSeconds(animationThrower[clipAnimThrow].length);
		animationThrower.Play(clipAnimSleep);
	}
	
	/// <summary>
	/// Resets the thrower for a new attempt. Resetting the camera first stops any follow loop left
	/// from a previous throw.
	/// </summary>
	public void Init()
	{
		lastTimeCycleSoundPlayed = Time.time;
		
		if(!cameraGUI)
		{
			// The GUI camera is looked up by name once and kept afterwards.
			cameraGUI = GameObject.Find("CameraGUI").camera;
		}
		
		cameraFollow.Init();
		
		
		transform.position = startPosition;
		transform.rotation = startRotation;

		turnDir = 1.0f;
		
		rotatedAngle = 0;
		moveVect = Vector3.zero;
		targetRelRotSpeed = throwerInitRelRotSpeed;
		// The spin starts directly at the initial relative speed, with no easing.
		relRotSpeed = targetRelRotSpeed;
		isAccelerating = false;
		
		animationThrower.Play(clipAnimStart);
		animationThrower[clipAnimStart].speed = 0;
		
		step = STEP.animStart;
		
		StartCoroutine(AnimationStart());
		

	}
	
	/// <summary>
	/// Screen-space pixel position of the rotation point, taken through the main camera, with depth
	/// dropped.
	/// </summary>
	Vector2 rotationPointPos { get { return Camera.main.WorldToScreenPoint(rotationPoint.position); } }
	

	void ActionIsOver()
	{
		Debug.Log("ActionIsOver");
		AthleticEvent.manager.ActionIsOver();
	}
	
	/// <summary>
	/// Acceleration lasts 90/minFingerRotSpeed seconds, the time needed to sweep 90° at the minimum
	/// speed, and each new detection restarts the timer. At 180°/s that is 0.5 s.
	/// </summary>
	void Accelerate()
	{
		isAccelerating = true;
		CancelInvoke("DoNotAccelerate");
		Invoke("DoNotAccelerate", (90f) / (minFingerRotSpeed));
	}
	
	void DoNotAccelerate()
	{
		CancelInvoke("DoNotAccelerate");
		isAccelerating = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		string tempoStr;
		
		
		List<float> listAngles;
		List<float> listAnglesTime;

		
		switch(step)
		{
			case STEP.starter:
			case STEP.throwing:
			case STEP.animStart:
			case STEP.hammerHit:
			case STEP.failed:
				RotatingFingerTip.manager.gameObject.SetActiveRecursively(false);
				break;
			case STEP.turn:
				//---------------------------------------------------------------------
				// LISTE POSITIONS DOIGT
				if(Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved)
				{
					// Samples are only kept while exactly one finger keeps moving, so a pause or a
					// second finger restarts the gesture.
					listFingerPos.Add(new FINGERPOS(Input.touches[0].position, Time.time));
				}
				else
				{
					listFingerPos.Clear();
				}
				
				//---------------------------------------------------------------------
				// LANCER DE MARTEAU
				if(Input.touchCount == 1)
				{
					if((Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) )
					{
						
						
						
						
						// Release needs some spin and no time-out. The launch direction is forward
						// plus up, scaled by the absolute spin speed and the hammer speed
						// coefficient, which includes the booster.
						if(relRotSpeed > 0 && !AthleticEvent.manager.timeOut)
						{
							hammer.Fly((transform.forward + transform.up) * relRotSpeed * throwerMaxRotSpeed * coefRotSpeedToHammerSpeed);
							targetRelRotSpeed = 0;
							step = STEP.throwing;
							
							
							cameraFollow.Follow();
							
							
							StartCoroutine(AnimationThrow());
							AthleticEvent.manager.PlaySound("THROWING");
							
							GameManager.manager.InstantiateActionFX1(hammer.transform.position, Vector3.up, Vector3.one * 1.5f);
							
							// Stopping time also freezes the TimeManager delta that drives the
							// forward movement below.
							TimeManager.manager.StopTime();
						}
					}
				}
				
				// At most one sample is added per frame, so removing one keeps the list at 20.
				if(listFingerPos.Count > 20)
				{
					listFingerPos.RemoveAt(0);
				}
				
				tempoStr = string.Empty;
				listAngles = new List<float>();
				listAnglesTime = new List<float>();
				
				
				foreach(FINGERPOS p in listFingerPos)
				{
					// Samples closer than minFingerRotRadius to the rotation point are ignored.
					// Acos of the normalised x, signed by y, gives an angle in −180..180 degrees.
					Vector2 vect = (p.pos - rotationPointPos);
					
					if (vect.magnitude > minFingerRotRadius)
					{
						Vector2 norm = vect.normalized;
						float a = Mathf.Acos(norm.x) * Mathf.Sign(vect.y) * 180 / Mathf.PI;
						tempoStr += a + " ; ";
						
						listAngles.Add(a);
						listAnglesTime.Add(p.time);
					}
				}
				

				float angleDiff = 0;
				bool largeAngle = false;
				bool otherSided = false;
				
				float totAngle = 0;
				float totTime = 0;
				
				
				if(listAngles.Count > 1)
				{
					for(int i = 0; i < listAngles.Count - 1; i++)
					{
						// DeltaAngle handles the wrap at ±180°, so a step from 170° to −170°
						// counts as +20°.
						angleDiff = Mathf.DeltaAngle(listAngles[i], listAngles[i+1]);
						
						
						
						// Screen y points up, so positive differences are counter-clockwise. With
						// turnDir = 1, a counter-clockwise step over 10° aborts the gesture.
						if(Mathf.Sign(angleDiff) == Mathf.Sign(turnDir) && Mathf.Abs(angleDiff) > 10)
						{
							otherSided = true;
							break;
						}
						
						totAngle += Mathf.Abs(angleDiff);
						totTime += listAnglesTime[i+1] - listAnglesTime[i];
	
						// Succeeds once more than 90° is swept at an average rate above the
						// minimum. For example, 100° in 0.4 s gives fingerRotSpeed = 250.
						if(totAngle > 90 && (totAngle / totTime) > minFingerRotSpeed)
						{
							fingerRotSpeed = (totAngle / totTime);
							largeAngle = true;
							break;
						}
					}
				}
				
				
				// A wrong-direction gesture ends acceleration immediately. Both outcomes clear the
				// samples, so each detection needs a fresh 90° sweep.
				if(otherSided)
				{
					listFingerPos.Clear();
					DoNotAccelerate();
				}
				else if(largeAngle)
				{
					Accelerate();
					listFingerPos.Clear();
				}
		
				if(isAccelerating)
				{
					
					// Gain per second = minIncRate + coefFingerRotSpeedToRotAcc·(fingerRotSpeed −
					// minFingerRotSpeed)·(1 + √(1 − relRotSpeed))/2. The last factor falls from 1
					// at rest to 0.5 at full speed, so acceleration softens near the top.
					targetRelRotSpeed = Mathf.Clamp01(targetRelRotSpeed + (throwerRelRotSpeedMinIncRate + throwerCoefFingerRotSpeedToRotAcc * (fingerRotSpeed - minFingerRotSpeed) * ((1f + (Mathf.Sqrt(1f - relRotSpeed)))) * 0.5f) * Time.deltaTime);
				}
				
				// Decay applies every frame, even while accelerating. The displayed speed then
				// closes on the target at 4·deltaTime.
				targetRelRotSpeed = Mathf.Clamp01(targetRelRotSpeed - throwerRelRotSpeedDeccRate * Time.deltaTime);	
				relRotSpeed = Mathf.Lerp(relRotSpeed, targetRelRotSpeed, Time.deltaTime * 4);
				
				

				rotatedAngle += throwerMaxRotSpeed * relRotSpeed * Time.deltaTime;
				
				
				
				// Only yaw changes: rotatedAngle is added to the start rotation's y angle.
				transform.eulerAngles = new Vector3(startRotation.eulerAngles.x, startRotation.eulerAngles.y + rotatedAngle, startRotation.eulerAngles.z);
				
				// The cycle sound plays when the yaw within each turn is between 140° and 200°, at
				// most once every 0.25 s.
				if(Mathf.Repeat(rotatedAngle, 360) > 140 && Mathf.Repeat(rotatedAngle, 360) < 200 && (Time.time - lastTimeCycleSoundPlayed) > 0.25f)
				{
					lastTimeCycleSoundPlayed = Time.time;
					AthleticEvent.manager.PlaySound("ROTATING_CYCLE", 0, false);
				}

				// The forward speed is proportional to spin and capped at throwerMaxSpeed. It
				// moves the thrower along world +x.
				float moveDist = Mathf.Clamp(relRotSpeed * throwerMaxRotSpeed * throwerCoefRotSpeedToSpeed, 0, throwerMaxSpeed) * TimeManager.manager.deltaTime;
				moveVect = Vector3.right * moveDist;
				
				transform.position += moveVect;
				
				
				// Passing throwerMaxMoveDist along x is a foul. The hammer is still launched, and
				// the event is closed 2 s later through ActionIsOver.
				if((transform.position - startPosition).x > throwerMaxMoveDist && !AthleticEvent.manager.timeOut)
				{
					hammer.Fly((transform.forward + transform.up) * relRotSpeed * throwerMaxRotSpeed * coefRotSpeedToHammerSpeed);
					targetRelRotSpeed = 0;
					step = STEP.failed;
					StartCoroutine(AnimationThrow());
					TimeManager.manager.StopTime();
					Invoke("ActionIsOver", 2.0f);
					GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("FOUL"), 1f, 2f);
					Debug.Log("LIMITE DEPASSEE");
				}
				
				// Sweat bursts every 30th frame.
				if(sweatParticlesEmitter && Time.frameCount % 30 == 0)
				{
					sweatParticlesEmitter.Emit();
				}
				
				
	            // The rotating-finger hint appears only after 2 s of event time while the spin is
	            // still below 0.1.
	            if(TimeManager.manager.elapsedTime > 2 && relRotSpeed < 0.1f)
				{
					RotatingFingerTip.manager.gameObject.SetActiveRecursively(true);
				}
				else
				{
					RotatingFingerTip.manager.gameObject.SetActiveRecursively(false);
				}
				
				break;
		}
		
		if(sweatParticlesEmitter)
		{
			// Emission follows relRotSpeed. Outside the turn step relRotSpeed stops changing, so
			// the last rate stays.
			sweatParticlesEmitter.maxEmission = sweatMinMaxParticlesEmision * relRotSpeed;
			sweatParticlesEmitter.minEmission = sweatMinMaxParticlesEmision * relRotSpeed;
		}


		switch(step)
		{	
		case STEP.turn:
			// The first 720° scrub turn1 across two turns. After that, turn2 loops every 360°. At
			// 900°, turn2 is at (900 − 720)/360 = 0.5.
			if(rotatedAngle < 720)
			{
				float coefAnim = Mathf.Clamp01(rotatedAngle / 720);
				animationThrower.Play(clipAnimTurn1);
				animationThrower[clipAnimTurn1].normalizedTime = coefAnim;
			}
			else
			{
				float coefAnim = Mathf.Repeat((rotatedAngle - 720) / 360, 1);
				animationThrower.Play(clipAnimTurn2);
				animationThrower[clipAnimTurn2].normalizedTime = coefAnim;
			}
			break;
		}


		if(jaugeVitesse)
		{
			// The gauge's x scale equals the relative spin speed.
			jaugeVitesse.localScale = new Vector3(relRotSpeed, 1, 1);
		}
	}
	
	
	void OnCollisionEnter(Collision col)
	{
		
	}
	
	/// <summary>
	/// Creates the thrower model as a child at zero local pose and freezes both turn clips. It also
	/// attaches sweat particles under the named object at a fixed offset and records their authored
	/// emission so Update can scale it.
	/// </summary>
	public void InstantiateGFX()
	{
		GameObject thrower = Instantiate(MediaManager.manager.GetMedia("THROWER")) as GameObject;
				
		thrower.transform.parent = this.transform;
		thrower.transform.localPosition = Vector3.zero;
		thrower.transform.localEulerAngles = Vector3.zero;
		animationThrower = thrower.GetComponentInChildren<Animation>();
		clipAnimTurn1InitSpeed = animationThrower[clipAnimTurn1].speed;
		animationThrower[clipAnimTurn1].speed = 0; 
		clipAnimTurn2InitSpeed = animationThrower[clipAnimTurn2].speed;
		animationThrower[clipAnimTurn2].speed = 0; 
		clipAnimStartInitSpeed = animationThrower[clipAnimStart].speed;
		
		GameObject sweat = Instantiate(MediaManager.manager.GetMedia("SWEAT_PARTICLES")) as GameObject;
		
		sweat.transform.parent = GameObject.Find(sweatParticlesParentName).transform;
		sweat.transform.localPosition = new Vector3(-0.322f, -0.056f, 0.0f);
		sweat.transform.localEulerAngles = new Vector3(273, 120, 330);
		
		sweatParticlesEmitter = sweat.particleEmitter;
		
		sweatMinMaxParticlesEmision = sweatParticlesEmitter.maxEmission;
	}
}
