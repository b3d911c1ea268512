/*
 * Drives a javelin thrower through a run-up and a swipe-triggered throw. Awake records the
 * starting pose, and Init restores it, puts the javelin back on the hand object named
 * javelinParentName and enters animStart. Update then moves the thrower along +x, switches to run
 * after distToRunStart and reads one touch swipe per gesture. A swipe that is long enough, fast
 * enough and within the allowed angle sets javelinSpeed and starts the Throw coroutine, which
 * releases the javelin to physics. Crossing the field's refPosition while the timer runs ends in a
 * foul instead. Tuning values are read from JavelinVariables.manager on every use, and Init plays
 * clips on animationThrower, which InstantiateGFX assigns.
 */
using UnityEngine;
using System.Collections;

public class JavelinThrower : MonoBehaviour {
	
	public enum STEP{starter, animStart, run, failed, animThrow, animThrown};
	/// <summary>
	/// Resolved on first read: it stays 1 with no boost, and if both boosts are active booster 2
	/// wins because it is assigned last. The flag is never cleared here, so the first read fixes
	/// the value.
	/// </summary>
	private float BoosterCoef1 {
		get {
			if(!boosterCoef1SetupOK)
			{
				if(AthleticEvent.manager.isBoost1Active) boosterCoef1 = JavelinVariables.manager.booster1Coef1;
				if(AthleticEvent.manager.isBoost2Active) boosterCoef1 = JavelinVariables.manager.booster2Coef1;
				boosterCoef1SetupOK = true;
			}
			return boosterCoef1;
		}
	}
	/// <summary>
	/// Same lazy rule as BoosterCoef1, but for the coefficient applied to swipe distance.
	/// </summary>
	private float BoosterCoef2 {
		get {
			if(!boosterCoef2SetupOK)
			{
				if(AthleticEvent.manager.isBoost1Active) boosterCoef2 = JavelinVariables.manager.booster1Coef2;
				if(AthleticEvent.manager.isBoost2Active) boosterCoef2 = JavelinVariables.manager.booster2Coef2;
				boosterCoef2SetupOK = true;
			}
			return boosterCoef2;
		}
	}
	
	
	private bool boosterCoef1SetupOK = false;
	private bool boosterCoef2SetupOK = false;
	
	private float boosterCoef1 = 1;
	private float boosterCoef2 = 1;
	
	public static JavelinThrower manager;
	
	public STEP step;
	
	private Vector3 startPosition;
	private Quaternion startRotation;
	
	public JavelinCameraFollowsTarget cameraFollowsTarget;
	public Javelin javelin;
	
	[HideInInspector]
	public bool javelinHasBeenThrown = false;
	
	public Animation animationThrower;
	public string clipAnimIdle;
	public string clipAnimStart;
	private float clipAnimStartInitSpeed  = 1.0f;
	public float refVelocityAnimStart;
	public string clipAnimRun;
	public float refVelocityAnimRun;
	public string clipAnimThrow;
	public string clipAnimReaction;
	public string javelinParentName;
	
	public float distToRunStart;
	public float distToRun;
	
	private float throwerStartVelocity {
		get { 
			return JavelinVariables.manager.throwerStartVelocity;
		}
	}
	private float throwerRunVelocity {
		get { 
			return JavelinVariables.manager.throwerRunVelocity;
		}
	}
	
	private float minFingerSpeedTothrow {
		get { 
			return JavelinVariables.manager.minFingerSpeedTothrow;
		}
	}
	private float minFingerDistToThrow {
		get { 
			return JavelinVariables.manager.minFingerDistTothrow;
		}
	}
	
	private float coefFingerSpeedToJavelinSpeed {
		get { 
			return JavelinVariables.manager.coefFingerSpeedToJavelinSpeed * BoosterCoef1;
		}
	}
	private float coefFingerDistToJavelinSpeed {
		get { 
			return JavelinVariables.manager.coefFingerDistToJavelinSpeed * BoosterCoef2;
		}
	}
	
	/// <summary>
	/// Degrees from the settings are converted to radians so they can be compared with the
	/// Mathf.Acos result in ComputeAngleThrow.
	/// </summary>
	private float minJavelinAngle {
		get { 
			return JavelinVariables.manager.minJavelinAngle * Mathf.PI / 180f;
		}
	}
	private float maxJavelinAngle {
		get { 
			return JavelinVariables.manager.maxJavelinAngle * Mathf.PI / 180f;
		}
	}
	
	private float minJavelinSpeed {
		get { 
			return JavelinVariables.manager.minJavelinSpeed;
		}
	}
	private float maxJavelinSpeed {
		get { 
			return JavelinVariables.manager.maxJavelinSpeed;
		}
	}
	
	private float coefDeltaAngleTo45JavelinSpeed {
		get { 
			return JavelinVariables.manager.coefDeltaAngleTo45JavelinSpeed;
		}
	}
	
	private float coefDistanceToLimitJavelinSpeed {
		get { 
			return JavelinVariables.manager.coefDistanceToLimitJavelinSpeed;
		}
	}
	private float maxDistanceToLimitForJavelinSpeed {
		get { 
			return JavelinVariables.manager.maxDistanceToLimitForJavelinSpeed;
		}
	}
	
	private bool fingerVertMove;
	private Vector2 fingerVelocity;
	/// <summary>
	/// A value of -1 matches no touch until a Began phase has been recorded.
	/// </summary>
	int fingerID = -1;
	private float timeFingerStart;
	private float timeFingerEnd;
	private Vector2 posFingerStart;
	private Vector2 posFingerEnd;
	private float distanceFinger;
	
	private Camera cameraGUI;
	
	private float velocity;
	
	private float timeJavelinWasThrown;
	public float minDurationCameraStaysOnJavelin;
	
	private float javelinSpeed;
	[HideInInspector]
	public float distanceToLimitWhenThrow;
	[HideInInspector]
	public float angleThrow;
	
	/// <summary>
	/// Stays on the thrower except after release. In animThrown it follows the javelin only once
	/// the javelin is unparented and its TimeToImpact is below minDurationCameraStaysOnJavelin. The
	/// starter and failed steps fall through to the thrower.
	/// </summary>
	public Transform targetForCamera  {
		get { 
			switch(step)
			{
			
			case STEP.animStart:
			case STEP.run:
			case STEP.animThrow:
				return transform;
			case STEP.animThrown:
				if(javelin.transform.parent == null && javelin.TimeToImpact() < minDurationCameraStaysOnJavelin )
				{
					return javelin.transform;
				}
				else
				{
					return transform;
				}
			}
			return transform;
		}
	}
	
	string strDebug = "infos";

	IEnumerator AnimationStart()
	{
		yield return null;
	}
	
	void Awake()
	{
		// The first instance to wake becomes the shared manager, and later ones leave it
		// unchanged.
		if(!manager) manager = this;
		step = STEP.starter;
		
		// Kept so that Init can put the thrower back for each new attempt.
		startPosition = transform.position;
		startRotation = transform.rotation;
	}
	
	public void Init()
	{
		// Looked up by name each Init; the throw trail later uses it to convert swipe screen
		// points into world points.
		cameraGUI = GameObject.Find("CameraGUI").camera;
		
		transform.position = startPosition;
		transform.rotation = startRotation;
		
		
		animationThrower.Play(clipAnimStart);
		
		// Reparents the javelin to the hand object and zeroes its local pose, undoing the
		// unparenting and physics setup done by Throw.
		javelin.transform.parent = GameObject.Find(javelinParentName).transform;
		javelin.transform.localPosition = Vector3.zero;
		javelin.transform.localEulerAngles = Vector3.zero;
		
		step = STEP.animStart;
		fingerVertMove = false;
		javelinHasBeenThrown = false;
		
		// The run-up starts at the start velocity; the run step then eases it toward the run
		// velocity.
		velocity = throwerStartVelocity;
	}
	
	
	IEnumerator Throw()
	{
		// Set first so targetForCamera can start tracking the released javelin.
		step = STEP.animThrown;
		
		animationThrower.CrossFade(clipAnimThrow);
		
		// Detached from the hand and handed to physics, so the rigidbody velocity set below drives
		// its flight.
		javelin.transform.parent = null;
		javelin.rigidbody.isKinematic = false;
		javelin.collider.isTrigger = false;
		
		
		
		// k is the normalised distance of the throw angle from 45°. For angleThrow = π/8 (22.5°),
		// k = 0.5 and 1−√k ≈ 0.29, so the coefficient is about coefDeltaAngleTo45JavelinSpeed +
		// 0.29·(1 − that value). It is exactly 1 at 45° and falls to
		// coefDeltaAngleTo45JavelinSpeed at 0° or 90°.
		float k = Mathf.Clamp01(Mathf.Abs(Mathf.PI/4-angleThrow) / (Mathf.PI/4));
		float coefAngleJavelinSpeed = Mathf.Lerp(coefDeltaAngleTo45JavelinSpeed,1.0f,1.0f-Mathf.Sqrt(k));
		
		// Uses the same curve on the distance left before the foul line. Throwing right at the
		// line gives k = 0 and a coefficient of 1. At maxDistanceToLimitForJavelinSpeed or
		// farther, the coefficient is coefDistanceToLimitJavelinSpeed, and a negative gap clamps
		// to 0.
		k = Mathf.Clamp01((JavelinThrowerFieldManager.manager.refPosition.x - transform.position.x) / maxDistanceToLimitForJavelinSpeed);
		float coefDistanceJavelinSpeed = Mathf.Lerp(coefDistanceToLimitJavelinSpeed,1.0f,1.0f-Mathf.Sqrt(k));
		Debug.Log("angleThrow = "+angleThrow + "  coefAngleJavelinSpeed = "+coefAngleJavelinSpeed + "  coefDistanceJavelinSpeed = "+coefDistanceJavelinSpeed);
		
		
		strDebug+="\ncoefAngleJavelinSpeed = "+coefAngleJavelinSpeed + " coefDistanceJavelinSpeed = "+coefDistanceJavelinSpeed + " javelinSpeed = "+ javelinSpeed * coefAngleJavelinSpeed * coefDistanceJavelinSpeed;
		
		// The launch direction lies in the x-y plane at angleThrow, and its magnitude is the
		// clamped swipe speed scaled by both coefficients.
		javelin.rigidbody.velocity = new Vector3( Mathf.Cos(angleThrow) ,  Mathf.Sin(angleThrow) , 0.0f ) * javelinSpeed * coefAngleJavelinSpeed* coefDistanceJavelinSpeed;
		
		
		
		timeJavelinWasThrown = TimeManager.manager.elapsedTime;
		
		GameManager.manager.InstantiateActionFX1(javelin.transform.position,-Vector3.forward,Vector3.one);
		
		javelinHasBeenThrown = true;
		// The reaction clip is delayed until the throw clip's full length has played, and idle is
		// queued after it.
		yield return new WaitForSeconds(animationThrower[clipAnimThrow].length);
		
		
		
		
		animationThrower.CrossFade(clipAnimReaction);
		animationThrower.CrossFadeQueued(clipAnimIdle);
	}
	
	void ActionIsOver()
	{
		AthleticEvent.manager.ActionIsOver();
	}
	
	void Update(){
		
		switch(step)
		{
		case STEP.failed:
			// After a foul, the thrower keeps moving at its last velocity with no input handling.
			transform.position += Vector3.right * Time.smoothDeltaTime * velocity;
			break;
		case STEP.animStart:
			// Only the x offset from the recorded start is compared, so the run-up ends once the
			// thrower has covered distToRunStart along +x.
			if((transform.position - startPosition).x < distToRunStart)
			{
				transform.position += Vector3.right * Time.smoothDeltaTime * velocity;
				cameraFollowsTarget.SetPositionRelativeToThrower(transform.position);
			}
			else 
			{
					AthleticEvent.manager.ThrowGO();
				
					animationThrower.CrossFade(clipAnimRun);
					step = STEP.run;
				}
				break;
				
		case STEP.run:
				// Eases toward the run velocity. With t = dt·4, a 0.016 s frame closes about 6.4%
				// of the remaining gap.
				velocity=Mathf.Lerp(velocity, throwerRunVelocity, Time.smoothDeltaTime*4);
				transform.position += Vector3.right * Time.smoothDeltaTime * velocity;
				cameraFollowsTarget.SetPositionRelativeToThrower(transform.position);
				// The foul is checked only while the timer runs. On crossing the limit x, the
				// timer stops, the step becomes failed, ActionIsOver is called after 2 seconds,
				// and the early return skips swipe handling for this frame.
				if(TimeManager.manager.isRunning)
				{
					if(transform.position.x > JavelinThrowerFieldManager.manager.refPosition.x)
					{
						TimeManager.manager.StopTime();
						step = STEP.failed;
						Invoke("ActionIsOver" , 2);
						
						GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("FOUL"),1,2);
						Debug.Log("LIMITE DEPASSEE");
						return;
					}
				}
				
				// Only the first touch is read. Its Began phase records the start time, position
				// and finger id for the end check below.
				if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began  )
				{
					timeFingerStart = Time.time;
					posFingerStart = Input.touches[0].position;
					fingerID = Input.touches[0].fingerId;
					Debug.Log("Touch began : " +fingerID+"   "+posFingerStart );
				}
				
				if(Input.touchCount > 0 && Input.touches[0].fingerId == fingerID )
				{
					if(Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled )
					{
						timeFingerEnd = Time.time;
						posFingerEnd= Input.touches[0].position;
						float coefRescale = 1.0f;
						// Dividing by screenRatio/coefRescale multiplies by coefRescale, so iPad
						// swipes count half. For example, 200 px with screenRatio 2 gives 100
						// units, or 50 on an iPad.
						if(SystemInfo.deviceModel.ToUpper().Contains("IPAD")) coefRescale = 0.5f;
						distanceFinger = (posFingerEnd - posFingerStart).magnitude / (ScreenRatioManager.manager.screenRatio / coefRescale);
						fingerVelocity = (posFingerEnd - posFingerStart) / (timeFingerEnd - timeFingerStart) / (ScreenRatioManager.manager.screenRatio/ coefRescale);
						// Marks a completed swipe. The thresholds below decide whether it becomes
						// a throw.
						fingerVertMove = true;
						
						Debug.Log("Touch ended or canceled : " +fingerID+"   "+Input.touches[0].phase +"   "+distanceFinger +"   "+ fingerVelocity);
						
					}
				}
				
				
				if(fingerVertMove && distanceFinger > minFingerDistToThrow && fingerVelocity.magnitude > minFingerSpeedTothrow)
				{
					Debug.Log("distanceFinger = "+distanceFinger + "fingerVelocity = "+fingerVelocity.magnitude);
					// If the swipe direction is outside the allowed range, no throw happens,
					// although angleThrow is still written clamped.
					if(ComputeAngleThrow(fingerVelocity))
					{
						// Speed is distance and speed contributions added, then clamped. For
						// example, coefficients 0.1 and 0.01 with a 100-unit, 500-unit/s swipe
						// give 10 + 5 = 15 before clamping.
						javelinSpeed = Mathf.Clamp(coefFingerDistToJavelinSpeed * distanceFinger + coefFingerSpeedToJavelinSpeed * fingerVelocity.magnitude, minJavelinSpeed, maxJavelinSpeed);
						strDebug = "distanceFinger = "+distanceFinger + " fingerVelocity = "+fingerVelocity.magnitude+ " javelinSpeed = " + javelinSpeed;
						Debug.Log("javelinSpeed = " +javelinSpeed);
						// Recorded at release for other components to read.
						distanceToLimitWhenThrow = JavelinThrowerFieldManager.manager.refPosition.x - transform.position.x;
				
						// StartCoroutine runs Throw up to its first yield immediately, so the step
						// becomes animThrown within this same call.
						step = STEP.animThrow;
						StartCoroutine(Throw());
						Debug.Log("Vertical Move Has Been Detected: "+fingerVelocity);
						AthleticEvent.manager.PlaySound("FELINE_ROAR_THROW");
						AthleticEvent.manager.PlaySound("THROWING");
						
						GameObject go = Instantiate(MediaManager.manager.GetMedia("THROWN_TRAIL")) as GameObject;
						// The swipe endpoints are projected at a depth equal to the GUI camera's
						// distance from z = 0, so the trail lies in that plane.
						Vector3 p1 = cameraGUI.ScreenToWorldPoint(new Vector3(posFingerStart.x,posFingerStart.y,-cameraGUI.transform.position.z));
						Vector3 p2 = cameraGUI.ScreenToWorldPoint(new Vector3(posFingerEnd.x,posFingerEnd.y,-cameraGUI.transform.position.z));
						go.transform.position = p1;
						// Scaling by the segment length and turning toward p2 stretches the trail
						// prefab over the swipe.
						go.transform.localScale = Vector3.one * (p2 - p1).magnitude;
						go.transform.LookAt(p2);
				
						// The trail colour goes from white to red with the share of maximum speed,
						// which lies between minJavelinSpeed/maxJavelinSpeed and 1.
						float k = javelinSpeed / maxJavelinSpeed; 
						PackedSprite packedSprite = go.GetComponent<PackedSprite>();
						packedSprite.SetColor(Color.Lerp(Color.white, Color.red,k));
						ScaleAndFadeOut scaleAndFadeOut = go.AddComponent<ScaleAndFadeOut>();
						scaleAndFadeOut.destroyOnEnd = true;
						scaleAndFadeOut.sprite = packedSprite;
						scaleAndFadeOut.targetScaleCoef = 1.1f;
						scaleAndFadeOut.duration = 2;
						scaleAndFadeOut.remainingAlpha = 0;
					}
					
				}
				break;
		}
		// The swipe hint is shown only during the run after 3 seconds of elapsed time, and is
		// hidden on every other frame.
		if(step == STEP.run && TimeManager.manager.elapsedTime >3 ){
			SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(true);
		}else{
			SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(false);
		}
	}
	
	bool ComputeAngleThrow(Vector2 fingerVelocity)
	{	
		// Acos of the normalised x gives 0..π, and the sign of y makes downward swipes negative.
		// For example, (1,1) gives π/4 and (1,−1) gives −π/4.
		float angle = Mathf.Acos(fingerVelocity.normalized.x);
		if(fingerVelocity.y <0) angle*= -1;
		
		// angleThrow is always left within range, and the return value reports whether the raw
		// angle was already inside it.
		angleThrow = Mathf.Clamp(angle, minJavelinAngle, maxJavelinAngle);
		return angle >= minJavelinAngle && angle <= maxJavelinAngle;	
	}
	
	public void InstantiateGFX()
	{
		GameObject go = Instantiate(MediaManager.manager.GetMedia("THROWER")) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		
		animationThrower = go.GetComponent<Animation>();
		
		clipAnimStartInitSpeed = animationThrower[clipAnimStart].speed;
		
		// Clip playback is scaled by the ratio of actual to reference velocity so steps match
		// movement. For example, a start velocity of 3 against a reference of 2 plays at 1.5×.
		animationThrower[clipAnimStart].speed *= throwerStartVelocity/refVelocityAnimStart ;
		animationThrower[clipAnimRun].speed *=  throwerRunVelocity/refVelocityAnimRun ;
	}
}
