/*
 * Drives the player's canoe in a slalom event. A downward swipe on one half of the screen becomes
 * a paddle stroke that sets a forward force and a yaw torque. FixedUpdate applies these to the
 * rigidbody while the stroke lasts, then trims sideways drift and caps speed. Update reads
 * touches, stops the canoe from going back along world z, checks heading and path bounds against
 * the path manager to drive penalties and on-screen signs, and scrolls the water texture. Init
 * resets the canoe and starts a two-second intro before the run state; crossing the arrival
 * switches to animEnd, which stops input and forces.
 */
using UnityEngine;
using System.Collections;

public class Canoe : MonoBehaviour {
	
	/// <summary>
	/// Update and FixedUpdate only steer and check the canoe in run; in starter, animStart and
	/// animEnd the canoe is left to physics, while the camera and water updates run in every state.
	/// </summary>
	public enum STEP {starter, run, animStart, animEnd};
	/// <summary>
	/// Set by the first instance's Awake; later instances leave it unchanged.
	/// </summary>
	public static Canoe manager;
	public STEP step;
	
	private Vector3 startPosition;
	private Quaternion startRotation;
	private Quaternion previousRotation;
	
	public CanoeCameraFollowTarget cameraFollow;
	
	private Camera cameraGUI;
	
	public Transform rotationPoint;
	public Transform water;
	private Quaternion waterStartRotation;
	public float waterSpeedCoef;
	
	public Animation animationRower;
	private float clipAnimRowingInitSpeed;
	public string clipAnimRowingLeft;
	public string clipAnimRowingRight;
	public string clipAnimIdle;
	public string clipAnimFail;
	public float timeRowEntersWaterAnimRow;
	
	public CanoeSlalomPathManager pathManager;
	/// <summary>
	/// Furthest world z reached in this run; Update clamps the position to it so the canoe cannot
	/// move back past it, and Init resets it to 0.
	/// </summary>
	private float maxPosZ;
	
	private Vector3 lookAtTarget;
	
	//finger variables
	private bool fingerVertMove;
	private Vector2 fingerVelocity;
	
	private float timeFingerStart;
	private float timeFingerEnd;
	
	private Vector2 posFingerStart;
	private Vector2 posFingerEnd;
	private float distanceFinger;
	
	/// <summary>
	/// Finger that began the current swipe; it stays -1 until the first Began touch, so no end
	/// phase is accepted before a start has been recorded.
	/// </summary>
	private int fingerID = -1;
	
	private bool rowingLeft;
	private bool rowingRight;
	
	private bool hasRowedAtLeastOnce;
	
	private float boosterCoef1 = 1.0f;
	private float boosterCoef2 = 1.0f;
	
	private bool boosterCoef1SetupOK;
	private bool boosterCoef2SetupOK;
	
	/// <summary>
	/// Computed on first read and then cached: 1 with no boost, the booster-1 value with boost 1,
	/// and the booster-2 value whenever boost 2 is active, since that assignment comes last. The
	/// flag is never cleared, so the value stays fixed for this object's lifetime.
	/// </summary>
	private float BoosterCoef1
	{
		get
		{
			if (!boosterCoef1SetupOK)
			{
				if (AthleticEvent.manager.isBoost1Active) boosterCoef1 = CanoeVariables.manager.booster1Coef1;
				if (AthleticEvent.manager.isBoost2Active) boosterCoef1 = CanoeVariables.manager.booster2Coef1;
				boosterCoef1SetupOK = true;
			}
			return boosterCoef1;			
		}
	}
	
	/// <summary>
	/// Same lazy caching as BoosterCoef1, for the coefficient that scales the stroke force.
	/// </summary>
	private float BoosterCoef2
	{
		get
		{
			if (!boosterCoef2SetupOK)
			{
				if (AthleticEvent.manager.isBoost1Active) boosterCoef2 = CanoeVariables.manager.booster1Coef2;
				if (AthleticEvent.manager.isBoost2Active) boosterCoef2 = CanoeVariables.manager.booster2Coef2;
				boosterCoef2SetupOK = true;
			}
			return boosterCoef2;			
		}
	}

	
	/// <summary>
	/// 0.5 above the canoe's capped speed, booster included; CanoeChickenPath uses it as its flying
	/// speed.
	/// </summary>
	public float chickenSpeed{
		
		get{return canoeMaxSpeed + .5f;}
		
	}
	
	Vector3 moveVect= Vector3.zero;
	Vector3 rotateVect= Vector3.zero;

	private float minFingerDistToThrow 
	{
		get {return CanoeVariables.manager.minFingerDistToThrow;}
	}
	
	private float minFingerSpeedToThrow
	{
		get {return CanoeVariables.manager.minFingerSpeedTothrow;}
	}
	
	private float canoeDrag
	{
		get {return CanoeVariables.manager.canoeDrag;}
	}

	private float canoeAngularDrag
	{
		get {return CanoeVariables.manager.canoeAngularDrag;}
	}
	
	/// <summary>
	/// Speed cap applied in FixedUpdate; boost 1 or 2 can scale it through BoosterCoef1.
	/// </summary>
	private float canoeMaxSpeed
	{
		get {return CanoeVariables.manager.canoeMaxSpeed * BoosterCoef1;}
	}
	
	private float canoeSteeringForceCoef
	{
		get {return CanoeVariables.manager.canoeSteeringForceCoef * BoosterCoef2;}
	}
	
	private float canoeRotatingTorqueCoef
	{
		get {return CanoeVariables.manager.canoeRotatingTorqueCoef;}
	}
	private float canoeDriftCancel
	{
		get {return CanoeVariables.manager.canoeDriftCancel;}
	}

	private float canoeMaxAngularSpeed
	{
		get {return CanoeVariables.manager.canoeMaxAngularSpeed;}
	}
	
	private float coefSpeedAnimRow
	{
		get {return CanoeVariables.manager.coefSpeedAnimRow;}
	}
	
	[HideInInspector]
	public GameObject collidingObject; 
	 
	/// <summary>
	/// Set by OnCollisionEnter on a frontal hit and consumed by the next FixedUpdate, which applies
	/// the expulsion.
	/// </summary>
	private bool addOppositeForceNextFrame; 
	/// <summary>
	/// Time of the last expulsion; both the collision check and FixedUpdate require
	/// timeBetweenExpulsions to have passed since then.
	/// </summary>
	private float timeLatestCollisionForceAndTorque;
	private float expulsionForce
	{
		get {return CanoeVariables.manager.expulsionForce;}
	}
	
	private float expulsionTorque
	{
		get {return CanoeVariables.manager.expulsionTorque;}
	}
	
	private float timeBetweenExpulsions
	{
		get {return CanoeVariables.manager.timeBetweenExpulsions;}
	}
	
	void Awake()
	{
		if (!manager) manager = this;
		
		
		step = STEP.starter;
		startPosition = transform.position;
		startRotation = transform.rotation;
		
		previousRotation = startRotation;
		
		if (water) waterStartRotation = water.rotation;
		
		Debug.Log("startRotation.eulerAngles.y  = " + startRotation.eulerAngles.y);


	}
	
	/// <summary>
	/// Intro wait: after two seconds it calls ThrowGO(0) and switches to run, and only then do
	/// input and forces take effect.
	/// </summary>
	IEnumerator AnimationStart()
	{
		yield return new WaitForSeconds(2);
		AthleticEvent.manager.ThrowGO(0);
		step = STEP.run;
	}
	
	public void AnimateFail()
	{
		animationRower.CrossFade(clipAnimFail);
	}
	
	/// <summary>
	/// Restores the start pose, drag and state for a new run, using the pose captured in Awake; it
	/// sets animStart and the coroutine later moves to run. The GUI camera found by the name
	/// CameraGUI is needed by the swipe trail in Update.
	/// </summary>
	public void Init()
	{
	
		cameraGUI = GameObject.Find("CameraGUI").camera;
		
		rigidbody.drag = canoeDrag;
		rigidbody.angularDrag = canoeAngularDrag;
		
		transform.position = startPosition;
		transform.rotation = startRotation;
		
		maxPosZ = 0;
		
		lookAtTarget = transform.position + transform.forward;
		
		step = STEP.animStart;
		
		previousRotation = startRotation;
		
		if (water) water.rotation = waterStartRotation;
		// Clears any stroke left over from the previous run so FixedUpdate applies no force.
		ResetForceAndTorque();
		StartCoroutine(AnimationStart());
		
	}
	

	
	/// <summary>
	/// Ends a stroke: with both rowing flags false, FixedUpdate applies no propulsion. Update
	/// schedules it with a delay after each stroke.
	/// </summary>
	void ResetForceAndTorque()
	{
		rowingLeft = false;
		rowingRight = false;

		moveVect= Vector3.zero;
		rotateVect = Vector3.zero;
		
	}
	
	/// <summary>
	/// Flickers all child renderers for the given number of seconds, then turns them back on. Since
	/// frameCount % 20 must exceed 5, frames 0–5 of every 20 are hidden and frames 6–19 shown; for
	/// example, frame 3 is off and frame 10 is on.
	/// </summary>
	IEnumerator BlinkRenderers(float duration)
	{
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
		SkinnedMeshRenderer[] smeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		float elapsedTime = 0;
		int frameCount = 0;
		while (elapsedTime < duration)
		{
			bool enable = ((frameCount++)%20) > 5;
			foreach(MeshRenderer r in meshRenderers) r.enabled = enable;
			foreach(SkinnedMeshRenderer sr in smeshRenderers) sr.enabled = enable;
			
			elapsedTime+= Time.deltaTime;
			yield return null;
		}
		
		foreach(MeshRenderer r in meshRenderers) r.enabled = true;
		foreach(SkinnedMeshRenderer sr in smeshRenderers) sr.enabled = true;
		
	}
	
	/// <summary>
	/// Snaps the canoe to the nearest path point, shifted by the path manager to a spot clear of
	/// obstacles (passing 4.5). The canoe then faces the path direction, all motion is zeroed, and
	/// it blinks for two seconds.
	/// </summary>
	public void RepositionCanoeOnPath()
	{
		Vector3 closestPointOnPath;
		Vector3 pathDirection = pathManager.GetClosestPathDirection(transform.position, out closestPointOnPath);
		transform.position = pathManager.GetClosestSpotOutOfObstacles(closestPointOnPath, pathDirection, 4.5f);
		transform.LookAt(transform.position + pathDirection);
		
		// Zeroing the stored stroke vectors means FixedUpdate pushes nothing, even if a rowing
		// flag is still set, until the next stroke.
		moveVect = Vector3.zero;
		rotateVect = Vector3.zero;
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		StartCoroutine(BlinkRenderers(2));
	}
	
	void Update () 
	{
		switch(step)
		{
		case STEP.starter:
			break;
			
		case STEP.animStart:
			break;
						
		case STEP.run:
		
			//Get input to move go
			if (Input.touchCount>0)
			{
				if (Input.touches[0].phase == TouchPhase.Began)
				{
					timeFingerStart = Time.time;
					posFingerStart = Input.touches[0].position;
					
					fingerID = Input.touches[0].fingerId;
				}
			}

			// When that same finger lifts or is cancelled, the distance and velocity are computed
			// in units divided by the screen ratio, and fingerVertMove marks a swipe as ready to
			// judge.
			if (Input.touchCount>0) 
			{
				if (Input.touches[0].fingerId == fingerID)
				{
					if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
					{
						
						timeFingerEnd = Time.time;
						posFingerEnd = Input.touches[0].position;
						
						distanceFinger = (posFingerEnd - posFingerStart).magnitude/ScreenRatioManager.manager.screenRatio;
						fingerVelocity = (posFingerEnd - posFingerStart)/(timeFingerEnd - timeFingerStart)/ScreenRatioManager.manager.screenRatio;
					
						fingerVertMove = true;
					}
				}
			}
			
			// A stroke needs a downward swipe (screen y decreases), a start and end on the same
			// half of the screen, a length over minFingerDistToThrow, and no row clip playing.
			// Otherwise the flag stays set, so a finished swipe can still trigger once a running
			// stroke clip ends.
			if (fingerVertMove && posFingerEnd.y<posFingerStart.y && 
				Mathf.Sign(posFingerEnd.x - Screen.width/2) == Mathf.Sign(posFingerStart.x-Screen.width/2) && 
				distanceFinger>minFingerDistToThrow &&
				!animationRower.IsPlaying(clipAnimRowingLeft) &&
				!animationRower.IsPlaying(clipAnimRowingRight))
			{
				fingerVertMove = false;
				
				// Cancelling the pending reset keeps an earlier stroke's timer from cutting this
				// one short. The new reset fires after the right clip's length;
				// AnimationState.length does not include the speed scaling set in InstantiateGFX.
				CancelInvoke("ResetForceAndTorque");
				Invoke("ResetForceAndTorque",animationRower[clipAnimRowingRight].length);
				 
				// A swipe on the right half rows on the right: a forward force plus a negative yaw
				// torque, which turns the bow left in Unity's left-handed frame. The left half
				// mirrors this with a positive torque.
				if(posFingerEnd.x > Screen.width/2)			
				{
					hasRowedAtLeastOnce = true;
					rowingLeft = false;
					rowingRight = true;
					
					moveVect = transform.forward * canoeSteeringForceCoef;
					
					rotateVect = -Vector3.up * canoeRotatingTorqueCoef;
					
					
					animationRower.CrossFade(clipAnimRowingRight);
					animationRower.CrossFadeQueued(clipAnimIdle);
					
					AthleticEvent.manager.PlaySound("ROW_RIGHT",0);
					
					
				}
				else
				{
					hasRowedAtLeastOnce = true;
					rowingRight = false;
					rowingLeft = true;
					
					moveVect = transform.forward * canoeSteeringForceCoef;
					
					rotateVect = Vector3.up * canoeRotatingTorqueCoef;

					animationRower.CrossFade(clipAnimRowingLeft);
					animationRower.CrossFadeQueued(clipAnimIdle);
					
					AthleticEvent.manager.PlaySound("ROW_LEFT",0);
				}
				
				
				// Draws the swipe as a trail sprite. Both screen points are mapped through the GUI
				// camera at a depth of minus its z position; the sprite is placed at the start,
				// scaled by the swipe's world length, aimed at the end and doubled along x, then
				// faded over one second and destroyed.
				GameObject go = Instantiate(MediaManager.manager.GetMedia("THROWN_TRAIL")) as GameObject;
				
				Vector3 posStart;
				posStart = cameraGUI.ScreenToWorldPoint(new Vector3(posFingerStart.x,posFingerStart.y,-cameraGUI.transform.position.z));
				
				Vector3 posEnd;
				posEnd = cameraGUI.ScreenToWorldPoint(new Vector3(posFingerEnd.x,posFingerEnd.y,-cameraGUI.transform.position.z));
				
				go.transform.position = posStart;
				
				go.transform.localScale = Vector3.one * (posEnd - posStart).magnitude;
				
				go.transform.LookAt(posEnd);
									go.transform.localScale = new Vector3(go.transform.localScale.x*2f,go.transform.localScale.y,go.transform.localScale.z);

				
				float f;
				
				f = 0;
				
				
				PackedSprite aSprite;
				aSprite = go.GetComponent<PackedSprite>();
				// f is 0, so the colour lerp yields plain white.
				aSprite.SetColor(Color.Lerp(Color.white,Color.red,f));
				
				ScaleAndFadeOut aScaleAndFade;
				
				aScaleAndFade = go.AddComponent<ScaleAndFadeOut>();
				
				aScaleAndFade.destroyOnEnd = true;
				aScaleAndFade.sprite = aSprite;
				aScaleAndFade.targetScaleCoef = 1f;
				aScaleAndFade.duration = 1;
				
			}
										

			
			// Ratchet on world z: if the canoe drifts behind maxPosZ it is put back there, so
			// progress along z cannot be lost.
			transform.position = new Vector3(transform.position.x, 
												transform.position.y,
												Mathf.Max(maxPosZ,transform.position.z));
												
			maxPosZ = Mathf.Max(maxPosZ,transform.position.z);
			

			
			//check if the canoe is in the good way
			Vector3 closestPointOnPath;
			Vector3 pathDirection = pathManager.GetClosestPathDirection(transform.position, out closestPointOnPath);
			
			
			//Is the canoe in the good way ?
			if (Vector3.Dot(transform.forward,pathDirection) < Mathf.Cos(Mathf.PI* 1.5f/3))
			{
				rigidbody.velocity *= .9f;
			}
			
			//Faire disparaitre la flèche si on revient dans le sens du courant et qu'on avait le signe (rotation);
			//Sinon afficher le signe
			if (Vector3.Dot(transform.forward,pathDirection) < Mathf.Cos(Mathf.PI* 3f/4f))
			{
				UTurnManager.manager.gameObject.SetActiveRecursively(true);
			}
			else
			{
				UTurnManager.manager.gameObject.SetActiveRecursively(false);
			}

			previousRotation = transform.rotation;
			
			Vector3 pointClosestExteriorPath;
			float outerBound;


			// Inside the path, the penalty stops, the whistle timer resets and the red cross
			// hides. Outside, the penalty starts and the chicken whistles at its own interval.
			if (pathManager.IsPointInsidePath(transform.position,out pointClosestExteriorPath,out outerBound))
			{
				AthleticEvent.manager.StopPenalty();
				CanoeChickenPath.manager.CanoeIsInsidePath();
				RedCrossManager.manager.gameObject.SetActiveRecursively(false);
			}
			else
			{
				Debug.Log("OUT distance = " + outerBound + " signe cross = " + Vector3.Cross(transform.forward ,pointClosestExteriorPath).y);
				AthleticEvent.manager.StartPenalty();
				CanoeChickenPath.manager.CanoeIsOutsidePath();
				RedCrossManager.manager.gameObject.SetActiveRecursively(true);
				// Being more than 5 outside the bound, with a positive y on the cross product,
				// slows the canoe by 10% and grows the stroke torque by 10% per frame. This
				// compounds until ResetForceAndTorque runs; for example, three frames give 1.1³ ≈
				// 1.33 times the torque.
				if(outerBound > 5)
				{
					if (Vector3.Cross(transform.forward ,pointClosestExteriorPath).y > 0)
					{
						rigidbody.velocity *= 0.9f;
						rotateVect *=1.1f;
					}
				}

			}
			
			// The swipe hint appears once the event timer passes 3 with no stroke made, and hides
			// after the first stroke.
			if(!hasRowedAtLeastOnce && TimeManager.manager.elapsedTime > 3)
			{
				SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(true);
			}
			else
			{
				SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(false);
			}
			
			break;
			
		case STEP.animEnd:
			break;
		}
		
		// Runs in every state: the water's rotation is pinned to its start value, and its texture
		// scrolls each frame by 0.0001 times the canoe's x velocity and negated z velocity.
		if (water)
		{
			water.rotation = waterStartRotation;
			Material mat = water.renderer.material;
			mat.mainTextureOffset += .0001f * new Vector2(rigidbody.velocity.x,-rigidbody.velocity.z);
		}
	}
	
	void FixedUpdate()
	{
		switch(step)
		{
		case STEP.starter:
			break;
			
		case STEP.animStart:
			break;
			
		case STEP.run:
			// Force and torque are zero unless a stroke is active; the stored stroke vectors are
			// reapplied on every physics step until the delayed reset.
			Vector3 force = Vector3.zero;
			Vector3 torque = Vector3.zero;
			
			if (rowingLeft || rowingRight)
			{
				force = moveVect;
				torque = rotateVect;
			}
			
			// The expulsion pushes backward along the canoe and adds torque in the direction of
			// its current spin; Mathf.Sign returns 1 for zero. The cooldown is checked again here,
			// and the flag is cleared either way, so a blocked request is dropped.
			if(addOppositeForceNextFrame)
			{

				
				if (Time.time - timeLatestCollisionForceAndTorque>timeBetweenExpulsions)
				{
					force += -transform.forward * expulsionForce;

					torque += (Mathf.Sign(rigidbody.angularVelocity.y) * Vector3.up) * expulsionTorque;
				
					timeLatestCollisionForceAndTorque = Time.time;
				}

			    addOppositeForceNextFrame = false;
			}
			
			
			rigidbody.AddForce(force);
			rigidbody.AddTorque(torque);
			
			// Splits the velocity into forward and sideways parts and scales the sideways part by
			// canoeDriftCancel. The cap then keeps the original speed but uses the new direction:
			// for example, (3,0,4) with forward +z and a factor of 0.5 becomes (1.5,0,4),
			// renormalised and given length min(cap, 5).
			Vector3 velocityAlongForwardVector = Vector3.Dot(rigidbody.velocity, transform.forward) * transform.forward;
			Vector3 velocityAlongOtherVector = rigidbody.velocity - velocityAlongForwardVector;
				
			velocityAlongOtherVector *= canoeDriftCancel;
				
			Vector3 velocity =   velocityAlongOtherVector + velocityAlongForwardVector;
				
					
				
			rigidbody.velocity = velocity.normalized * Mathf.Min(canoeMaxSpeed, rigidbody.velocity.magnitude);
			
			// Backward motion loses 5% per physics step.
			if (Vector3.Dot(rigidbody.velocity,transform.forward)<0) 
			{
				rigidbody.velocity*=.95f;
			}

			
			break;
			
		case STEP.animEnd:
			break;
		}
		
		// The camera follows in every state, on the physics step.
		cameraFollow.PositionCamera();
				
	}
	/// <summary>
	/// collidingObject tracks the latest contact and is set to null on any exit, even while another
	/// contact remains.
	/// </summary>
	void OnCollisionStay(Collision col)
	{
		collidingObject = col.gameObject;
	}
	
	void OnCollisionEnter(Collision col)
	{
		collidingObject = col.gameObject;
		
		// Objects whose names contain OBSTACLE, ILOT or STAND, in any case, count as hard hits.
		// Only the first contact point ahead of the canoe's centre matters; outside the cooldown
		// it plays the impact sound and asks FixedUpdate for an expulsion.
		if ( col.gameObject.name.ToUpper().Contains("OBSTACLE") || 
			col.gameObject.name.ToUpper().Contains("ILOT") ||
			col.gameObject.name.ToUpper().Contains("STAND") )
		{
			foreach(ContactPoint contact in col.contacts)
			{
				if (Vector3.Dot(contact.point-transform.position,transform.forward)>0)
				{		
					if (Time.time - timeLatestCollisionForceAndTorque>timeBetweenExpulsions)
					{
						AthleticEvent.manager.PlaySound("IMPACT2",0);	
						addOppositeForceNextFrame = true;
					}
					break;
				}
			}
			
		}

		// A buoy is pushed with force 30 forward and toward the side it lies on relative to the
		// canoe; for example, a buoy at local x > 0 goes forward-right.
		if (col.gameObject.name.ToUpper().Contains("BUOY"))
		{
			Vector3 localBuoyPos = transform.InverseTransformPoint(col.transform.position);
			col.rigidbody.AddForce((transform.forward + transform.right * Mathf.Sign(localBuoyPos.x)).normalized * 30f);
		}
		
	}
	
	void OnCollisionExit(Collision col)
	{
		collidingObject = null;
	}
	
	void OnTriggerEnter(Collider col)
	{
	}
	
	/// <summary>
	/// Entering animEnd stops input, stroke forces and path checks. The timer stops, the result is
	/// reported, and the fail clip plays if the objective was not reached.
	/// </summary>
	public void CanoeHasCrossedArrival()
	{
		Debug.Log("ActionIsOver");
		step = STEP.animEnd;
		
		TimeManager.manager.StopTime();
		AthleticEvent.manager.PlayerHasFinishedEvent(true);
		if(!AthleticEvent.manager.objectiveIsReached)
		{
			AnimateFail();
			
		}
		

		
	}
	
	//Animation events
	void InstantiateSplashRightRow()
	{
		// Takes a splash from the recycler pool and parents it to the canoe at a fixed local
		// offset so it moves with the boat, then restarts its sprite animation.
		GameObject go = ObjectRecyclerManagement.manager.NextFree("ROWSPLASH_RIGHT");
	
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3(.4f,0f,.2f);
		go.transform.localEulerAngles = Vector3.zero;
		
		go.GetComponent<PackedSprite>().PlayAnim(0);
	}
	
	void InstantiateSplashLeftRow()
	{
		GameObject go = ObjectRecyclerManagement.manager.NextFree("ROWSPLASH_LEFT");
		
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3(-.33f,0f,.13f);
		go.transform.localEulerAngles = Vector3.zero;
		
		go.GetComponent<PackedSprite>().PlayAnim(0);
	}
	
	/// <summary>
	/// Called by name through the animation events that InstantiateGFX adds at
	/// timeRowEntersWaterAnimRow into each row clip.
	/// </summary>
	void RightRowEntersWater()
	{

		InstantiateSplashRightRow();
	}

	void LeftRowEntersWater()
	{

		InstantiateSplashLeftRow();
	}
	//Special methods Booster
	
	GameObject rowGfxGO;
	GameObject canoeGfxGO;
	GameObject rowerGfxGO;
	
	public string rowParentName;
	
	/// <summary>
	/// Builds the canoe and rower graphics 0.15 above the pivot and speeds both row clips by
	/// coefSpeedAnimRow. It adds a splash event to each clip and attaches the paddle graphic under
	/// the object named rowParentName. It must run before any stroke, since Update reads clips from
	/// animationRower, and before InstantiateBooster.
	/// </summary>
	public void InstantiateGFX()
	{

		
		float canoesHeight = 0.15f;
		
		canoeGfxGO = Instantiate(MediaManager.manager.GetMedia("CANOE")) as GameObject;
		canoeGfxGO.transform.parent = transform;
		canoeGfxGO.transform.localPosition = new Vector3(0,canoesHeight,0);
		canoeGfxGO.transform.localEulerAngles = Vector3.zero;	
			
		rowerGfxGO = Instantiate(MediaManager.manager.GetMedia("ROWER")) as GameObject;
		rowerGfxGO.transform.parent = transform;
		rowerGfxGO.transform.localPosition = new Vector3(0,canoesHeight,0);
		rowerGfxGO.transform.localEulerAngles = Vector3.zero;	
		
		animationRower = rowerGfxGO.GetComponentInChildren<Animation>();
		
		// The left clip's speed is saved before the scaling is applied.
		clipAnimRowingInitSpeed = animationRower[clipAnimRowingLeft].speed;
		
		animationRower[clipAnimRowingLeft].speed *= coefSpeedAnimRow;
		animationRower[clipAnimRowingRight].speed *= coefSpeedAnimRow;
		animationRower.Play(clipAnimIdle);
		
		AnimationEvent animEvent;
		
		animEvent = new AnimationEvent();
		animEvent.time = timeRowEntersWaterAnimRow;
		animEvent.functionName = "RightRowEntersWater";
		animationRower.GetClip(clipAnimRowingRight).AddEvent(animEvent);
		
		animEvent = new AnimationEvent();
		animEvent.time =timeRowEntersWaterAnimRow;
		animEvent.functionName = "LeftRowEntersWater";
		animationRower.GetClip(clipAnimRowingLeft).AddEvent(animEvent);
		
		rowerGfxGO.AddComponent<CanoeRowingSplashEventRelay>();
		
		rowGfxGO = Instantiate(MediaManager.manager.GetMedia("ROW")) as GameObject;
		rowGfxGO.transform.parent = GameObject.Find(rowParentName).transform;
		rowGfxGO.transform.localPosition = Vector3.zero;
		rowGfxGO.transform.localEulerAngles = Vector3.zero;	
		

	}
	
	/// <summary>
	/// Swaps the paddle graphic for the booster graphic at the same parent and local pose; rowGfxGO
	/// must already be set by InstantiateGFX.
	/// </summary>
	public void InstantiateBooster()
	{
		GameObject boosterGO;
		
		boosterGO = Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject;
		
		boosterGO.transform.parent = rowGfxGO.transform.parent;
		boosterGO.transform.localPosition = rowGfxGO.transform.localPosition;
		boosterGO.transform.localEulerAngles = rowGfxGO.transform.localEulerAngles;
		
		Destroy(rowGfxGO);
		
		rowGfxGO = boosterGO;

	}
}
