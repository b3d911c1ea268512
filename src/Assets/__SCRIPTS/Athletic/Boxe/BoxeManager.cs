/*
 * Runs a boxing round, tracking taps, applying the opponent's hits and the player's punches to the
 * two scores, and switching between defending, attacking, attacked and end. `Init` resets both
 * fighters and starts a 3-second intro, after which the gong sounds and play begins. Each frame,
 * `Update` turns raw touches into at most one tap. While the timer runs, it either resolves an
 * incoming opponent attack against the boxer's guard or uses a tap on the head to start a punch.
 * Camera coroutines shake or move the view and usually hand control back to defending when done.
 * Tuning values are read live from `BoxeVariables.manager`.
 */
using UnityEngine;
using System.Collections;

public class BoxeManager : MonoBehaviour
{
	// PUBLIC
	public enum STEP {starter,animStart,defending,attacking,attacked,end};
	/// <summary>
	/// Static handle set in `Awake`, so the last instance to wake wins.
	/// </summary>
	static public BoxeManager	manager;
	public STEP					step;
	public Boxer				boxer;
	public BoxerOpponent		opponent;
	[HideInInspector] public int scoreBoxer;
	/// <summary>
	/// Stun bonus points are kept as a float apart from `scoreBoxer` and only added for display.
	/// </summary>
	[HideInInspector] public float ptsGainedAfterStun;
	[HideInInspector] public int nHitsStun;
	[HideInInspector] public int scoreOpponent;
	// INSPECTOR
	public SpriteText			sprTxtScorePlayer;
	public SpriteText			sprTxtScoreOpponent;
	public Vector3				eulerAngleMoveWhenHitLeft;
	public Vector3				eulerAngleMoveWhenHitRight;
	public Vector3				eulerAngleMoveWhenHitUp;
	public Vector3				eulerAngleMoveWhenHitDown;
	// SETUP
	private int					fingerID=-1;
	private float				timeFingerDown;
	private float				durationCameraMoveWhenHit=0.5f;
	private float				ampCameraMoveWhenHit1=0.3f;
	private float				ampCameraMoveWhenHit2=0.5f;
	
	private	bool				objectiveHasBeenPassed;
	// Booster
	private float				boosterCoef1;
	private bool				boosterCoef1SetupOK;
	/// <summary>
	/// Booster 2 overrides booster 1 when both are active; with neither active the previously
	/// stored value, initially 0, is returned.
	/// </summary>
	private float				BoosterCoef1 {
									get{
										if(AthleticEvent.manager.isBoost1Active)
											boosterCoef1=BoxeVariables.manager.booster1Coef1;
										if(AthleticEvent.manager.isBoost2Active) 
											boosterCoef1=BoxeVariables.manager.booster2Coef1;
										boosterCoef1SetupOK=true;
										return boosterCoef1;
									}
								}
	private float				boosterCoef2;
	private bool				boosterCoef2SetupOK;
	private float				BoosterCoef2 {
									get{
										if(AthleticEvent.manager.isBoost1Active) 
											boosterCoef2=BoxeVariables.manager.booster1Coef2;
										if(AthleticEvent.manager.isBoost2Active) 
											boosterCoef2=BoxeVariables.manager.booster2Coef2;
										boosterCoef2SetupOK=true;
										return boosterCoef2; 
									}
								}
	// Accesseurs
	private float				maxTapDuration {get{return BoxeVariables.manager.maxTapDuration;}}
	private float				ptsGainedWhenHitAfterStun {get{return BoxeVariables.manager.ptsGainedWhenHitAfterStun;}}
	private int					ptsGainedWhenHit {get{return (int)BoxeVariables.manager.ptsGainedWhenHit;}}
	private int					nHitsOpponentReceivesToGetStun {get{return (int)BoxeVariables.manager.nHitsOpponentReceivesToGetStun;}}
	private float				oppCoefHitsObjectiveToGetStun {get{return BoxeVariables.manager.oppCoefHitsObjectiveToGetStun;}}
	// AWAKE
	void Awake() {
		manager=this;
		step=STEP.starter;
	}
	private void SetScore() {
		// The displayed player score is `scoreBoxer` plus the truncated stun bonus, e.g. 40 +
		// (int)7.5 shows 47.
		sprTxtScorePlayer.Text=(scoreBoxer+(int)ptsGainedAfterStun).ToString();
		sprTxtScoreOpponent.Text=scoreOpponent.ToString();
	}
	
	// ANIMATION START
	IEnumerator AnimationStart() {
		step = STEP.animStart;
		yield return new WaitForSeconds(3);
		step = STEP.defending;
		AthleticEvent.manager.PlaySound("GONG",0,false);
		boxer.StartAnimateHasFinished();
	}
	
	/// <summary>
	/// `boxer` and `opponent` are reset before the intro coroutine, which waits 3 s and then sets
	/// defending.
	/// </summary>
	public void Init() {
		boxer.Init();
		opponent.Init();
		StartCoroutine("AnimationStart");
		SetScore();
	}
	
	public void EndAction() {
		step = STEP.end;
		boxer.EndAction();
		opponent.EndAction();
	}
	
	
	/// <summary>
	/// Pulls the camera back along its view axis by `ampCameraMoveWhenHit2` and returns it on the
	/// same sine curve, then resumes defending.
	/// </summary>
	private	IEnumerator CameraMoveBack() {
		float elapsedTime = 0;
		Vector3 startPos = Camera.main.transform.position;
		Vector3 endPos = startPos - Camera.main.transform.forward * ampCameraMoveWhenHit2;
		while (elapsedTime<durationCameraMoveWhenHit) {
			float k = elapsedTime / durationCameraMoveWhenHit;
			// POSITION
			Camera.main.transform.position = Vector3.Lerp(startPos,endPos,Mathf.Sin(k * Mathf.PI));
			elapsedTime+=Time.deltaTime;
			yield return null;
		}
		Camera.main.transform.position = startPos;
		step = STEP.defending;
	}
	
	/// <summary>
	/// Until the player has blocked one attack, hits cause no camera rotation, only the same delay.
	/// </summary>
	private bool				opponentAttackHasBeenBlockedAtLeastOnce;
	
	/// <summary>
	/// Sine-eased shake toward `endEuler` and back; callers set the step afterwards.
	/// </summary>
	private	IEnumerator CameraMove(Vector3 endEuler) {
		if(opponentAttackHasBeenBlockedAtLeastOnce) {
			float elapsedTime = 0;
			Vector3 startEuler = Camera.main.transform.eulerAngles;
			while (elapsedTime<durationCameraMoveWhenHit) {
				float k = elapsedTime / durationCameraMoveWhenHit;
				// ROTATION
				Camera.main.transform.eulerAngles=Vector3.Lerp(startEuler,endEuler,Mathf.Sin(k * Mathf.PI));
				elapsedTime+=Time.deltaTime;
				yield return null;
			}
			Camera.main.transform.eulerAngles=startEuler;
		}
		else {
			yield return new WaitForSeconds(durationCameraMoveWhenHit);
		}
	}

	/// <summary>
	/// Over 2 s, eases the camera with k² toward a fixed position and a -90° pitch, accelerating
	/// into the fall.
	/// </summary>
	private	IEnumerator CameraKO() {
		float elapsedTime = 0;

		Vector3 startPos = Camera.main.transform.position;
		Vector3 endPos = new Vector3(0,0,-3);
		Vector3 startEuler = Camera.main.transform.eulerAngles;
		Vector3 endEuler = new Vector3(-90,0,0);
		bool cameraCullingMaskHasBeenPutToNothing = false;
		
		float duration = 2f;
		
		while (elapsedTime<duration) {
			float k = elapsedTime / duration;
			// ROTATION
			Camera.main.transform.eulerAngles=Vector3.Lerp(startEuler,endEuler,k*k);
			// POSITION
			Camera.main.transform.position=Vector3.Lerp(startPos,endPos,k*k);
			Camera.main.backgroundColor = Color.Lerp(Color.black,Color.black,k*k);
			elapsedTime+=Time.deltaTime;
			yield return null;
		}
		Camera.main.transform.eulerAngles=endEuler;
	}
	
	private	IEnumerator CameraMoveLeft() {
		yield return StartCoroutine(CameraMove(eulerAngleMoveWhenHitLeft));
		step = STEP.defending;
	}
	
	private	IEnumerator CameraMoveRight() {
		yield return StartCoroutine(CameraMove(eulerAngleMoveWhenHitRight));
		step = STEP.defending;
	}
	
	private	IEnumerator CameraMoveUp() {
		yield return StartCoroutine(CameraMove(eulerAngleMoveWhenHitUp));
		step = STEP.defending;
	}
	
	private	IEnumerator CameraMoveDown() {
		yield return StartCoroutine(CameraMove(eulerAngleMoveWhenHitDown));
		step = STEP.defending;
	}
	
	/// <summary>
	/// Holds the attacking step for the duration the opponent reports for its reaction, then
	/// resumes defending.
	/// </summary>
	private	IEnumerator Attack(float duration) {
		yield return new WaitForSeconds (duration);
		step = STEP.defending;
	}
	
	private void ActionIsOver() {
		AthleticEvent.manager.ActionIsOver();
	}
	
	// Getting user input
	private bool				boxerHasAttackeAtLeastOnce;
	/// <summary>
	/// A tap is a finger that goes down and lifts within `maxTapDuration`. E.g. with 0.3, down at
	/// 10.0 s and up at 10.2 s gives a tap at the lift position; holding past 0.3 s drops the
	/// finger, and only a new touch can tap.
	/// </summary>
	void Update ()
	{
		bool tap=false;
		Vector2 tapPos=Vector2.zero;
		// Getting user input
		if(fingerID==-1){
			// check if at least a finger is in contact with the device
			if(Input.touchCount>0){
				foreach(Touch touch in Input.touches){
					if(touch.phase==TouchPhase.Began){
						
						fingerID=touch.fingerId;
						timeFingerDown=Time.time;
						break;
						
					}
				}
			}
		}
		else{
			bool fingerIsStillTouching=false;
			if(Input.touchCount>0){
				foreach(Touch touch in Input.touches){
					if(touch.fingerId==fingerID){
						fingerIsStillTouching=true;
						if(touch.phase==TouchPhase.Ended || touch.phase==TouchPhase.Canceled){
							// Check if the tap is not too long
							if (Time.time-timeFingerDown<maxTapDuration){
								tapPos=touch.position;
								tap=true;
								fingerID=-1;
								break;
							}
							else{
								tap=false;
								fingerID=-1;
								break;
							}
						}
						else{
							if (Time.time-timeFingerDown>maxTapDuration){
								tap=false;
								fingerID=-1;
							}
						}
					}
				}
			}
			// The tracked finger disappeared without an end phase, so tracking resets with no tap.
			if(fingerIsStillTouching==false){
				fingerID=-1;
			}
		}
		
		// If the tap hit the head
		switch(step){
		// Input is only acted on while defending; attacking and attacked wait for their
		// coroutines.
		case STEP.defending:
			if(TimeManager.manager.isRunning){
				// IF OPPONENT IS ATTACK CHECK IF THE BOXER HAS BLOCKED OR NOT
				if(opponent.isHitting){
					if(boxer.AtLeastOneGloveIsProtectingZone(opponent.currAttack.hitZoneIndex)==false){
						AthleticEvent.manager.PlaySound("HIT" + Random.Range(1,3));
						Debug.Log("AthleticEvent.manager.objectiveSetup.param1 = " + AthleticEvent.manager.objectiveSetup.param1);
						// The opponent gains `objectiveSetup.param1` per unblocked hit.
						scoreOpponent+=(int)AthleticEvent.manager.objectiveSetup.param1;
						GameManager.DisplayScalingAndFadingText(
							sprTxtScoreOpponent.transform.position+new Vector3(1,-2.2f,0),
							1,
							"+" + (int)AthleticEvent.manager.objectiveSetup.param1,
							Color.red,1.5f,1.5f);
						sprTxtScoreOpponent.GetComponent<SpriteRescaleLoop>().enabled=true;
						// check if Opponent has reached objective
						if(scoreOpponent>=(int)AthleticEvent.manager.objective && scoreOpponent>scoreBoxer){
							step=STEP.end;
							TimeManager.manager.StopTime();
							StartCoroutine(CameraKO());
							
							// Ends the event after the 2 s `CameraKO` animation.
							Invoke("ActionIsOver",2);
							
							GameManager.manager.DisplayBigRescalingMessage("Score " + scoreBoxer+"-"+scoreOpponent+"\n"+LANG.manager.TEXT("LOST"),2,1.5f);
							SetScore();
							boxer.KO(opponent.currAttack.hitZoneIndex);
							
							opponent.Victory();
						}
						else {
							// The opponent's blocked-hit count resets on every hit that lands,
							// while the camera coroutine returns the step to defending.
							opponent.nHitsBlocked=0;
							step = STEP.attacked;
							SetScore();
							
							StartCoroutine(opponent.currAttack.cameraMoveWhenHit);
							boxer.BoxerHasBeenHit(opponent.currAttack.hitZoneIndex);
						}
					}
					else {
						opponentAttackHasBeenBlockedAtLeastOnce = true;
						boxer.InstantiateBlockedHit(opponent.currAttack.hitZoneIndex,0.5f);
						opponent.AttackHasBeenBlocked();
					}
				}
				// OPPONENT IS NOT ATTACKING
				else if(tap){
					Debug.Log("TAPTAP");
					// Taps count only on the head of an opponent that is neither knocked out nor
					// finished.
					if(opponent.step!=BoxerOpponent.STEP.ko && opponent.step!=BoxerOpponent.STEP.end && opponent.HeadHasBeenTapped(tapPos)){
						if(opponent.canBeBoxed){
							boxerHasAttackeAtLeastOnce=true;
							// Gain points:  is it with stunning the oppnent or usual point
							if(opponent.step==BoxerOpponent.STEP.stun){
								nHitsStun++;
								ptsGainedAfterStun+=ptsGainedWhenHitAfterStun+BoosterCoef2;
								
								GameManager.DisplayScalingAndFadingText(
									sprTxtScorePlayer.transform.position+new Vector3(-1,-2.2f,0),
									1,
									"+" + (int)(ptsGainedWhenHitAfterStun+BoosterCoef2),
									Color.green,1.5f,1.5f);
							}
							else{
								scoreBoxer+=ptsGainedWhenHit+(int)BoosterCoef1;
								GameManager.DisplayScalingAndFadingText(
									sprTxtScorePlayer.transform.position+new Vector3(-1,-2.2f,0),
									1,
									"+" + (int)(ptsGainedWhenHit+BoosterCoef1),
									Color.white,1.5f,1.5f);
								sprTxtScorePlayer.GetComponent<SpriteRescaleLoop>().enabled=true;
							}
							
							// The bonus-time message shows once, when `scoreBoxer` first reaches
							// the objective; stun points do not count toward it.
							if(!objectiveHasBeenPassed && scoreBoxer>=(int)AthleticEvent.manager.objective){
								objectiveHasBeenPassed=true;
								GameManager.manager.DisplayBigRescalingMessage("Score " + scoreBoxer+"-"+scoreOpponent+"\n"+LANG.manager.TEXT("BONUS_TIME"),2,1.5f);
							}
							SetScore();
							
							// Attacking
							BoxeGlove closestGlove = boxer.GetClosestFreeGloveToScreenPoint(tapPos);
							step = STEP.attacking;
							
							boxer.AnimateAttackingGlove(closestGlove,opponent.headColliderCenterWorldPos);
							
							bool oppHasBeenStun;
							
							// DIRECT - If the opponent can receive a limited number of hits
							if(nHitsOpponentReceivesToGetStun>(int)(AthleticEvent.manager.objective/ptsGainedWhenHit))
								oppHasBeenStun=opponent.nHits>=nHitsOpponentReceivesToGetStun;
							// CLOSEST TO OBJECTIVE COEF
							else
								oppHasBeenStun=scoreBoxer>=(int)(AthleticEvent.manager.objective * oppCoefHitsObjectiveToGetStun);
							StartCoroutine(Attack(opponent.BoxerIsAttacking(closestGlove.side,oppHasBeenStun)));
							Debug.Log("HEAD HAS BEEN TAPPED");
							
						}
						// opponent has stopped attacking -> he can't be boxed
						else {
							// A tap when the opponent cannot be boxed plays a blocked punch, only
							// when neither glove is already punching, and leaves the step at
							// defending.
							if(boxer.bothGlovesAreNotAttacking) {
								BoxeGlove closestGlove = boxer.GetClosestFreeGloveToScreenPoint(tapPos);
								Debug.Log("BoxeManager attackSuccess = " + false);
								boxer.AnimateAttackingGlove(closestGlove,opponent.headColliderCenterWorldPos,false);
							}
						}
					}
				}
			}
			break;
			
		}
		
		
		// The tap hint shows only before the first landed punch, while the opponent is boxable and
		// either tired or mid uppercut.
		if(!boxerHasAttackeAtLeastOnce && opponent.canBeBoxed){
			if((opponent.currAttack!=null && opponent.currAttack.animName.Equals("BoxingUppercut")) || opponent.step==BoxerOpponent.STEP.tired){
				TapTapFingerTip.manager.gameObject.SetActiveRecursively(true);
			}
			else{
				TapTapFingerTip.manager.gameObject.SetActiveRecursively(false);
			}
		}
		else{
			TapTapFingerTip.manager.gameObject.SetActiveRecursively(false);
		}
	}
	// PUBLIC
	public void InstantiateBooster() {
		boxer.InstantiateBooster();
	}
	
	// GFX
	public void InstantiateGFX() {
		GameObject go = Instantiate(MediaManager.manager.GetMedia("RING")) as GameObject;
		// Boxer
		boxer.InstantiateGFX();
		// Opponent
		opponent.InstantiateGFX();
	}
	
}
