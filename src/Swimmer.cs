/*
 * Simulates a swimmer moving along the pool's x axis. Circular finger gestures around a screen
 * pivot drive its speed, and shaking the device after each wall hit reverses its direction. Init
 * resets state and freezes the jump clip; AnimationStart releases it and switches step to run.
 * Update then samples touches into a ring buffer, turns them into angles and a rotation speed, and
 * converts that into a target speed and a smoothed relative speed. OnCollisionEnter counts wall
 * contacts and either arms a turn or ends the event on the last length. InstantiateGFX sets
 * animationSwimmer and captures the base clip speeds that AnimationStart and Update restore or
 * scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Swimmer : MonoBehaviour
{
	/// <summary>
	/// The first instance to wake claims this static; later instances leave it unchanged.
	/// </summary>
	public static Swimmer manager = null;
	
	/// <summary>
	/// States of the event. Update acts on starter, run and animStart, and nothing in this class
	/// sets animHit.
	/// </summary>
	public enum STEP {
		starter,
		run,
		animStart,
		animHit,
		animEnd
	}
	
	public STEP step;

	/// <summary>
	/// True from a wall hit until a shake flips direction. While it is set, the swimmer doesn't
	/// move and distanceAchieved counts nothing for the current length.
	/// </summary>
	private bool mustTurn;
	
	private Camera cameraGUI;
	
	public Animation animationGlobal;
	private float clipGlobalAnimJumpInitSpeed;
	
	public Animation animationSwimmer;
	private float clipAnimSwimJumpInitSpeed;
	private float clipAnimSwimInitSpeed;
	private float clipAnimHitInitSpeed;
	
	public string clipAnimSwim;
	public string clipAnimSwimJump;
	public string clipAnimSwimHit;
	public string clipAnimSwimRetract;
	public string clipAnimSwimVictory;

	public SwimmingCameraFollowsTarget cameraFollowsTarget;
	
	public Transform rotationPointRight;
	public Transform rotationPointLeft;
	
	private float relSpeed;
	private float targetSpeed;
	
	private Vector3 startPosition;
	private Quaternion startRotation;
	
	/// <summary>
	/// +1 swims toward +x and -1 toward -x. It also mirrors splash sprites and picks the rotation
	/// pivot and the screen orientation.
	/// </summary>
	[HideInInspector]
	public float swimDir = 1;
	
	private DeviceOrientation deviceOrientation;
	
	/// <summary>
	/// Degrees per second of the latest accepted finger circle; it is set to zero when the touch
	/// ends or a gesture is aborted.
	/// </summary>
	private float fingerRotSpeed;
	
	private bool isAccelerating;
	
	/// <summary>
	/// Smoothed state behind coefLerpMaterialFingerTrail; it is reset to zero whenever the gesture
	/// is cleared.
	/// </summary>
	private float coefLerpMaterialFingerTrailLocal;
	
	/// <summary>
	/// Ring buffer of touch samples. Entries are reused in place and addressed modulo Count, with
	/// indexStart and indexCount marking the live window.
	/// </summary>
	private List<FINGERPOS> listFingerPos = new List<FINGERPOS>(2000);
	private int indexStartListFingerPos;
	private int indexCountListFingerPos;
		
	public Vector3 offsetSplashFront;
	public Vector3 offsetSplashBack;
	
	/// <summary>
	/// Scratch arrays refilled each frame from the window, which never holds more than 20 samples,
	/// so 100 slots are enough.
	/// </summary>
	private float[] listAngles = new float[100];
	private float[] listTimes = new float[100];

	private Vector3 moveVect;

	/// <summary>
	/// Walls touched so far; distance, the turn tip and the chicken prop all key off this count.
	/// </summary>
	private int nCollisionsWithLimits;	
	private float timeLatestCollision;
	
	public string clipAnimChickenFall;
	
	private GameObject chickenGO;
	
	public int nHits = 0;
	
	/// <summary>
	/// Clip times at which InstantiateGFX attaches arm splash events to the swim clip.
	/// </summary>
	public float[] timeRightArmEntersWater;
	public float[] timeLeftArmEntersWater;
	
	public float timeLeftArmEntersWaterAnimHit;
	public float timeRightArmEntersWaterAnimHit;
	
	public float timeTurtleEntersWater;
	
	private GameObject swimmerGfxGO;
	
	public string boosterParentName;
	
	/// <summary>
	/// Read once and then cached. It starts at 1, takes booster1Coef1 if boost 1 is active, then
	/// booster2Coef1 if boost 2 is active, so boost 2 wins when both are on. Later changes to the
	/// flags are ignored.
	/// </summary>
	float BoosterCoef1 {
		get {
			if (!boosterCoef1SetupOK) {
				if (AthleticEvent.manager.isBoost1Active)
				{
					boosterCoef1 = SwimmingVariables.manager.booster1Coef1;
				}
				if (AthleticEvent.manager.isBoost2Active)
				{
					boosterCoef1 = SwimmingVariables.manager.booster2Coef1;
				}
				boosterCoef1SetupOK = true;
			}
			return boosterCoef1;
		}
	}
	
	private bool boosterCoef1SetupOK = false;
	private float boosterCoef1 = 1;
	
	/// <summary>
	/// Same caching and precedence as BoosterCoef1, applied to the finger-speed-to-acceleration
	/// factor.
	/// </summary>
	float BoosterCoef2 {
		get {
			if (!boosterCoef2SetupOK) {
				if (AthleticEvent.manager.isBoost1Active)
				{
					boosterCoef2 = SwimmingVariables.manager.booster1Coef2;
				}
				if (AthleticEvent.manager.isBoost2Active)
				{
					boosterCoef2 = SwimmingVariables.manager.booster2Coef2;
				}
				boosterCoef2SetupOK = true;
			}
			return boosterCoef2;
		}
	}
	
	private bool boosterCoef2SetupOK = false;
	private float boosterCoef2 = 1;
	
	/// <summary>
	/// Truncates the configured length to an int and bumps odd values up by one: 25.7 becomes 25
	/// and then 26, while 50 stays 50. Returns 0 when no SwimmingVariables manager exists.
	/// </summary>
	public float poolLength {
		get {
			if (SwimmingVariables.manager) {
				int poolLength_ = (int)SwimmingVariables.manager.poolLength;
				if (poolLength_ % 2 == 1)
					poolLength_++;
				return poolLength_;
			}
			else
				return 0;
		}
	}
	
	/// <summary>
	/// Target number of lengths, taken from the objective's param1 and truncated; 0 if there is no
	/// event manager or no objective.
	/// </summary>
	private int nLengthsToSwim {
		get {
			return (AthleticEvent.manager && AthleticEvent.manager.objectiveSetup != null) ? (int)AthleticEvent.manager.objectiveSetup.param1 : 0;
		}
	}
	
	/// <summary>
	/// Top speed in world units per second, scaled by the cached booster coefficient; relSpeed in
	/// [0,1] multiplies it.
	/// </summary>
	public float swimmerMaxSpeed {
		get {
			return (SwimmingVariables.manager.swimmerMaxSpeed*BoosterCoef1);
		}
	}
	
	public float swimmerRelSpeedAfterTurn {
		get {
			return SwimmingVariables.manager.swimmerRelSpeedAfterTurn;
		}
	}
	
	public float swimmerRelStartSpeed {
		get {
			return SwimmingVariables.manager.swimmerRelStartSpeed;
		}
	}
	
	public float swimmerRelSpeedDeccRate {
		get {
			return SwimmingVariables.manager.swimmerRelSpeedDeccRate;
		}
	}
	
	public float swimmerRelSpeedMinIncRate {
		get {
			return SwimmingVariables.manager.swimmerRelSpeedMinIncRate;
		}
	}
	
	public float swimmerCoefFingerSpeedToAcc {
		get {
			return SwimmingVariables.manager.swimmerCoefFingerSpeedToAcc*BoosterCoef2;
		}
	}
	
	/// <summary>
	/// Pixel radius scaled by the screen ratio. Touches nearer the pivot than this are ignored when
	/// measuring angles.
	/// </summary>
	public float minFingerRotRadius {
		get {
			return SwimmingVariables.manager.minFingerRotRadius*ScreenRatioManager.manager.screenRatio;
		}
	}
	
	public float minFingerRotSpeed {
		get {
			return SwimmingVariables.manager.minFingerRotSpeed;
		}
	}
	
	public float maxFingerRotSpeed {
		get {
			return SwimmingVariables.manager.maxFingerRotSpeed;
		}
	}
	
	public float accelerometerThreshold {
		get {
			return SwimmingVariables.manager.accelerometerThreshold;
		}
	}
	
	void Awake() {
		
		// assign manager if not already assigned
		if(!manager)
			manager = this;
		
		step = STEP.starter;
		
		// Init returns the swimmer to this pose on every restart.
		startPosition = transform.position;
		startRotation = transform.rotation;
		
	}
	
	
	public bool canDisplayFingerTrail {
		get {
			return (step == STEP.run && isAccelerating);
		}
	}
	
	/// <summary>
	/// Maps fingerRotSpeed linearly from [min,max] to [0,1], squares it, and eases the stored value
	/// toward the result at 2×deltaTime per read. With min 100 and max 300, a speed of 200 gives
	/// 0.5, squared to 0.25. Each read advances the smoothing, so reading it twice in a frame
	/// doubles the step.
	/// </summary>
	public float coefLerpMaterialFingerTrail {
		get {
			float coefFingerRotSpeedMapped = Mathf.Clamp01((Mathf.Min(fingerRotSpeed, maxFingerRotSpeed)-minFingerRotSpeed)/(maxFingerRotSpeed - minFingerRotSpeed));
			coefLerpMaterialFingerTrailLocal = Mathf.Lerp(coefLerpMaterialFingerTrailLocal, coefFingerRotSpeedMapped*coefFingerRotSpeedMapped, Time.deltaTime*2.0f);
			return coefLerpMaterialFingerTrailLocal;
		}
	}
	
	void SetScreenOrientation() {
		if (swimDir == 1)
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		else
			Screen.orientation = ScreenOrientation.LandscapeRight;
	}
	
	/// <summary>
	/// Screen position of the right pivot when swimDir is 1, otherwise the left one, projected
	/// through the main camera on every read.
	/// </summary>
	Vector2 rotationPointPos
	{
		get { return swimDir == 1 ? Camera.main.WorldToScreenPoint(rotationPointRight.position) : Camera.main.WorldToScreenPoint(rotationPointLeft.position); }
	}
	
	
	/// <summary>
	/// Restores the jump clips to the speeds captured in InstantiateGFX and waits the jump clip's
	/// length. It then starts the swim loop, calls ThrowGO and hands control to the run step.
	/// </summary>
	IEnumerator AnimationStart()
	{
		animationGlobal[animationGlobal.clip.name].speed = clipGlobalAnimJumpInitSpeed;
		animationSwimmer[clipAnimSwimJump].speed = clipAnimSwimJumpInitSpeed;
		
		yield return new WaitForSeconds(animationSwimmer[clipAnimSwimJump].length);

		animationSwimmer.Play(clipAnimSwim);
		
		AthleticEvent.manager.ThrowGO(0, false);
		
		step = STEP.run;
	}
	
	public void Init() {
		
		// Fills the ring buffer so that Update can overwrite entries in place instead of
		// allocating.
		for (int k = 0; k < 2000; k++)
			listFingerPos.Add(new FINGERPOS(Vector2.zero, 0));
		
		if (!cameraGUI)
			cameraGUI = GameObject.Find("CameraGUI").camera;
				
		transform.position = startPosition;
		transform.rotation = startRotation;
		
		relSpeed = swimmerRelStartSpeed;
		targetSpeed = swimmerRelStartSpeed;
		
		mustTurn = false;
				
		nCollisionsWithLimits = 0;
		
		isAccelerating = false;
		
		swimDir = 1;
		
		animationGlobal.Play();
		// Speed 0 holds both the global clip and the jump clip on their first frame until
		// AnimationStart restores them.
		animationGlobal[animationGlobal.clip.name].speed = 0;
		
		animationSwimmer.Play(clipAnimSwimJump);
		animationSwimmer[clipAnimSwimJump].speed = 0;
		
		step = STEP.animStart;
		
		StartCoroutine(AnimationStart());
		
	}
	
	void Accelerate() {
		
		isAccelerating = true;
		
		CancelInvoke("DoNotAccelerate");
		// Keeps acceleration on for the time a 90° sweep takes at the minimum rotation speed, e.g.
		// 0.5 s at 180°/s. Each new call restarts the timer.
		Invoke("DoNotAccelerate", 90.0f/minFingerRotSpeed);
		
	}
	
	void DoNotAccelerate() {
		
		CancelInvoke("DoNotAccelerate");
		
		isAccelerating = false;
		
	}
	
	/// <summary>
	/// Flip turn in two equal phases, each lasting a quarter of the retract clip's length (length
	/// over 2×speed 2). The first phase adds 180° to both x and y; the second eases x back to its
	/// start, keeping the 180° yaw. Timing uses TimeManager's deltaTime, and at the end the swim
	/// loop and post-turn speed are restored.
	/// </summary>
	IEnumerator AnimationHit()
	{
		
		// Splashes parented to the swimmer would otherwise rotate with it through the flip.
		DisactivateSplashes();
		
		float elapsedTime = 0;
		float speedAnim = 2;
		animationSwimmer[clipAnimSwimRetract].speed = speedAnim;
		float duration = animationSwimmer[clipAnimSwimRetract].length/(2*speedAnim);
		
		animationSwimmer.Play(clipAnimSwimRetract);
		Quaternion initRot = transform.rotation;
		Quaternion targetRot1 = Quaternion.Euler(initRot.eulerAngles.x+180, initRot.eulerAngles.y+180, initRot.eulerAngles.z);
		Quaternion targetRot2 = Quaternion.Euler(initRot.eulerAngles.x, initRot.eulerAngles.y+180, initRot.eulerAngles.z);
		
		while (elapsedTime < duration)
		{
			float k = Mathf.Clamp01(elapsedTime/duration);
			transform.rotation = Quaternion.Lerp(initRot, targetRot1, k);
			
			elapsedTime += TimeManager.manager.deltaTime;
			
			yield return null;
		}
		
		initRot = transform.rotation;
		
		elapsedTime = 0;
		while (elapsedTime < duration)
		{
			float k = Mathf.Clamp01(elapsedTime/duration);
			transform.rotation = Quaternion.Lerp(initRot, targetRot2, k);
			elapsedTime += TimeManager.manager.deltaTime;
			yield return null;
		}
		
		// Snaps to the exact end pose, because the loop exits before k reaches 1.
		transform.rotation = targetRot2;
		animationSwimmer.Play(clipAnimSwim);
		step = STEP.run;
		relSpeed = swimmerRelSpeedAfterTurn;
		targetSpeed = relSpeed;
	}	
	
	//events
	void RightArmEntersWater()
	{
		// Called by the animation events that InstantiateGFX adds to the swim and hit clips.
		InstantiateSplashRightArm();
		AthleticEvent.manager.PlaySound("SND_SWIMMING_RIGHTARM");
	}
	
	void LeftArmEntersWater()
	{
		InstantiateSplashLeftArm();
		AthleticEvent.manager.PlaySound("SND_SWIMMING_LEFTARM");
	}
	
	void TurtleEntersWater()
	{
		InstantiateSplashesAfterjump();
		
		AthleticEvent.manager.PlaySound("SND_SWIMMING_DIVE");
	}	
	
	/// <summary>
	/// Places five front splashes at random points on a 0.5-radius circle around the swimmer, at
	/// the front offset's height. It also spawns a particle prefab at water level (y = 0) whose
	/// child emitters each emit once.
	/// </summary>
	void InstantiateSplashesAfterjump()
	{
		
		int nSplashes = 5;
		
		float spreadDist = 0.5f;
		
		for (int k = 0; k < nSplashes; k++)
		{
			
			float theta = 2*Mathf.PI*Random.value;
			
			GameObject go = ObjectRecyclerManagement.manager.NextFree("WATERSPLASH_FRONT");
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(spreadDist*Mathf.Cos(theta), offsetSplashFront.y, spreadDist*Mathf.Sin(theta));
			
			go.transform.localScale = Vector3.one*0.3f;
			
			go.GetComponent<PackedSprite>().PlayAnim(0);							
		}
		
		GameObject particleAfterDiveGO = Instantiate(MediaManager.manager.GetMedia("WATERSPLASH_DIVE_PARTICLES")) as GameObject;
		
		particleAfterDiveGO.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		
		foreach (Transform t in particleAfterDiveGO.transform)
		{
			t.particleEmitter.Emit();
		}
		
	}
	
	void InstantiateSplashesBack(float relSpeed)
	{
		
		// Runs only on every sixth frame and only above 10% speed. Size grows with speed as 0.2 +
		// 0.4×relSpeed, so a speed of 0.5 gives 0.4.
		if (Time.frameCount%6 == 0 && relSpeed > 0.1f)
		{
			GameObject go = ObjectRecyclerManagement.manager.NextFree("WATERSPLASH_BACK");
			go.transform.parent = transform;
			
			Vector3 randomV = 0.1f*Random.insideUnitSphere;
			randomV.y = 0;
			
			go.transform.localPosition = offsetSplashBack + randomV;
			
			float coefSize = 0.2f+relSpeed*0.4f;
			go.transform.localScale = new Vector3(coefSize, coefSize, coefSize);
			
			go.GetComponent<PackedSprite>().PlayAnim(0);
			
		}
		
	}
	
	
	void InstantiateSplashLeftArm()
	{
		GameObject go = ObjectRecyclerManagement.manager.NextFree("WATERSPLASH_FRONT");
		go.transform.parent = transform;
		// Mirrors the front offset across z, so (x,y,z) becomes (x,y,−z) for the left arm.
		go.transform.localPosition = offsetSplashFront-2*(Vector3.forward*offsetSplashFront.z);
		
		float coefSize = 0.25f;
		
		// The x scale is negated when swimDir is −1, mirroring the sprite.
		go.transform.localScale = new Vector3(coefSize*swimDir, coefSize, coefSize);
		
		go.GetComponent<PackedSprite>().PlayAnim(0);		
	}
	
	
	void InstantiateSplashRightArm()
	{
		GameObject go = ObjectRecyclerManagement.manager.NextFree("WATERSPLASH_FRONT");
		go.transform.parent = transform;
		go.transform.localPosition = offsetSplashFront;
		
		float coefSize = 0.25f;
		
		go.transform.localScale = new Vector3(coefSize*swimDir, coefSize, coefSize);
		
		go.GetComponent<PackedSprite>().PlayAnim(0);						
	}
	
	void DisactivateSplashes()
	{
		foreach (Transform child in transform)
		{
			// The match on the child's name is case-insensitive.
			if (child.name.ToUpper().Contains("SPLASH"))
			{
				child.GetComponent<PackedSprite>().StopAnim();
				child.gameObject.active = false;
				
			}
		}
	}
	
	
	void Update() {
				
		switch (step) {
			
		case STEP.starter:
			
			// Both tips stay hidden before and during the start jump.
			ShakeDeviceTip.manager.gameObject.SetActiveRecursively(false);
			RotatingFingerTip.manager.gameObject.SetActiveRecursively(false);
			
			break;
			
		case STEP.run:
			
			// Only a single finger that is moving or held still is sampled. Any other touch state,
			// or no touch at all, clears the window and the rotation speed.
			if (Input.touchCount == 1 && (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary))
			{
				
				// Writes into the reused entry just past the window's end.
				FINGERPOS nextFP = listFingerPos[(indexStartListFingerPos + indexCountListFingerPos) % listFingerPos.Count];
				nextFP.pos = Input.touches[0].position;
				nextFP.time = Time.time;
								
				indexCountListFingerPos++;
								
			}
			else
			{
				fingerRotSpeed = 0;
				coefLerpMaterialFingerTrailLocal = 0;
				indexCountListFingerPos = 0;
				indexStartListFingerPos = 0;
			}
			
			if (mustTurn)
			{
				// A shake past the threshold on the device's y axis completes an armed turn.
				// Direction flips, gesture history and acceleration are cleared, the camera
				// switches lane and the flip animation starts.
				if (Mathf.Abs(Input.acceleration.y) > accelerometerThreshold)
				{
					mustTurn = false;
					swimDir*=-1;
					indexCountListFingerPos = 0;
					indexStartListFingerPos = 0;
					DoNotAccelerate();
					cameraFollowsTarget.SendMessage("SwitchLane");
					StartCoroutine(AnimationHit());
					
				}
			}
			
			// Drops the oldest sample once the count passes 20, so the loop below sees at most the
			// 20 latest samples.
			if (indexCountListFingerPos > 20)
			{			
				indexStartListFingerPos++;
				indexCountListFingerPos = Mathf.Max(indexCountListFingerPos-1,0);			
			}
			
			
			int nAngles = 0;
			
			for (int kk = indexStartListFingerPos; kk < indexStartListFingerPos + indexCountListFingerPos; kk++)
			{
					
				
					// Samples within minFingerRotRadius of the pivot produce no angle.
					Vector2 diffV2 = listFingerPos[kk % listFingerPos.Count].pos - rotationPointPos;
					
					if (diffV2.magnitude > minFingerRotRadius)
					{
						// Angle of the finger around the pivot in degrees. Acos of the unit x
						// gives 0 to 180, and the sign of y picks the half, so a point straight
						// below the pivot maps to −90.
						float currentAngle = Mathf.Acos(diffV2.normalized.x)*Mathf.Sign(diffV2.y)*180/Mathf.PI;						
						listAngles[nAngles] = currentAngle;
						listTimes[nAngles] = listFingerPos[kk % listFingerPos.Count].time;
						nAngles++;
					}

			}
			
			float diffAngle = 0;
			bool isAcceleratingIncr = false;
			bool pauseIsRequired = false;
			

			
			float accDeg = 0;
			float totTime = 0;
						
			if (nAngles > 1)
			{
				
				for (int k = 0; k < nAngles-1; k++)
				{
					// DeltaAngle gives the signed shortest step: from 170 to −170 it is +20, not
					// −340.
					diffAngle = Mathf.DeltaAngle(listAngles[k], listAngles[k+1]);
					
					// A step over 10° with the same sign as swimDir aborts the gesture. Smaller
					// steps of either sign add their absolute size to the sweep.
					if (Mathf.Sign(diffAngle) == Mathf.Sign(swimDir) && Mathf.Abs(diffAngle) > 10){
						pauseIsRequired = true;
						break;
					}
					else
						accDeg+=Mathf.Abs(diffAngle);
				
					totTime += (listTimes[k+1]-listTimes[k]);
				
					// Acceleration fires once the sweep passes 90° at a rate above
					// minFingerRotSpeed; e.g. 120° over 0.5 s is 240°/s. The window is then
					// cleared so the next sweep starts fresh.
					if (accDeg > 90 && accDeg/totTime > minFingerRotSpeed)
					{
						fingerRotSpeed = accDeg/totTime;
						isAcceleratingIncr = true;
						break;
					}
				}
				
			}
			
			if (pauseIsRequired){
				
				fingerRotSpeed = 0;
				coefLerpMaterialFingerTrailLocal = 0;
				indexCountListFingerPos = 0;
				indexStartListFingerPos = 0;
				DoNotAccelerate();	
				
			}
			else if (isAcceleratingIncr)
			{
				
				Accelerate();
				indexCountListFingerPos = 0;
				indexStartListFingerPos = 0;
				
			}
			
			
			if (isAccelerating)
			{
				// The gain grows with how far the finger speed exceeds the minimum, capped at
				// maxFingerRotSpeed. It is then scaled by (sqrt(1−relSpeed)+1)/2, which is 1 at
				// rest, 0.5 at full speed and 0.75 at relSpeed 0.75.
				float accRate = (swimmerRelSpeedMinIncRate + swimmerCoefFingerSpeedToAcc*(Mathf.Min(fingerRotSpeed,maxFingerRotSpeed)-minFingerRotSpeed))*Time.deltaTime;
				targetSpeed = Mathf.Clamp01(targetSpeed + (accRate)*(Mathf.Sqrt(1-relSpeed)+1)*0.5f);
			}
			
			// Deceleration applies every frame, so speed decays unless gestures keep coming.
			targetSpeed = Mathf.Clamp01(targetSpeed - swimmerRelSpeedDeccRate*Time.deltaTime);
			
			// relSpeed eases toward targetSpeed at 4×deltaTime, so speed changes lag behind the
			// gesture.
			relSpeed = Mathf.Lerp(relSpeed, targetSpeed, Time.deltaTime*4);
			
			moveVect = (relSpeed)*Vector3.right*swimmerMaxSpeed*Time.deltaTime*(Mathf.Sign(swimDir));
			
			
			
			// While a turn is pending, the swimmer holds still at the wall.
			if (!mustTurn)
				transform.position = new Vector3(transform.position.x+moveVect.x, transform.position.y, transform.position.z);
			
			// Swim and hit clip speeds follow relSpeed; their base values are twice the authored
			// speeds.
			animationSwimmer[clipAnimSwim].speed = clipAnimSwimInitSpeed*relSpeed;
			animationSwimmer[clipAnimSwimHit].speed = clipAnimHitInitSpeed*relSpeed;
			
			// Back splashes appear only while the swimmer's right axis lies along world x, which
			// excludes the middle of a flip.
			if (Mathf.Approximately(Mathf.Abs(Vector3.Dot(Vector3.right, transform.right)), 1.0f)){
				InstantiateSplashesBack(relSpeed);
			}
			
			// The finger tip appears after 4.5 s if no wall has been reached yet, speed is below
			// 10% and less than 10 units have been covered.
			if (TimeManager.manager.elapsedTime > 4.5f && nCollisionsWithLimits == 0 && relSpeed < 0.1f && distanceAchieved < 10)
				RotatingFingerTip.manager.gameObject.SetActiveRecursively(true);
			else
				RotatingFingerTip.manager.gameObject.SetActiveRecursively(false);
			
			// The shake tip appears only at the first wall, after more than 2 s spent waiting for
			// the turn.
			if (nCollisionsWithLimits == 1 && mustTurn && TimeManager.manager.elapsedTime - timeLatestCollision > 2)
				ShakeDeviceTip.manager.gameObject.SetActiveRecursively(true);
			else
				ShakeDeviceTip.manager.gameObject.SetActiveRecursively(false);
			
			break;

			
		case STEP.animStart:

			ShakeDeviceTip.manager.gameObject.SetActiveRecursively(false);
			RotatingFingerTip.manager.gameObject.SetActiveRecursively(false);
			
			break;
			
		}
	}
	
	void ActionIsOver() {
		
		AthleticEvent.manager.ActionIsOver();
		
	}
	
	/// <summary>
	/// Adds whole lengths from walls reached to the rounded progress in the current length,
	/// measured from x = 0 when going +x or from poolLength when going −x, capped at the full
	/// distance. With a pool of 50, one wall, swimDir −1 and x = 29.7, this gives 50 + 20 = 70.
	/// While a turn is pending, the current length counts 0.
	/// </summary>
	public int distanceAchieved {
		get {
			
			int currentLengthDistance = 0;
			
			if (swimDir > 0)
			{
				if (mustTurn)
					currentLengthDistance = 0;
				else
					currentLengthDistance = (int)(transform.position.x + 0.5f);				
			}
			else
			{
				if (mustTurn)
					currentLengthDistance = 0;
				else
					currentLengthDistance = (int)(poolLength - transform.position.x + 0.5f);
			}
			
			return (int)Mathf.Clamp(nCollisionsWithLimits*poolLength + currentLengthDistance, 0, poolLength*nLengthsToSwim);
		}
	}
	
	/// <summary>
	/// Only walls whose name contains LIMIT and that lie ahead along transform.right count, and
	/// only while no turn is pending, so each wall registers once per length.
	/// </summary>
	void OnCollisionEnter(Collision col) {
		
		
		
		if (col.gameObject.name.ToUpper().Contains("LIMIT") && Vector3.Dot(transform.right, col.transform.position - transform.position) > 0 && !mustTurn)
		{
			
			nCollisionsWithLimits++;
			
			timeLatestCollision = TimeManager.manager.elapsedTime;
			
			Debug.Log("nCollisionsWithLimits: " + nCollisionsWithLimits + "  nLengthsToSwim: " + nLengthsToSwim);
			
			// Reaching the last length ends the event: time stops and the finish is reported. The
			// victory clip plays if elapsed time is within the objective; otherwise the hit clip
			// plays.
			if (nCollisionsWithLimits == nLengthsToSwim) {
				
				// The hit effect appears near the capsule's front end, at 95% of half its height
				// along transform.right.
				GameObject hit= GameManager.InstantiateHit(1, transform.position + transform.right*GetComponent<CapsuleCollider>().height/2*0.95f, transform.right, Vector3.one*0.75f, 1);
				hit.GetComponent<PackedSprite>().SetColor(Color.white);
				
				AthleticEvent.manager.PlaySound("SND_SWIMMING_HIT");
				AthleticEvent.manager.PlaySound("CHICKEN_HIT", 0.5f);
				
				Debug.Log("ActionIsOver");
				
				step = STEP.animEnd;
				targetSpeed = 0;
				
				TimeManager.manager.StopTime();
				
				AthleticEvent.manager.PlayerHasFinishedEvent(true);
				
				if (TimeManager.manager.elapsedTime <= AthleticEvent.manager.objective)
				{
					animationSwimmer.CrossFade(clipAnimSwimVictory);
				}
				else
				{
					if (!animationSwimmer.IsPlaying(clipAnimSwimHit))
						animationSwimmer.CrossFade(clipAnimSwimHit, 0.1f);			
				}
				
			}
			else
			{
				
				GameObject hit= GameManager.InstantiateHit(1, transform.position + transform.right*GetComponent<CapsuleCollider>().height/2*0.95f, transform.right, Vector3.one*0.75f, 1);
				hit.GetComponent<PackedSprite>().SetColor(Color.white);
				
				// Otherwise a turn is armed: the gesture window and acceleration are cleared, and
				// mustTurn stops movement until the shake.
				indexCountListFingerPos = 0;
				indexStartListFingerPos = 0;
				DoNotAccelerate();
				mustTurn = true;
				
				AthleticEvent.manager.PlaySound("SND_SWIMMING_HIT");
				
				if (!animationSwimmer.IsPlaying(clipAnimSwimHit))
					animationSwimmer.CrossFade(clipAnimSwimHit, 0.1f);				
			}
			
			// The chicken prop is spawned at a fixed pose on the first wall and plays its fall
			// clip on the second.
			if (nCollisionsWithLimits == 1)
			{
				
				chickenGO = (GameObject)Instantiate(MediaManager.manager.GetMedia("CHICKEN"));
				chickenGO.transform.position = new Vector3(0.1138f, 0.88f, 0.0598f);
				chickenGO.transform.eulerAngles = new Vector3(0, 90, 0);
				
			}
			else if (nCollisionsWithLimits == 2 && chickenGO)
			{
				
				chickenGO.animation.Play(clipAnimChickenFall);
				
			}
			
			// Counts every registered wall contact, including the final one.
			nHits++;
		}
	}
	
	/// <summary>
	/// Touch sample; because it is a class, ring buffer entries are modified in place.
	/// </summary>
	private class FINGERPOS {
		
		public Vector2 pos;
		public float time;
		
		public FINGERPOS(Vector2 pos, float time) {
			
			this.pos = pos;
			this.time = time;
			
		}
		
	}
	
	
	/// <summary>
	/// Spawns the swimmer graphics under this object, finds both pivot points and records base clip
	/// speeds. The swim and hit bases are doubled, so relSpeed 0.5 reproduces their authored speed.
	/// </summary>
	public void InstantiateGFX() {
		
		swimmerGfxGO = (GameObject) Instantiate(MediaManager.manager.GetMedia("SWIMMER"));
		rotationPointRight = GameObject.Find("PointRotationFingerRight").transform;
		rotationPointLeft = GameObject.Find("PointRotationFingerLeft").transform;
		swimmerGfxGO.transform.parent = transform;
		swimmerGfxGO.transform.localPosition = Vector3.zero;
		
		clipGlobalAnimJumpInitSpeed = animationGlobal[animationGlobal.clip.name].speed;
		
		animationSwimmer = swimmerGfxGO.GetComponent<Animation>();
		
		clipAnimSwimJumpInitSpeed = animationSwimmer[clipAnimSwimJump].speed;
		clipAnimHitInitSpeed = animationSwimmer[clipAnimSwimHit].speed * 2;
		clipAnimSwimInitSpeed = animationSwimmer[clipAnimSwim].speed * 2;
		
		//ANIM EVENTS
		
		AnimationEvent evt;
		// Arm events are added at each configured time on the swim clip, then one right-arm and
		// one left-arm event on the hit clip.
		for (int i = 0; i < timeLeftArmEntersWater.Length; i++)
		{
			evt = new AnimationEvent();
			evt.time = timeLeftArmEntersWater[i];
			evt.functionName = "LeftArmEntersWater";
			animationSwimmer.GetClip(clipAnimSwim).AddEvent(evt);
		}

		for (int i = 0; i < timeRightArmEntersWater.Length; i++)
		{
			evt = new AnimationEvent();
			evt.time = timeRightArmEntersWater[i];
			evt.functionName = "RightArmEntersWater";
			animationSwimmer.GetClip(clipAnimSwim).AddEvent(evt);
		}
		evt = new AnimationEvent();
		evt.time = timeRightArmEntersWaterAnimHit;
		evt.functionName = "RightArmEntersWater";
		animationSwimmer.GetClip(clipAnimSwimHit).AddEvent(evt);
		
		evt.time = timeLeftArmEntersWaterAnimHit;
		evt.functionName = "LeftArmEntersWater";
		animationSwimmer.GetClip(clipAnimSwimHit).AddEvent(evt);
		
		//relay to avoid the missing reciever error
		swimmerGfxGO.AddComponent<SwimmingSplashEventRelay>();
		
		// The dive event goes on this object's own animation clip, not on the swimmer graphics.
		evt = new AnimationEvent();
		evt.time = timeTurtleEntersWater;
		evt.functionName = "TurtleEntersWater";
		animation.clip.AddEvent(evt);		
		
	}
	
	/// <summary>
	/// Parents a booster under the named child, found recursively in the graphics, at zero local
	/// offset and rotation. It uses swimmerGfxGO, which InstantiateGFX sets.
	/// </summary>
	public void InstantiateBooster() {
		
		GameObject boosterGO = (GameObject)Instantiate(MediaManager.manager.GetMedia("BOOSTER"));
		boosterGO.transform.parent = GameManager.FindChildRecursive(swimmerGfxGO.transform, boosterParentName);
		boosterGO.transform.localPosition = Vector3.zero;
		boosterGO.transform.localEulerAngles = Vector3.zero;
		
	}
	
}
