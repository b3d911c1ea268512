/*
 * Drives the player's paddle character from touch input. Update follows one finger and keeps its
 * recent screen positions. It slides the paddle sideways toward the point under that finger and
 * starts a swing when an upward swipe is fast and long enough. A swing or serve blocks new swipe
 * detection until a callback scheduled with Invoke clears isShooting or isServing when the sped-up
 * clip ends. PingPongManager.manager.step selects the behaviour: in service an upward swipe with
 * the ball parented here reports the serve, and in the player's rally turn a bounds overlap with
 * the ball reports a hit. InstantiateGFX sets the clip speeds and racket transform that Update
 * relies on, and Awake stores the start position that Init restores.
 */
using UnityEngine;
using System.Collections.Generic;

public class PingPongRacket : MonoBehaviour
{
	/// <summary>
	/// normal plays the Shot01 clips and fast plays the Shot02 clips in Shoot.
	/// </summary>
	public enum RACKETSPEED { normal, fast }
	
	public RACKETSPEED racketSpeed;
	
	//OBJECTS & COMPONENTS
	public Transform rotationPoint;
	public PingPongBall ball;
	
	/// <summary>
	/// A point in the racket's local space. Each frame it is moved into this object's space so the
	/// box collider's centre x follows the racket.
	/// </summary>
	public Vector3 localOffsetBallOnRacket;
	
	public Animation animationPongiste;
	/// <summary>
	/// Base move-clip speeds read in InstantiateGFX. Update multiplies them by how far the paddle
	/// lags its target.
	/// </summary>
	private float clipAnimLeftMoveInitSpeed;
	private float clipAnimRightMoveInitSpeed;
	public string clipAnimLeftIdle;
	public string clipAnimLeftMove;
	public string clipAnimLeftServe;
	public string clipAnimLeftShot01;
	public string clipAnimLeftShot02;
	
	public string clipAnimRightIdle;
	public string clipAnimRightMove;
	public string clipAnimRightServe;
	public string clipAnimRightShot01;
	public string clipAnimRightShot02;
	
	public string racketName;
	public Transform racket;
		
	/// <summary>
	/// Distance the paddle has travelled since Init, summed only while not serving. A value under
	/// 0.5 more than 2 s after a serve shows the lateral-slide hint.
	/// </summary>
	private float lateralIncMove;
	public float ampMoveXService;
	public float ampMoveX;
	
	/// <summary>
	/// Multiplies the shot clip speeds in InstantiateGFX and divides the clip length in Shoot, so
	/// ShotFinished fires as the faster clip ends. For example, a 1 s clip with coefficient 2
	/// clears isShooting after 0.5 s.
	/// </summary>
	public float coefTimeAnimShot;
	
	private Vector3 initPos;
	private Vector3 targetPos;	
	
	//TIMING		
	[HideInInspector]
	public float shotHeight;
	
	
	/// <summary>
	/// Unscaled length of the left serve clip, not divided by coefSpeedServiceAnim as in Serve.
	/// </summary>
	public float clipAnimServeTime
	{
		get
		{
			return animationPongiste[clipAnimLeftServe].length;
		}
	}
	
	public BoxCollider boxCollider;
	/// <summary>
	/// Collider size captured in Start. Update always rescales from this value, so the boost factor
	/// never compounds across frames.
	/// </summary>
	private Vector3 boxColliderInitScale;
	
	class FINGERPOS
	{
		public Vector2 pos;
		public float time;
		
		public int fingerID;
		
		public FINGERPOS(int fingerID, Vector2 pos, float time)
		{
			this.fingerID = fingerID;
			this.pos = pos;
			this.time = time;
		}
	}
	
	/// <summary>
	/// Recent samples of the tracked finger, oldest first. At most one is added per frame, and
	/// Update trims the list to ten right after.
	/// </summary>
	private List<FINGERPOS> listFingerPos = new List<FINGERPOS>();
	
	private float timeLatestServe;
	private bool hasServedAtLeastOnce;
	
	/// <summary>
	/// -1 until a touch has begun. Meaningful only while fingerIsDown is true.
	/// </summary>
	private int fingerID = -1;
	private bool fingerIsDown;
	
	private Vector2 fingerVelocity;
	
	private bool fingerVertMove;
	
	private bool isShooting;
	private bool isServing;

	private float timeLatestFingerVerticalMove;

	/// <summary>
	/// True while the ball is parented to this paddle, i.e. held for the serve.
	/// </summary>
	private bool ballIsInTheRacket
	{
		get
		{
			return ball.transform.parent == transform;
		}
	}

	private void Start()
	{
		shotHeight = ball.transform.position.y;
		boxColliderInitScale = new Vector3( boxCollider.size.x, boxCollider.size.y, boxCollider.size.z);
	}
	
	/// <summary>
	/// Puts the paddle back at its Awake position and clears the swing and serve flags and the
	/// lateral distance.
	/// </summary>
	public void Init()
	{
		transform.position = initPos;
		targetPos = initPos;
		
		isShooting = false;
		isServing = false;
		
		lateralIncMove = 0f;
	}
	
	/// <summary>
	/// Re-arms the collider, drops old swipe samples and stops any shot clip so the character waits
	/// in the left idle pose.
	/// </summary>
	public void SetService()
	{
		boxCollider.enabled = true;
		
		listFingerPos.Clear();
		
		isServing = false;
		isShooting = false;
		
		animationPongiste.Stop(clipAnimLeftShot01);
		animationPongiste.Stop(clipAnimLeftShot02);
		animationPongiste.Stop(clipAnimRightShot01);
		animationPongiste.Stop(clipAnimRightShot02);
		animationPongiste.Play(clipAnimLeftIdle);
	}
	
	
	public void Serve()
	{
		isServing = true;
		
		timeLatestServe = Time.time;
		hasServedAtLeastOnce = true;
		
		if(transform.position.x > 0)
			animationPongiste.Play(clipAnimRightServe);	
		else
			animationPongiste.Play(clipAnimLeftServe);	
			
		// The wait is the clip length divided by coefSpeedServiceAnim, which InstantiateGFX also
		// multiplied into the clip speed. A 1.2 s clip with coefficient 1.5 ends serving after 0.8
		// s.
		Invoke("ServiceFinished", animationPongiste[transform.position.x > 0 ? clipAnimRightServe : clipAnimLeftServe].length / PingPongManager.manager.coefSpeedServiceAnim);
	}
	
	/// <summary>
	/// Runs before Start and Init, so initPos holds the scene-placed position.
	/// </summary>
	private void Awake()
	{
		initPos = transform.position;
		targetPos = initPos;
	}
	
	private float minFingerVertSpeedToHit1
	{
		get 
		{
			return PingPongVariables.manager.minFingerVertSpeedToHit1;
		}
	}
	
	
	private float minFingerVertSpeedToHit2
	{
		get 
		{
			return PingPongVariables.manager.minFingerVertSpeedToHit2;
		}
	}
	
	private float minFingerVertDistToHit
	{
		get 
		{
			return PingPongVariables.manager.minFingerVertDistToHit;
		}
	}
	
	private float coefSpeedRacketFollowFinger
	{
		get 
		{
			return PingPongVariables.manager.coefSpeedRacketFollowFinger;
		}
	}

	
	/// <summary>
	/// Walks back from the newest sample while each step rises, summing elapsed time and height
	/// normalised by the screen ratio. It returns true at the first point where the average speed
	/// beats a threshold and the rise beats the minimum distance. For example, samples at y 100,
	/// 140, 200 and times 0, 0.05, 0.1 with ratio 1 give 1200 after one step and 100 units at 1000
	/// after two.
	/// </summary>
	private bool VerticalMoveHasBeenDetected()
	{
		float diffTime = 0;
		float diffvPixelsVertical = 0;
		
		for(int i=listFingerPos.Count-1; i>0; i--)
		{			
			// A flat or falling step ends the run. With fewer than two samples the loop does not
			// run and the result is false.
			if(listFingerPos[i].pos.y - listFingerPos[i-1].pos.y <= 0)
				break;
			
			diffTime += (listFingerPos[i].time - listFingerPos[i-1].time);
			diffvPixelsVertical += (listFingerPos[i].pos.y - listFingerPos[i-1].pos.y) / ScreenRatioManager.manager.screenRatio;
			
			float vVertical = diffvPixelsVertical/diffTime;
			
			//TRICKS CONFIG
			if(vVertical > minFingerVertSpeedToHit2 && diffvPixelsVertical > minFingerVertDistToHit)
			{
				racketSpeed = RACKETSPEED.fast;
				// Direction runs from the oldest rising sample to the newest, scaled by the
				// average upward speed.
				fingerVelocity = (listFingerPos[listFingerPos.Count-1].pos - listFingerPos[i-1].pos).normalized * vVertical;
				// Clearing stops the same swipe from firing again next frame.
				listFingerPos.Clear();
				return true;
			}
			else if(vVertical > minFingerVertSpeedToHit1 && diffvPixelsVertical > minFingerVertDistToHit)
			{
				racketSpeed = RACKETSPEED.fast;
				fingerVelocity = (listFingerPos[listFingerPos.Count-1].pos - listFingerPos[i-1].pos).normalized * vVertical;
				listFingerPos.Clear();
				return true;
			}
		}

		
		return false;
	}
	
	/// <summary>
	/// Stops every clip before playing the swing for the paddle's side. Boost 2 always forces the
	/// fast clip.
	/// </summary>
	private void Shoot()
	{
		isShooting = true;
		animationPongiste.Stop ();

		if(AthleticEvent.manager.isBoost2Active)
			racketSpeed = RACKETSPEED.fast;
		
		switch(racketSpeed)
		{
			case RACKETSPEED.normal:
			
				if(transform.position.x > 0)
					animationPongiste.Play(clipAnimRightShot01);	
				else
					animationPongiste.Play(clipAnimLeftShot01);

				Invoke("ShotFinished", animationPongiste[clipAnimLeftShot01].length / coefTimeAnimShot);
				
			break;
			
			case RACKETSPEED.fast:
			
				if(transform.position.x > 0)
					animationPongiste.Play(clipAnimRightShot02);	
				else
					animationPongiste.Play(clipAnimLeftShot02);

				Invoke("ShotFinished", animationPongiste[clipAnimLeftShot02].length / coefTimeAnimShot);
			
			break;
		}

	}
	
	
	/// <summary>
	/// Each frame it reads touches, detects swipes, moves the paddle, updates the hints and
	/// animation, checks for a ball hit and then refits the collider, in that order.
	/// </summary>
	private void Update()
	{
		
		//VERIFICATION DU FINGERID
		if(Input.touches.Length >= 1)
		{
			// Only Moved and Stationary phases of the tracked finger are recorded, one per frame.
			if(fingerIsDown)
			{
				foreach(Touch touch in Input.touches)
				{
					if(touch.fingerId == fingerID)
					{
					//RECOVERY CURRENT POSITION
						if(touch.phase == TouchPhase.Moved ||
							touch.phase == TouchPhase.Stationary )
						{
							listFingerPos.Add( new FINGERPOS(touch.fingerId, touch.position, Time.time));
							break;
						}
					}
				}
				
			}
			else
			{
				// With no finger tracked, a touch in the Began phase is adopted. If several begin
				// in the same frame, the last one in the array wins.
				foreach(Touch touch in Input.touches)
				{
					//RECOVERY CURRENT FINGER ID
					if(touch.phase == TouchPhase.Began)
					{
						listFingerPos.Clear();
						
						fingerIsDown = true;
						fingerID = touch.fingerId;
					}
				}
			}
		}			
		
		else
		{
			// With no touches at all the finger is released. Its samples stay until the next Began
			// clears them.
			fingerIsDown = false;
		}
		
		
		if(listFingerPos.Count > 10)
		{
			listFingerPos.RemoveAt(0);
		}
		
		//DETECTION
		if (!isShooting && !isServing)
			fingerVertMove = VerticalMoveHasBeenDetected();
		else
			listFingerPos.Clear();
		
		
		// Swipes start swings only in rally steps. In service the same flag is used below to
		// report the serve.
		if(fingerVertMove && !isShooting && !isServing)
			if(PingPongManager.manager.step == PingPongManager.STEP.racketEnemy || PingPongManager.manager.step == PingPongManager.STEP.racketPlayer)
					Shoot();
		
		
		
		Vector3 lastPos = transform.position;
		
		//DEFINE ROOTPOS
		if(fingerIsDown && listFingerPos.Count > 0)
		{
			//position dans l'espace du fingertouch
			
			Ray ray = Camera.main.ScreenPointToRay(listFingerPos[listFingerPos.Count-1].pos);
						
			Plane plane = new Plane(Vector3.forward, transform.position);
			
			float iDist = 0;
			plane.Raycast(ray, out iDist);
			
			Vector3 fingerPt = ray.GetPoint(iDist);

			// The target changes only while idle, and only its x. It stays within ±ampMoveX.
			if(animationPongiste && !isServing && !isShooting)
				targetPos = new Vector3(Mathf.Clamp(fingerPt.x, -ampMoveX, ampMoveX), targetPos.y, targetPos.z);
		}
		
		if(PingPongManager.manager.step == PingPongManager.STEP.service)
		{
			// During service the target is further limited to ±ampMoveXService.
			targetPos = new Vector3(Mathf.Clamp(targetPos.x, -ampMoveXService, ampMoveXService), targetPos.y, targetPos.z);	
		}
	
		if(!isServing)
		{
			// Each frame the paddle covers a fixed fraction of the remaining gap. With coefficient
			// 5 at 0.02 s per frame, that is 10% per frame, or the full gap during service where
			// the factor is 10.
			transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * coefSpeedRacketFollowFinger * (PingPongManager.manager.step == PingPongManager.STEP.service ? 10 : 1));
			lateralIncMove += (transform.position-lastPos).magnitude;
		}
		
		switch(PingPongManager.manager.step)
		{
			case PingPongManager.STEP.service:
			
				// The serve counts only while the timer runs, a swipe was detected this frame and
				// the ball is still held.
				if(TimeManager.manager.isRunning && fingerVertMove && ballIsInTheRacket)
				{
					PingPongManager.manager.RacketHasServed();
				}

				SlidingLateralContinuousFingerTip.manager.gameObject.SetActiveRecursively(false);
				
				// The forward-swipe hint appears only if no serve has happened yet and more than 3
				// s have elapsed.
				if(!hasServedAtLeastOnce && TimeManager.manager.elapsedTime > 3)
				{
					SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(true);
				}
				else
				{
					SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(false);
				}
			
			break;

			case PingPongManager.STEP.racketPlayer:
			case PingPongManager.STEP.racketEnemy:
			
				if(Time.time - timeLatestServe > 2f && lateralIncMove < 0.5f)
				{
					SlidingLateralContinuousFingerTip.manager.gameObject.SetActiveRecursively(true);
				}
				else
				{
					SlidingLateralContinuousFingerTip.manager.gameObject.SetActiveRecursively(false);
				}
				
				SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(false);
				
			break;
			
		}
		
		
		
		//animations
		if (animationPongiste) 
		{
			// Move clip speed grows with the square root of the lag. A 0.25 lag gives 1 + 0.5 × 3
			// = 2.5 times the base speed.
			Vector3 offsetFromTarget = transform.position - targetPos;
			if ( fingerIsDown && offsetFromTarget.magnitude > 0.1f)
			{
				if(transform.position.x > 0)
				{
					Debug.Log("TURTLE RUNNING RIGHT");
					animationPongiste.CrossFade(clipAnimRightMove);
					animationPongiste[clipAnimRightMove].speed = clipAnimRightMoveInitSpeed * (1 + Mathf.Sqrt(offsetFromTarget.magnitude) * 3f);
				}
				else
				{
					Debug.Log("TURTLE RUNNING LEFT");
					animationPongiste.CrossFade(clipAnimLeftMove);
					animationPongiste[clipAnimLeftMove].speed = clipAnimLeftMoveInitSpeed * (1 + Mathf.Sqrt(offsetFromTarget.magnitude) * 3f);
				}
			}
			else
			{
				if(transform.position.x > 0)
				{
					animationPongiste.CrossFade(clipAnimRightIdle);
				}
				else
				{
					animationPongiste.CrossFade(clipAnimLeftIdle);				
				}
			}
		}
			
		
		// During the player's turn, an overlap with the ball swings automatically if no swing is
		// running. The hit is then reported on every frame the overlap lasts.
		if(PingPongManager.manager.step == PingPongManager.STEP.racketPlayer)
		{
			if(ball.collider.bounds.Intersects(collider.bounds))
			{
				if(!isShooting)
				{
					fingerVelocity = Vector3.forward;
					racketSpeed = RACKETSPEED.normal;
					Shoot();
				}
					
				PingPongManager.manager.RacketPlayerHitBall(true, fingerVelocity);
			}
		}
		
		
		if(racket)
		{
			// The racket's ball point is taken into this object's space so the collider centre x
			// tracks it.
			Vector3 racketOffsetLocal = transform.InverseTransformPoint( racket.TransformPoint(localOffsetBallOnRacket) );
			boxCollider.center = new Vector3(racketOffsetLocal.x, boxCollider.center.y, boxCollider.center.z);
			
			// Width grows by 1.15 under the boost. Depth is halved except during a swing.
			if(isShooting)
				boxCollider.size = new Vector3(boxColliderInitScale.x * (AthleticEvent.manager.isBoostActive ? 1.15f : 1f), boxColliderInitScale.y, boxColliderInitScale.z);
			else
				boxCollider.size = new Vector3(boxColliderInitScale.x * (AthleticEvent.manager.isBoostActive ? 1.15f : 1f), boxColliderInitScale.y, boxColliderInitScale.z*0.5f);
			
		}
	}
	
	private void ShotFinished()
	{
		isShooting = false;
	}
	
	private void ServiceFinished()
	{
		isServing = false;	
	}
	
	/// <summary>
	/// Swaps the racket model for a booster model at the same parent and local pose, then destroys
	/// the old one.
	/// </summary>
	public void InstantiateBooster()
	{
		GameObject racketGO = Instantiate( MediaManager.manager.GetMedia("BOOSTER") ) as GameObject;
		racketGO.transform.parent = racket.transform.parent;
		racketGO.transform.localPosition = racket.transform.localPosition;
		racketGO.transform.localEulerAngles = racket.transform.localEulerAngles;
		Destroy(racket.gameObject);
		
		racket = racketGO.transform;
	}
	
	/// <summary>
	/// Creates the character model as a child, puts its renderers on the character layer and
	/// prepares its clips.
	/// </summary>
	public void InstantiateGFX()
	{
                GameObject pongisteGO = Instantiate( MediaManager.manager.GetMedia("PONGISTE") ) as GameObject;
		
		MeshRenderer[] meshRenderers = pongisteGO.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRenderer in meshRenderers)
			meshRenderer.gameObject.layer = LayerMask.NameToLayer("character");
			
		SkinnedMeshRenderer[] skinnedMeshRenderers = pongisteGO.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
			skinnedMeshRenderer.gameObject.layer = LayerMask.NameToLayer("character");
		
		pongisteGO.transform.parent = transform;
		pongisteGO.transform.localPosition = Vector3.zero;
			
		
		animationPongiste = pongisteGO.GetComponentInChildren<Animation>();
		
		clipAnimLeftMoveInitSpeed = animationPongiste[clipAnimLeftMove].speed;
		clipAnimRightMoveInitSpeed = animationPongiste[clipAnimRightMove].speed;
		
		// Idle and move clips go on layer -1, below the default layer 0 of serve and shot clips,
		// so those clips take precedence when both play.
		animationPongiste[clipAnimLeftIdle].layer = -1;
		animationPongiste[clipAnimRightIdle].layer = -1;
		
		animationPongiste[clipAnimLeftMove].layer = -1;
		animationPongiste[clipAnimRightMove].layer = -1;
		
		// Scales the serve and shot speeds once per call. Serve and Shoot divide their waits by
		// the same coefficients.
		animationPongiste[clipAnimRightServe].speed *= PingPongManager.manager.coefSpeedServiceAnim;
		animationPongiste[clipAnimLeftServe].speed *= PingPongManager.manager.coefSpeedServiceAnim;
		
		animationPongiste[clipAnimLeftShot01].speed *= coefTimeAnimShot;
		animationPongiste[clipAnimLeftShot02].speed *= coefTimeAnimShot;
		animationPongiste[clipAnimRightShot01].speed *= coefTimeAnimShot;		
		animationPongiste[clipAnimRightShot02].speed *= coefTimeAnimShot;
		
		animationPongiste.Play(clipAnimLeftIdle);
	
		// Finds the racket by scene object name.
		racket = GameObject.Find(racketName).transform;
	}
}
