/*
 * Runs the windsurf event and its scoring. InitEvent initializes the surf, path, microphone
 * handle, buoys, waves, opponent and object recycler in that order; the path comes before the
 * buoys and opponent, which read its nodes and length. The score is elapsed time plus penalty
 * minus timeBonus, used for the live display in Update, for objectiveIsReached and for the final
 * performance. Penalties accrue on a repeating timer between StartPenalty and StopPenalty, and the
 * screen is kept awake from InitEvent until ActionIsOver.
 */
using UnityEngine;

public class WindsurfEvent : AthleticEvent {

	public Windsurf surf;
	
	public WindsurfPathManager pathManager;
	
	public WindsurfArrival windsurfArrival;
	
	public MicHandle microHandle;
	
	public WindsurfBuoyManager buoyManager;

	public WindsurfWaveManager waveManager;
	
	public WindsurfOpponent opponent;
	
	float timeBetweenPenalties {
		get {return CanoeVariables.manager.timeBetweenPenalties;}
	}
	float timePenalty {
		get {return CanoeVariables.manager.timePenalty;}
	}

	float penalty;
	[HideInInspector]
	public float timeBonus;
	
	public Transform jaugeFluideApple;
	public Transform jaugeTubeApple;
	
	public Transform jaugeFluideAndroid;
	public Transform jaugeTubeAndroid;
	public Transform pumpBaseAndroid;
	public Transform pumpMobileAndroid;
	
	public Transform wind;
	
	[HideInInspector]
	public bool isOutOfPath = false;


	
	internal override void InitEvent (bool startChrono) {
		// The base always receives false, so the startChrono argument has no effect here.
		base.InitEvent (false);
		
		jaugeFluideApple.gameObject.SetActiveRecursively(false);
		jaugeTubeApple.gameObject.SetActiveRecursively(false);
		
		surf.Init();
		pathManager.Init();
		microHandle.Init();
		buoyManager.Init();
		waveManager.Init();
		opponent.Init();
		
		ObjectRecyclerManagement.manager.Init();
		
		penalty = 0;
		timeBonus = 0;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	public override void MediaManagerIsReady () {
		if (gfxHasBeenInstantiated)
			return;
		
		base.MediaManagerIsReady ();
		
		surf.InstantiateGFX();
		windsurfArrival.InstantiateGFX();
		
		gfxHasBeenInstantiated = true;
	}
	
	public override bool objectiveIsReached {
		// E.g. 95 s elapsed, 6 s penalty and 4 s bonus give 97 s, which passes against an
		// objective of 97 or more.
		get { return TimeManager.manager.elapsedTime + penalty - timeBonus <= AthleticEvent.manager.objective; }
	}

	
	internal override void ActionIsOver ()
	{
		float performance = TimeManager.manager.elapsedTime + penalty - timeBonus;
		
		// A record is set when none exists yet (-1) or the performance is strictly lower.
		EventIsOverFinished (performance, performance <= AthleticEvent.manager.objective, (persoRecord == -1 || performance < persoRecord) );
		
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("MARATHON_CUMUL_42KM", 0.8f);
		if (surf.arrivedInTheAir) {
			AchievementManager.manager.SetBooleanAchievementProgress("WINDSURF_AIR_ARRIVAL", true);
		}
		// Awarded when blowingDuration exceeds 90 percent of the elapsed time, e.g. more than 90 s
		// of 100 s.
		if (surf.blowingDuration > TimeManager.manager.elapsedTime * 0.9f) {
			AchievementManager.manager.SetBooleanAchievementProgress("WINDSURF_BLOW_DURATION", true);
		}
		if (surf.deltaCounterWaveBonus == 0) {
			AchievementManager.manager.SetBooleanAchievementProgress("WINDSURF_WIN_TAKEALL_BONUS", true);
		}

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
	
	
	void IncreasePenalty () {
		penalty += timePenalty;
		
		SpriteText[] perfTimes = TimeAndMetrics.manager.perfTime;
		foreach (SpriteText perfTime in perfTimes) {
			SpriteRescaleLoop swing = perfTime.GetComponent<SpriteRescaleLoop> ();
			// The first call adds and configures the pulse component; later calls only re-enable
			// it with its existing settings.
			if (!swing) {
				swing = perfTime.gameObject.AddComponent<SpriteRescaleLoop> ();
				swing.swingColor = true;
				swing.durationPause = 0;
				swing.durationAnimLoop = 0.5f;
				swing.targetColor = Color.red;
				swing.targetScaleCoef = 1.25f;
				swing.disableAfterAnimation = true;
				swing.Animate ();
			}
			else {
				swing.enabled = true;	
			}
			
		}
		
		GameObject text = Instantiate (GlobalMediaManager.manager.GetMedia("TEXT")) as GameObject;
		text.transform.position = new Vector3 (4.26f, 2.28f, 0);
		
		SpriteText theText = text.GetComponent<SpriteText>();
		
		theText.Text = "+" + ((int)timePenalty).ToString() + " s";
		theText.SetColor(Color.red);
		
		TextScaleFadeOut scaleFade = text.AddComponent<TextScaleFadeOut> ();
		scaleFade.duration = 1.5f;
		scaleFade.targetScaleCoef = 1.5f;
	}
	
	public override void StartPenalty () {
		if (!isOutOfPath) {
			isOutOfPath = true;
			// The first penalty comes one interval after leaving the path, then one every
			// interval; the isOutOfPath flag stops a second repeat being scheduled.
			InvokeRepeating("IncreasePenalty", timeBetweenPenalties, timeBetweenPenalties);
		}
	}
	
	public override void StopPenalty () {
		CancelInvoke("IncreasePenalty");
		
		isOutOfPath = false;
	}

	
	/// <summary>
	/// A negative bonus adds time and is shown in red; the timeBonus total also moves the opponent
	/// back.
	/// </summary>
	void IncreaseBonus (float bonus) {
		timeBonus += bonus;

		SpriteText[] perfTimes = TimeAndMetrics.manager.perfTime;
		foreach (SpriteText perfTime in perfTimes) {
			SpriteRescaleLoop swing = perfTime.GetComponent<SpriteRescaleLoop> ();
			if (!swing) {
				swing = perfTime.gameObject.AddComponent<SpriteRescaleLoop> ();
				swing.swingColor = true;
				swing.durationPause = 0;
				swing.durationAnimLoop = 0.5f;
				swing.targetScaleCoef = 1.25f;
				swing.disableAfterAnimation = true;
				swing.Animate ();
			}
			else {
				swing.enabled = true;	
			}
			// The color is set on every call because the sign of the bonus can change between
			// calls.
			if (bonus > 0) {
				swing.targetColor = Color.green;
			}
			else {
				swing.targetColor = Color.red;
			}
			
		}
		
		
		if (bonus > 0) {
			// The cast truncates: a 3.7 s bonus shows "-3 s" in green on the right, and -2.5 shows
			// "+2 s" in red on the left.
			GameManager.DisplayScalingAndFadingText (new Vector3(3, 5, 0), 1, "-" + ((int) bonus).ToString() + " s", Color.green, 1, 1.5f);
		}
		else {
			GameManager.DisplayScalingAndFadingText (new Vector3(-3, 5, 0), 1, "+" + ((int) Mathf.Abs(bonus)).ToString() + " s", Color.red, 1, 1.5f);
		}
	}
	
	
	public override void Update () {
		base.Update ();

		TimeAndMetrics.manager.SetPerformance (TimeManager.manager.elapsedTime + penalty - timeBonus);
	}
	
	public override void PlayerHasFinishedEvent (bool displayFinish) {
		base.PlayerHasFinishedEvent (displayFinish);
		
		// Stops the repeating penalty so no time is added after the finish.
		StopPenalty();
	}
	
	
	
	internal override void InstantiateBooster () {
		base.InstantiateBooster ();
		
		surf.InstantiateBooster ();
		
		if (isBoost2Active) {
			// Bubbles are attached to a child found by name in the surf hierarchy, only when
			// isBoost2Active is set.
			InstantiateBubbles (GameManager.FindChildRecursive (surf.transform, bullesParentName), bullesLocalPos, bullesLocalRot);
		}
		
	}
	
	
	public override Transform rotatingFingerPoint {
		get { return microHandle.rotationPoint; }
	}
	
	
	internal override void SomeActionToPerformWhenTimeOut () {
		// On timeout the surf is switched to its end step and fail animation, and penalties stop.
		surf.step = Windsurf.STEP.animEnd;
		surf.AnimateFail ();
		StopPenalty ();
	}
	
}
