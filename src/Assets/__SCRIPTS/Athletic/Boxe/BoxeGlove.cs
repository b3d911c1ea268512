/*
 * Drives one boxing glove through a small state machine: hidden below the screen at start,
 * following a finger while defending, playing a punch animation while attacking, and drifting to a
 * fixed pose on KO. While defending, a glove locks to the first new touch that raycasts onto its
 * collider and follows that finger until it lifts. The `move` total and the "locked at least once"
 * flag are static, so both gloves share them. They decide together whether the sliding finger hint
 * is shown. `InstantiateGFX` must run before `Update` or the attack coroutine, since both rotate
 * the graphic it creates.
 */
using UnityEngine;
using System.Collections;

public class BoxeGlove : MonoBehaviour
{
	// PUBLIC
	public enum STEP{start,attacking,defending,ko};
	public STEP					step;
	public Boxer.SIDE			side;
	public SphereCollider		sphCollider;
	// INSPECTOR
	public Vector3				gloveGfxLocalPos;
	public Vector3				gloveGfxLocalScale;
	public Vector3				gloveGfxLocalEulerDefending;
	public Vector3				gloveGfxLocalEulerIdle;
	public Vector3				gloveGfxLocalEulerAttacking;
	// PRIVTE
	[HideInInspector] bool		iLocked;
	/// <summary>
	/// -1 means no finger owns this glove; otherwise it holds the `fingerId` that locked it.
	/// </summary>
	private int					fingerID=-1;
	/// <summary>
	/// Set to 0 on lock and to `Time.time` on release; `Update` holds the glove still for 0.25 s
	/// after a release.
	/// </summary>
	private float				timeGloveHasBeenReleased;
	// INSPECTOR
	public Material				debugMaterial;
	private float gloveMoveSpeedLerpCoef { get{ return BoxeVariables.manager.gloveMoveSpeedLerpCoef; } }
	private float gloveMoveHomeSpeedLerpCoef { get{ return BoxeVariables.manager.gloveMoveHomeSpeedLerpCoef; } }
	private float gloveSizeCoef { get{ return BoxeVariables.manager.gloveSizeCoef; } }
	
	/// <summary>
	/// Sum of distances moved by both gloves while defending, used only to decide whether to show
	/// the sliding hint.
	/// </summary>
	static private float 	move=0;
	
	// Accesseurs
	public bool locked {get{return iLocked;}set{iLocked=value;}}
	
	/// <summary>
	/// Snaps the glove to the position `Boxer.manager` returns for a zero input and enables
	/// defending.
	/// </summary>
	public void StartAnimateHasFinished() {
		transform.position=Boxer.manager.GetGlovePosition(Vector2.zero,side);
		step = STEP.defending;
	}
	
	/// <summary>
	/// Resets the shared static hint counters as well as this glove's step.
	/// </summary>
	public void Init() {
		step = STEP.start;
		move = 0;
		oneGloveHasBeenLockedAtLeastOnce = false;
	}
	
	/// <summary>
	/// Punch out and back: `Mathf.Sin(k*PI)` rises 0→1→0, so with 0.25 s the glove is fully
	/// extended at 0.125 s and back at 0.25 s.
	/// </summary>
	private IEnumerator AnimateAttackingGloveCoroutine(Vector3 targetPos, bool attackSuccess=true) {
		float duration = 0.25f;
		float elapsedTime = 0;
		Vector3 startPos = transform.position;
		// Overshoots the target by 0.3 along the approach direction and 0.4 toward the camera's
		// forward axis; a missed punch stops halfway between start and this point.
		Vector3 gloveTargetPos = targetPos+(targetPos-startPos).normalized*0.3f+Camera.main.transform.forward*0.4f;
		if(attackSuccess==false) {
			gloveTargetPos = (gloveTargetPos+startPos)/2;
		}
		bool hitHasBeenDisplayed = false;
		Vector3 startEuler = boxeGloveGFXGO.transform.localEulerAngles;
		Vector3 endEuler;
		// Only the Y rotation changes: left gloves swing toward 0°, right gloves toward 360°.
		if(side == Boxer.SIDE.left) {
			endEuler = new Vector3(startEuler.x,0,startEuler.z);
		}
		else {
			endEuler = new Vector3(startEuler.x,360,startEuler.z);
		}
		
		while(elapsedTime<duration) {
			float k = elapsedTime/duration;
			// POSITION
			transform.position = Vector3.Lerp(startPos,gloveTargetPos,Mathf.Sin(k * Mathf.PI));
			boxeGloveGFXGO.transform.localEulerAngles=Vector3.Lerp(startEuler,endEuler,Mathf.Sin(k * Mathf.PI));
			// The hit or guard effect fires once, on the first frame past the peak of the punch.
			if(hitHasBeenDisplayed==false && k > 0.5f) {
				hitHasBeenDisplayed = true;
				Debug.Log("BoxeGlove coroutine attackSuccess = " + attackSuccess);
				if(attackSuccess) {
					Vector3	oppHeadScreenPos = Camera.main.WorldToScreenPoint(BoxeManager.manager.opponent.headGO.transform.position);
					// Re-projects the opponent head's screen point 2.5 units in front of the
					// camera, so the effect sits between camera and head.
					oppHeadScreenPos.z = 2.5f;
					Vector3 hitPos = Camera.main.ScreenToWorldPoint(oppHeadScreenPos);
					if(AthleticEvent.manager.isBoostActive) {
						GameManager.InstantiateHit(5,hitPos,-Camera.main.transform.forward,Vector3.one * 1,0.5f,0);
					}
					else {
						GameManager.InstantiateHit(4,hitPos,-Camera.main.transform.forward,Vector3.one * 1,0.5f,0);
					}
				}
				else {
					Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
					Vector3 hitPos = Camera.main.ScreenToWorldPoint(pos);
					GameManager.InstantiateHit(6,hitPos,-Camera.main.transform.forward,Vector3.one * 0.2f,0.5f,0).layer=LayerMask.NameToLayer("glove");
					AthleticEvent.manager.PlaySound("GUARD" + Random.Range(1,3));
				}
			}
			elapsedTime+=Time.deltaTime;
			yield return null;
		}
		// Restores the exact start pose so rounding from the last lerp frame does not accumulate.
		transform.position=startPos;
		boxeGloveGFXGO.transform.localEulerAngles = startEuler;
		yield return null;
		step = STEP.defending;
	}
	
	/// <summary>
	/// Clears the lock so the punching glove stops following its finger; the coroutine returns it
	/// to defending.
	/// </summary>
	public void AnimateAttackingGlove(Vector3 targetPos, bool attackSuccess=true) {
		step = STEP.attacking;
		locked = false;
		Debug.Log("BoxeGlove attackSuccess = " + attackSuccess);
		StartCoroutine(AnimateAttackingGloveCoroutine(targetPos,attackSuccess));
	}
	
	private bool GloveHasBeenTouched(Vector2 screenPos) {
		Ray ray=Camera.main.ScreenPointToRay(screenPos);
		RaycastHit hit;
		return(collider.Raycast(ray,out hit, Mathf.Infinity));
	}
	
	private static bool oneGloveHasBeenLockedAtLeastOnce;
	// Update is called once per frame
	void Update ()
	{
		Vector3 currPos = transform.position;
		
		// `attacking` does nothing here because the coroutine owns the transform.
		switch(step){
		case STEP.start:
			transform.position=Boxer.manager.GetGlovePosition(new Vector2(Screen.width/2,-1000),side);
			break;
		case STEP.attacking:
			break;
		// `inputPos` stays zero unless the owning finger is down, and zero selects the no-input
		// position and speed below.
		case STEP.defending:
			// Get Screen Input
			Vector2	inputPos=Vector2.zero;
			// The glove is locked if it has been touched and someone is still touching it
			if(locked){
				// check if at least a finger is in contact with the device
				if(Input.touchCount>0){
					// Check if the finger which has touch the screen is still in contact
					bool fingerIsStillTouching=false;
					foreach(Touch touch in Input.touches){
						
						if(touch.fingerId==fingerID){
							fingerIsStillTouching=true;
							// When the finger is over the screen, update the glove position to the finger position
							if(touch.phase==TouchPhase.Stationary || touch.phase==TouchPhase.Moved)
								inputPos=touch.position;
							// Otherwise releasing the glove
							else{
								timeGloveHasBeenReleased=Time.time;
								locked=false;
								fingerID=-1;
								inputPos=Vector3.zero;
							}
							break;
							
						}
					}
					// No more contact
					if(fingerIsStillTouching==false){
						fingerID=-1;
						timeGloveHasBeenReleased=Time.time;
						locked=false;
					}
				}
				// Otherwise release the glove
				else {
					timeGloveHasBeenReleased=Time.time;
					locked=false;
					fingerID=-1;
				}
			}
			// The glove needs to be locked because the screen has been touched for the first time
			else {
				// Getting Input
				if(Input.touchCount>0){
					foreach(Touch touch in Input.touches){
						// Only a touch that begins this frame and whose ray hits this glove's
						// collider can lock it; touches that start elsewhere never grab it.
						if(touch.phase==TouchPhase.Began && GloveHasBeenTouched(touch.position)){
							fingerID=touch.fingerId;
							inputPos=touch.position;
							timeGloveHasBeenReleased=0;
							locked=true;
							oneGloveHasBeenLockedAtLeastOnce=true;
							break;
						}
					}
				}
			}
			
			
			Vector3 pt=Boxer.manager.GetGlovePosition(inputPos,side);
			
			// After a release the glove stays put for 0.25 s before lerping again;
			// `timeGloveHasBeenReleased` of 0 makes this true at once while locked.
			if(Time.time-timeGloveHasBeenReleased>0.25f){
				// With no finger the glove uses `gloveMoveSpeedLerpCoef`; a following glove uses
				// `gloveMoveHomeSpeedLerpCoef`.
				if(inputPos.Equals(Vector2.zero))
					transform.position=Vector3.Lerp(transform.position,pt,gloveMoveSpeedLerpCoef*Time.deltaTime);
				else
					transform.position=Vector3.Lerp(transform.position,pt,gloveMoveHomeSpeedLerpCoef*Time.deltaTime);
			}
			if(locked)
				boxeGloveGFXGO.transform.localEulerAngles=gloveGfxLocalEulerDefending;
			else
				boxeGloveGFXGO.transform.localEulerAngles=gloveGfxLocalEulerIdle;
			move+=(transform.position-currPos).magnitude;
			// Shows the sliding hint once the timer passes 3 s, if both gloves together have moved
			// under 2 units and neither was ever locked.
			if(TimeManager.manager && TimeManager.manager.elapsedTime>3.0f && move<2.0f && oneGloveHasBeenLockedAtLeastOnce==false){
				SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(true);
			}
			else{
				SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(false);
			}
			break;
		case STEP.ko:
			Vector3 ptKO = Boxer.manager.GetGlovePosition(Vector3.one,side);
			transform.position=Vector3.Lerp(transform.position,ptKO,gloveMoveHomeSpeedLerpCoef*Time.deltaTime);
			break;
		}	
		
	}
	
	public void KO() {
		step = STEP.ko;
	}
	
	/// <summary>
	/// Swaps the glove graphic for the booster prefab under the same parent, then destroys the old
	/// graphic so later rotations target the booster.
	/// </summary>
	public void InstantiateBooster() {
		GameObject gobj = Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject;
		gobj.transform.parent = boxeGloveGFXGO.transform.parent;
		gobj.transform.localPosition = gloveGfxLocalPos;
		gobj.transform.localEulerAngles = gloveGfxLocalEulerIdle;
		switch(side) {
		// Y scale is fixed at ±0.5 rather than size-scaled; the negative value mirrors the left
		// glove.
		case Boxer.SIDE.left: gobj.transform.localScale = new Vector3(gloveGfxLocalScale.x * gloveSizeCoef,-0.5f,gloveGfxLocalScale.z * gloveSizeCoef); break;
		case Boxer.SIDE.right: gobj.transform.localScale = new Vector3(gloveGfxLocalScale.x * gloveSizeCoef,0.5f,gloveGfxLocalScale.z * gloveSizeCoef); break;
		}
		Destroy(boxeGloveGFXGO);
		boxeGloveGFXGO = gobj;
	}
	
	GameObject					boxeGloveGFXGO;
	// GFX
	public void InstantiateGFX() {
		boxeGloveGFXGO = Instantiate(MediaManager.manager.GetMedia("GLOVE")) as GameObject;
		boxeGloveGFXGO.transform.parent = transform;
		boxeGloveGFXGO.transform.localPosition = gloveGfxLocalPos;
		boxeGloveGFXGO.transform.localEulerAngles = gloveGfxLocalEulerIdle;
		boxeGloveGFXGO.transform.localScale = gloveGfxLocalScale * gloveSizeCoef;
		// Each call multiplies the collider radius again, so this is meant to run once per glove.
		sphCollider.radius *=gloveSizeCoef;
	}
	
	
}
