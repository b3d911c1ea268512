/*
 * Drives the hurdles runner through a state machine. Init starts a coroutine that plays the start
 * animation and ramps speed up. Update then turns taps into a relative speed in 0..1 and an upward
 * swipe into a jump coroutine. Trigger contacts handle hurdle hits and the finish. Speed is held
 * as relSpeed easing toward relTargetSpeed and is multiplied by runnerMaxSpeed to move along x,
 * with most tuning read live from HurdlesVariables.manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Runner110Hurdles : MonoBehaviour
{
	/// <summary>
	/// starter idles until Init; animStart moves through Update while AnimationStart ramps speed;
	/// run reads input; jump leaves movement to the Jump coroutine; animEnd coasts after the
	/// arrival trigger.
	/// </summary>
	public enum STEP { starter, animStart, animEnd, run, jump };
	STEP step;

	public AnimationCurve curveAcc;
	public float runnerStartSpeed;
	[HideInInspector]
	public float relSpeed;
	/// <summary>
	/// The speed being earned; relSpeed eases toward it, and both are fractions of runnerMaxSpeed.
	/// </summary>
	float relTargetSpeed;
	
	Vector3 startPosition;
	float timeLastClick;                // Time last runner click was detected -> to detect consecutive clicks
	
	public Transform jaugeVitesse;
	
	/// <summary>
	/// Set by a tap and cleared on landing; acceleration and jumping both need it, so each jump
	/// must be followed by a new tap.
	/// </summary>
	bool runnerHasAcceleratedSinceJump;
	
	bool boosterCoef1SetupOK, boosterCoef2SetupOK;
	/// <summary>
	/// The first access latches the multiplier from AthleticEvent's boost flags. Boost 2 wins when
	/// both are set, and the value is 1 when neither is. Those flags must therefore be set before
	/// anything reads runnerMaxSpeed.
	/// </summary>
	float BoosterCoef1
	{
		get 
		{ 
			if( !boosterCoef1SetupOK ) 
			{
				if( AthleticEvent.manager.isBoost1Active ) boosterCoef1 = HurdlesVariables.manager.booster1Coef1;
				if( AthleticEvent.manager.isBoost2Active ) boosterCoef1 = HurdlesVariables.manager.booster2Coef1;
				
				boosterCoef1SetupOK = true;
			}
			return boosterCoef1; 
		}
	}
	
	/// <summary>
	/// Latched the same way as BoosterCoef1, feeding runnerRelSpeedIncRate.
	/// </summary>
	float BoosterCoef2
	{
		get 
		{ 
			if( !boosterCoef2SetupOK ) 
			{
				if( AthleticEvent.manager.isBoost1Active ) boosterCoef2 = HurdlesVariables.manager.booster1Coef2;
				if( AthleticEvent.manager.isBoost2Active ) boosterCoef2 = HurdlesVariables.manager.booster2Coef2;
				
				boosterCoef2SetupOK = true;
			}
			return boosterCoef2; 
		}
	}
	
	float boosterCoef1 = 1f, boosterCoef2 = 1f;
	
	/// <summary>
	/// Offset to the first hurdle, plus the gaps between hurdles, plus the final stretch; e.g.
	/// offset 10, 10 hurdles 9 apart and 12 to the finish give 10 + 81 + 12 = 103.
	/// </summary>
	public float trackLength { get { return HurdlesVariables.manager.offsetXPosHurdles + (int)(HurdlesVariables.manager.nHurdles-1f) * HurdlesVariables.manager.spaceBetweenHurdles + HurdlesVariables.manager.spaceBetweenLastHurdleAndArrival; } }
	public float runnerMaxSpeed { get { return HurdlesVariables.manager.runnerMaxSpeed * BoosterCoef1; } }
	
	public float minTapFrequencyToAccelerate { get { return HurdlesVariables.manager.minTapFrequencyToAccelerate; } }
	public float maxTapFrequencyToAccelerate { get { return HurdlesVariables.manager.maxTapFrequencyToAccelerate; } }
	public float runnerRelSpeedDeccRate { get { return HurdlesVariables.manager.runnerRelSpeedDeccRate; } }
	public float runnerRelSpeedJumpDeccRate { get { return HurdlesVariables.manager.runnerRelSpeedJumpDeccRate; } }
	public float runnerRelSpeedIncRate { get { return HurdlesVariables.manager.runnerRelSpeedIncRate * BoosterCoef2; } }
	public float runnerMinRelSpeedForJump { get { return HurdlesVariables.manager.runnerMinRelSpeedForJump; } }
	
	public float minFingerVerticalSpeedToJump { get { return HurdlesVariables.manager.minFingerVerticalSpeedToJump; } }
	public float minFingerVerticalDistanceToJump { get { return HurdlesVariables.manager.minFingerVerticalDistanceToJump; } }
	public float timeFingerVertMoveGetsDetected { get { return HurdlesVariables.manager.timeFingerVertMoveGetsDetected; } }
	public float jumpMinHeight { get { return HurdlesVariables.manager.jumpMinHeight; } }
	public float jumpMaxHeight { get { return HurdlesVariables.manager.jumpMaxHeight; } }
	public float jumpDuration { get { return HurdlesVariables.manager.jumpDuration; } }
	
	public float runnerSpeedBreakCoefWhenHitHurdle { get { return HurdlesVariables.manager.runnerSpeedBreakCoefWhenHitHurdle; } }
		
	/// <summary>
	/// x progress scaled so the whole track maps to 400 and clamped to 0..400; on a 103 track, 51.5
	/// units gives 200.
	/// </summary>
	public int distanceAchieved { get { return Mathf.Clamp( (int)(400f * (transform.position - startPosition).x / trackLength), 0, 400); } }
	
	#region Qualité des mouvements de doigts
	/// <summary>
	/// One touch sample for swipe detection; Update keeps at most 10, all from one finger.
	/// </summary>
	class FINGERPOS
	{
		public Vector2 pos;
		public float time;
		public int fingerID;
		
		public FINGERPOS( int fingerID, Vector2 pos, float time )
		{
			this.fingerID = fingerID;
			this.pos = pos;
			this.time = time;
		}
	}
	List<FINGERPOS> listFingerPos = new List<FINGERPOS>();
	bool fingerVertMove;
	float timeLatestFingerVerticalMove;
	Vector2 startMousePos;
	float startMouseTime;
	int fingerID;
	#endregion
	
	#region Animations et sound
	public Animation animationRunner;
	/// <summary>
	/// Base speeds set in InstantiateGFX; Update multiplies the run ones by relSpeed.
	/// </summary>
	float clipAnimStartInitSpeed, clipAnimRunInitSpeed, clipAnimRunFastInitSpeed;
	public string clipAnimStart;
	public float clipAnimStartTimeMove;
	public string clipAnimIdle;
	public string clipAnimRun;
	public float refVelocityAnimRun;
	public string clipAnimRunFast;
	public float refVelocityAnimRunFast;
	public string clipAnimJump;
	public string clipAnimHit;
	
	#region Wings
	public string wingsGOName;
	public Animation animationWings;
	float clipAnimWingsRunInitSpeed, clipAnimWingsRunFastInitSpeed;
	public string clipAnimWingsRun;
	public string clipAnimWingsRunFast;
	#endregion
	
	public TrailRenderer trailJump;
	public ParticleEmitter startDust;
	
	Vector2 fingerUpPosition;
	#endregion

	/// <summary>
	/// Records the start position that Init and distanceAchieved measure from.
	/// </summary>
	void Awake()
	{
		if (!manager) manager = this;
		startPosition = transform.position;
		step = STEP.starter;
		
		trailJump.enabled = true;
	}
	
	public Transform tapTapFeedback;
	
	public static Runner110Hurdles manager;
	
	Camera cameraGUI;
	/// <summary>
	/// Resets position and speeds and enters animStart; the CameraGUI found here places the tap
	/// feedback.
	/// </summary>
	public void Init ()
	{
		cameraGUI = GameObject.Find("CameraGUI").camera;
		transform.position = startPosition;
		relTargetSpeed = 0;
		relSpeed = 0;
		runnerHasAcceleratedSinceJump = false;
		
		step = STEP.animStart;
		timeLastClick = 0;
		
		trailJump.enabled = true;
		
		StartCoroutine( AnimationStart() );
	}
	
	IEnumerator AnimationStart()
	{
		AthleticEvent.manager.PlaySound( "START" );
		
		// Unfreezes the start clip that InstantiateGFX left at speed 0.
		animationRunner[clipAnimStart].speed = clipAnimStartInitSpeed;
		yield return new WaitForSeconds( clipAnimStartTimeMove );
		
		float elapsedTime = 0f;
		float duration = animationRunner[clipAnimStart].length - clipAnimStartTimeMove;
		
		Debug.Log( "duration: " + duration );
		
		// Ramp goal as a fraction of max speed, e.g. start speed 3 and max 10 give 0.3. relSpeed
		// climbs linearly to it over the rest of the start clip, while Update's animStart case
		// moves the runner.
		float runnerRelStartSpeed = runnerStartSpeed / runnerMaxSpeed; 
		
		while ( elapsedTime < duration )
		{
			float k = (elapsedTime / duration);
			relTargetSpeed = Mathf.Lerp( 0f, runnerRelStartSpeed, k );
			relSpeed = relTargetSpeed;
			elapsedTime += Time.deltaTime;
			
			yield return null;
		}
		relTargetSpeed = runnerRelStartSpeed;
		relSpeed = relTargetSpeed;
		
		animationRunner.Play( clipAnimRun );
		animationWings.Play( clipAnimWingsRun );
		AthleticEvent.manager.ThrowGO( 0f, true );
		
		step = STEP.run;
		// Update ignores touch releases on this frame and the next.
		frameNumberWhenRun = Time.frameCount;
		startDust.emit = false;
	}
	
	IEnumerator Jump()
	{
		AthleticEvent.manager.PlaySound( "JUMP" );
		
		float elapsedTime = 0f;
		
		Vector3 startPos = transform.position;
		// Height grows with speed above the jump minimum; e.g. relSpeed 0.8 and minimum 0.4 give
		// 0.4 / 0.6 ≈ 0.67 of the way from jumpMinHeight to jumpMaxHeight.
		float jumpHeight = Mathf.Lerp( jumpMinHeight, jumpMaxHeight, Mathf.Clamp01( relSpeed - runnerMinRelSpeedForJump ) / (1f - runnerMinRelSpeedForJump) );
		
		bool firstFrameHasPassed = false;
		animationRunner.CrossFade( clipAnimJump, 0f );
		while ( elapsedTime <= jumpDuration )
		{
			// The first pass only yields, so motion starts the frame after the crossfade with
			// elapsed time still 0.
			if( firstFrameHasPassed )
			{
				float k = (elapsedTime / jumpDuration);
				// 4k(1-k) is 0 at take-off and landing, full jumpHeight at k = 0.5, and 0.75 of it
				// at k = 0.25.
				float height = 4 * k * (1f - k) * jumpHeight;
				transform.position = new Vector3( transform.position.x + relSpeed * runnerMaxSpeed * Time.deltaTime, startPos.y + height, transform.position.z );
				elapsedTime += Time.deltaTime;
			}
			else
			{
				firstFrameHasPassed = true;
			}
			yield return null;
		}
		// Snaps back to take-off height and z, since the last loop frame's k need not be exactly
		// 1.
		transform.position = new Vector3( transform.position.x + relSpeed * runnerMaxSpeed * Time.deltaTime, startPos.y, startPos.z );
		
		animationRunner.CrossFade( clipAnimRun, 0.25f );
		step = STEP.run;
		
		// After this, a new tap is needed before speed can grow or another jump can start.
		runnerHasAcceleratedSinceJump = false;
		
		timeLastClick = Time.time;
		
		// Landing effect just ahead of the runner, retuned to a shorter and larger fade.
		GameObject hitGO = GameManager.InstantiateHit( 2, new Vector3( transform.position.x + 1f, 0.1f, 0f ), Vector3.up, Vector3.one, 1f, 0.1f );
		
		ScaleAndFadeOut scaleAndFadeOut = hitGO.GetComponent<ScaleAndFadeOut>();
		scaleAndFadeOut.duration = 0.3f;
		scaleAndFadeOut.targetScaleCoef = 1.3f;
		hitGO.transform.localEulerAngles = new Vector3( 270, 290, 0);
		
		AthleticEvent.manager.PlaySound( "FOOTSTEP" );
	}
	
	/// <summary>
	/// Walks back from the newest sample while each step moves up the screen, summing time and rise
	/// divided by the screen ratio. It returns true once both the rise and its average speed pass
	/// the thresholds. E.g. y 100, 130, 170 at 0, 0.02, 0.04 s with ratio 1 give 40 px at 2000
	/// px/s, then 70 px at 1750 px/s.
	/// </summary>
	private bool VerticalMoveHasBeenDetected()
	{
		float deltaTime = 0f;
		float deltaYInPixels = 0f;
		for( int i = listFingerPos.Count - 1; i > 0 && listFingerPos[i].pos.y - listFingerPos[i-1].pos.y > 0; i-- )
		{
			deltaTime += listFingerPos[i].time - listFingerPos[i-1].time;
			deltaYInPixels += ( listFingerPos[i].pos.y - listFingerPos[i-1].pos.y ) / ScreenRatioManager.manager.screenRatio;
			
			float v = deltaYInPixels / deltaTime;
			
			if( v > minFingerVerticalSpeedToJump && deltaYInPixels > minFingerVerticalDistanceToJump )
			{
				return true;
			}
		}
		return false;
	}
	
	void StopFingerVertMoveDetection()
	{
		fingerVertMove = false;
	}
	
	/// <summary>
	/// Opens the jump window for timeFingerVertMoveGetsDetected seconds. Cancelling the pending
	/// stop lets a new swipe restart the window, and clearing the samples stops one swipe from
	/// counting twice.
	/// </summary>
	private void FingerVertMoveHasBeenDetected()
	{
		Debug.Log( "FingerVertMoveHasBeenDetected" );
		CancelInvoke( "StopFingerVertMoveDetection" );
		
		fingerVertMove = true;
		
		listFingerPos.Clear();
		
		timeLatestFingerVerticalMove = Time.time;
		Invoke( "StopFingerVertMoveDetection", timeFingerVertMoveGetsDetected );
	}
	
	int frameNumberWhenRun;
	
	void Update()
	{
		switch ( step )
		{
		case STEP.starter: break;
			
		case STEP.animStart: transform.Translate( relSpeed * Vector3.right * runnerMaxSpeed * TimeManager.manager.deltaTime ); break;
				
		case STEP.run: bool tapDetected = false;
			
			// Quand l'utilisateur tape trois fois succesivement sur l'écran, 
			// De nombreux problème peuvent apparaitre, ceci est dû à que l'on va détecter trois TouchPhase.Ended à la fois
			// ce qui est un comportement bizarre.
			foreach(Touch touch in Input.touches)
			{
				// Only the first ended touch counts, so several releases in one frame make one
				// tap.
				if ( touch.phase == TouchPhase.Ended && Time.frameCount - frameNumberWhenRun > 1 )
				{
					tapDetected = true;
					fingerUpPosition = touch.position;
					break;
				}
			}
			
			if( Input.touchCount > 0 )
			{
				// A different finger id, or no touch, clears the history.
				if( listFingerPos.Count == 0 || listFingerPos[0].fingerID == Input.touches[0].fingerId )
				{
					listFingerPos.Add( new FINGERPOS( Input.touches[0].fingerId, Input.touches[0].position, Time.time ) );
					if( listFingerPos.Count > 10 ) listFingerPos.RemoveAt( 0 );
				}
				else
				{
					listFingerPos.Clear();
				}
			}
			else
			{
				listFingerPos.Clear();
			}
			
			// Swipes within 0.5 s of the last detected one are ignored.
			if( VerticalMoveHasBeenDetected() && Time.time - timeLatestFingerVerticalMove > 0.5f )
			{
				FingerVertMoveHasBeenDetected();
			}
			
			float timeBetweenLastTaps = Time.time - timeLastClick;
			// Computed before timeLastClick changes, so on a tap frame it is the rate between this
			// tap and the previous one; it only tints the feedback.
			float tapFrequency = 1f / timeBetweenLastTaps;
			
			// The target grows each frame until the gap since the last tap exceeds 1 /
			// minTapFrequencyToAccelerate scaled by curveAcc at the current target; e.g. 4 taps/s
			// and a curve value of 0.8 allow 0.2 s.
			if( runnerHasAcceleratedSinceJump && timeBetweenLastTaps < 1f / minTapFrequencyToAccelerate * curveAcc.Evaluate( relTargetSpeed ) )
				relTargetSpeed = Mathf.Clamp01( relTargetSpeed + runnerRelSpeedIncRate * Time.deltaTime );
			
			
			
			if ( tapDetected )
			{
				timeLastClick = Time.time;
				runnerHasAcceleratedSinceJump = true;
			}
			
			// Decay applies every frame, so speed holds only while the growth above outpaces it.
			// relSpeed closes about 13% of the gap per frame at 60 fps.
			relTargetSpeed = Mathf.Clamp01( relTargetSpeed - runnerRelSpeedDeccRate * Time.deltaTime );
			relSpeed = Mathf.Clamp01( Mathf.Lerp( relSpeed, relTargetSpeed, Time.deltaTime * 8 ) );
			
			Vector3 move = Vector3.right * relSpeed * runnerMaxSpeed * Time.deltaTime;
			
			transform.position = new Vector3( transform.position.x + move.x, transform.position.y,  transform.position.z );
			
			// ANIMATIONS
			animationRunner[clipAnimRun].speed = clipAnimRunInitSpeed * relSpeed;
			animationRunner[clipAnimRunFast].speed = clipAnimRunFastInitSpeed * relSpeed;
			animationWings[clipAnimWingsRun].speed = clipAnimWingsRunInitSpeed * relSpeed;
			animationWings[clipAnimWingsRunFast].speed = clipAnimWingsRunFastInitSpeed * relSpeed;
				
				// Switches to the fast clip above 0.75 and back below 0.7, and the gap avoids
				// flipping near one value. Copying normalizedTime keeps the stride phase across
				// the crossfade.
				if( animationRunner.IsPlaying( clipAnimRun ) 
					&& relSpeed > 0.75f 
				  )
				{
					float time = animationRunner[clipAnimRun].normalizedTime;
					animationRunner.CrossFade ( clipAnimRunFast, .3f );
					animationRunner[clipAnimRunFast].normalizedTime = time;
					
					animationWings.CrossFade( clipAnimWingsRunFast );
				}
				
				else if( ( animationRunner.IsPlaying( clipAnimRunFast ) && relSpeed < 0.7f ) 
					|| 
					( animationRunner.IsPlaying( clipAnimIdle ) && relSpeed > .1f ) 
					
				  )
				{
					float time = animationRunner[clipAnimRunFast].normalizedTime;
					animationRunner.CrossFade( clipAnimRun, .3f );
					animationRunner[clipAnimRun].normalizedTime = time;
					
					animationWings.CrossFade( clipAnimWingsRun );
				}
				
				else if( animationRunner.IsPlaying( clipAnimRun ) 
					&& relSpeed < 0.05f // ne pas mettre <= car si on met <=, un léger mouvement passera sur IDLE !
					)
				{
					animationRunner.CrossFade( clipAnimIdle );
				}
			// ========================================================
			
			if( fingerVertMove 
				&& HurdlesManager.manager.isItPossibleToJump( this ) 
				&& relSpeed > runnerMinRelSpeedForJump 
				&& runnerHasAcceleratedSinceJump
			  )
			{

				// A jump needs an open swipe window, HurdlesManager's approval, enough speed and a
				// tap since landing. Samples and window are cleared so one swipe gives one jump.
				listFingerPos.Clear();
				StopFingerVertMoveDetection();
				Debug.Log( "JUMP" );
				
				step = STEP.jump;
				StartCoroutine( Jump() );
			}
			
			// A jump started this frame has already changed step, so no tap feedback shows then.
			if( step == STEP.run && tapDetected )
			{
				tapTapFeedback.gameObject.SetActiveRecursively( true );
				tapTapFeedback.position = cameraGUI.ScreenToWorldPoint( new Vector3( fingerUpPosition.x, fingerUpPosition.y, -cameraGUI.transform.position.z ) );
				tapTapFeedback.GetComponent<ScaleAndFadeOut>().Animate( Vector3.one * 6 );
				
				// Tint runs from white to red as the tap rate nears maxTapFrequencyToAccelerate; 3
				// of a 6 taps/s maximum gives an even blend.
				tapTapFeedback.GetComponent<PackedSprite>().SetColor( Color.Lerp( Color.white, Color.red, Mathf.Clamp01( tapFrequency / maxTapFrequencyToAccelerate ) ) );
			}
			
			Debug.Log( "relSpeed = " + relSpeed + " distanceAchieved = " + distanceAchieved );
			
			// The tap hint shows while the runner is nearly stopped before 30 of 400 and the
			// sliding hint is off. Otherwise it is hidden every frame.
			if( relSpeed < 0.1f && distanceAchieved < 30f && !SlidingForthFingerTip.manager.gameObject.active )
			{
				TapTapFingerTip.manager.gameObject.SetActiveRecursively( true );
			}
			else
			{
				TapTapFingerTip.manager.gameObject.SetActiveRecursively( false );
			}
		
		break;
		
		case STEP.jump: 
			
			// Modification vitesse
			relTargetSpeed = Mathf.Clamp01( relTargetSpeed - runnerRelSpeedJumpDeccRate * Time.deltaTime );
			
			// Only speed changes here, decaying at the jump rate with no tap growth; Jump moves
			// the runner with this relSpeed.
			relSpeed = Mathf.Lerp( relSpeed, relTargetSpeed, Time.deltaTime * 8 );
			break;
		
		// Because arrival is only the beginning of anumation end
		case STEP.animEnd: 
			
			// This case leaves relSpeed untouched, so the runner coasts at its finishing speed.
			Vector3 move2 = Vector3.right * relSpeed * runnerMaxSpeed * Time.deltaTime;
		
			transform.position = new Vector3( transform.position.x + move2.x, transform.position.y,  transform.position.z );
		
		break;
		}
	}
	
	void OnTriggerEnter( Collider col )
	{
		if ( col.name.ToUpper().Contains( "HURDLE" ) )
		{
			AthleticEvent.manager.PlaySound( "HIT" );

			col.gameObject.GetComponent<Hurdle>().SendMessage( "HurdleWasHit", relSpeed );
			
			// The hit scales the target rather than the current speed, so relSpeed slows through
			// the easing.
			relTargetSpeed *= runnerSpeedBreakCoefWhenHitHurdle;
			if( step == STEP.jump )
			{
				animationRunner.CrossFade( clipAnimHit );
			}
			else
			{
				// On a ground hit before a point 2 units past the second hurdle, the sliding hint
				// appears unless the tap hint is up.
				if( !TapTapFingerTip.manager.gameObject.active && (transform.position - startPosition).x < HurdlesVariables.manager.offsetXPosHurdles + HurdlesVariables.manager.spaceBetweenHurdles + 2f )
				{
					SlidingForthFingerTip.manager.gameObject.SetActiveRecursively( true );
				}
			}
		}
		else if ( col.name.ToUpper().Contains( "ARRIVAL" ) )
		{
			// Stops the clock and reports the finish; Update then only coasts.
			step = STEP.animEnd; 
			
			TimeManager.manager.StopTime();
			AthleticEvent.manager.PlayerHasFinishedEvent( true );
			
			HurdlesFlyingCamera.manager.InstantiateSmiley();
		}
	}
	
	// Patron gfx
	public void InstantiateGFX()
	{
		GameObject go = Instantiate( MediaManager.manager.GetMedia( "RUNNER" ) ) as GameObject;
		
		go.transform.parent = transform;
		go.transform.localPosition = -Vector3.up;
		
		animationRunner = go.GetComponent<Animation>();
		
		clipAnimStartInitSpeed = animationRunner[clipAnimStart].speed;
		// Scaling by max speed over the clip's reference velocity matches the feet to ground speed
		// once relSpeed is applied; e.g. base 1, max 10 and ref 5 give 2, played at 1 when
		// relSpeed is 0.5. The fast clip carries an extra 0.75.
		clipAnimRunInitSpeed = animationRunner[clipAnimRun].speed * runnerMaxSpeed / refVelocityAnimRun;
		clipAnimRunFastInitSpeed = animationRunner[clipAnimRunFast].speed * .75f * runnerMaxSpeed / refVelocityAnimRunFast;
		
		animationRunner.Play( clipAnimStart );
		// Frozen on its first pose until AnimationStart restores the speed.
		animationRunner[clipAnimStart].speed = 0f;
		animationRunner[clipAnimHit].speed *= 2f;
		
		wingsGO = GameObject.Find( wingsGOName );
		animationWings = wingsGO.animation;
		
		clipAnimWingsRunInitSpeed = animationWings[clipAnimWingsRun].speed;
		clipAnimWingsRunFastInitSpeed = animationWings[clipAnimWingsRunFast].speed;
		
		animationWings.Play( clipAnimWingsRun );
	}
	
	GameObject wingsGO;
	
	/// <summary>
	/// Puts the booster model where the wings were and points animationWings at it, so Update's
	/// scaling and crossfades drive it; wingsGO must already be set by InstantiateGFX.
	/// </summary>
	public void InstantiateBooster()
	{
		GameObject go = Instantiate( MediaManager.manager.GetMedia( "BOOSTER" ) ) as GameObject;
		go.transform.parent = wingsGO.transform.parent;
		go.transform.localPosition = wingsGO.transform.localPosition;
		go.transform.localEulerAngles = Vector3.zero;
		
		animationWings = go.animation;
		
		animationWings.Play( clipAnimWingsRunFast );
		
		Destroy( wingsGO );
		wingsGO = go;
	}
}
