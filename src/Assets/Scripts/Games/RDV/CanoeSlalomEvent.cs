/*
 * Runs the canoe slalom event, where the score is race time plus a time penalty. InitEvent resets
 * the canoe, course, chicken path, opponent and recycler. StartPenalty adds a penalty at a fixed
 * interval until StopPenalty is called. Update shows time plus penalty, sums the time spent off
 * the course, and after limitDurationOutOfPath puts the canoe back on the path. ActionIsOver
 * reports the total against the objective and the personal record, and feeds the achievement
 * counters.
 */
using UnityEngine;

public class CanoeSlalomEvent : AthleticEvent {
	
	public Canoe canoe;
	public CanoeSlalomPathManager pathManager;
	public CanoeChickenPath canoeChickenPath;
	public CanoeArrival canoeArrival;
	public CanoeOpponent opponent;
	/// <summary>
	/// Seconds added to the elapsed time for display and scoring; InitEvent sets it back to 0.
	/// </summary>
	private float penalty = 0.0f;
	
	private float timeBetweenPenalties {
		get { return CanoeVariables.manager.timeBetweenPenalties; }
	}
	
	private float timePenalty {
		get { return CanoeVariables.manager.timePenalty; }
	}
	
	private float limitDurationOutOfPath {
		get { return CanoeVariables.manager.limitDurationOutOfPath; }
	}
	
	[HideInInspector]
	public bool isOutOfPath = false;
	
	/// <summary>
	/// Time.time when the current off-path episode started; Update compares it against
	/// limitDurationOutOfPath.
	/// </summary>
	private float timeOutOfPath = 0.0f;
	/// <summary>
	/// Race time spent off the path, counted only while the timer runs; ActionIsOver adds it to the
	/// off-road achievement.
	/// </summary>
	private float durationOutOfPath = 0.0f;
	

	internal override void InitEvent(bool startChrono) {
		base.InitEvent(false);
		canoe.Init();
		pathManager.Init();
		canoeChickenPath.Init();
		opponent.Init();
		ObjectRecyclerManagement.manager.Init();
		penalty = 0;
	}
	
	public override void MediaManagerIsReady(){
		// Guards against instantiating the graphics twice when this is called again.
		if(gfxHasBeenInstantiated) return;
		base.MediaManagerIsReady();
		canoe.InstantiateGFX();
		canoeChickenPath.InstantiateGFX();
		canoeArrival.InstantiateGFX();
		gfxHasBeenInstantiated = true;
	}
	
	
	//scoring depends on time
	public override bool objectiveIsReached {
		// The objective is a maximum time: 58 s elapsed plus 4 s penalty gives 62, which misses an
		// objective of 60.
		get { return TimeManager.manager.elapsedTime + penalty <= AthleticEvent.manager.objective; }
	}
	///////////////////////////////////////////
	// ACTION IS OVER
	///////////////////////////////////////////
	// internal, runs after action is over. Calculates, displays scorecard.
	internal override void ActionIsOver() {
		var time = TimeManager.manager.elapsedTime + penalty;
		// A lower time is better, and a persoRecord of -1 means no record yet, so any time counts
		// as a new record.
		EventIsOverFinished(time, time <= AthleticEvent.manager.objective, persoRecord == -1 || time < persoRecord);
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("CANOE_OFFROAD_CUMUL_DURATION", durationOutOfPath);
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("MARATHON_CUMUL_42KM", 0.3f);
	}
	
	/// <summary>
	/// Called repeatedly through InvokeRepeating while off the path. It adds timePenalty, flashes
	/// every performance text red and spawns a floating "+N s" label.
	/// </summary>
	private void IncreasePenalty() {
		penalty += timePenalty;
		
		foreach(SpriteText perfTime in TimeAndMetrics.manager.perfTime) {
			var anim = perfTime.GetComponent<SpriteRescaleLoop>();
			// The first call adds and configures the pulse, which disables itself after animating,
			// so later calls only re-enable it.
			if(!anim) {
				anim = perfTime.gameObject.AddComponent<SpriteRescaleLoop>();
				anim.swingColor = true;
				anim.durationPause = 0;
				anim.durationAnimLoop = 0.5f;
				anim.targetColor = Color.red;
				anim.targetScaleCoef = 1.25f;
				anim.disableAfterAnimation = true;
				anim.Animate();
			}
			else
				anim.enabled = true;
		}
		
		GameObject textPenalty = Instantiate(GlobalMediaManager.manager.GetMedia("TEXT")) as GameObject;
		textPenalty.transform.position = new Vector3(4.26f, 2.28f, 0);
		var penaltyText = textPenalty.GetComponent<SpriteText>();
		// The value is cast to int, so a penalty of 2.5 shows as "+2 s".
		penaltyText.Text = "+"+((int)timePenalty).ToString()+" s";
		penaltyText.SetColor(Color.red);
		TextScaleFadeOut textAnim = textPenalty.AddComponent<TextScaleFadeOut>();
		textAnim.duration = 1.5f;
		textAnim.targetScaleCoef = 1.5f;
	}
	
	public override void StartPenalty() {
		// The flag stops a second repeating schedule from stacking; the first penalty comes after
		// timeBetweenPenalties, not at once.
		if(!isOutOfPath) {
			timeOutOfPath = Time.time;
			isOutOfPath = true;
			InvokeRepeating("IncreasePenalty", timeBetweenPenalties, timeBetweenPenalties);
		}
	}
	
	public override void StopPenalty()  {
		// When nothing is scheduled, this only clears the flag.
		CancelInvoke("IncreasePenalty");
		isOutOfPath = false;
	}
	
	
	public override void Update() {
		base.Update();
		TimeAndMetrics.manager.SetPerformance(TimeManager.manager.elapsedTime + penalty);
		if(TimeManager.manager.isRunning && isOutOfPath) {
			// Uses the event timer's deltaTime, while the limit check below uses real Time.time.
			durationOutOfPath += TimeManager.manager.deltaTime;
		}
		
		// Example: with a limit of 3, leaving the path at Time.time 10 ends penalties and
		// repositions the canoe on the first frame after 13.
		if(isOutOfPath && Time.time - timeOutOfPath > limitDurationOutOfPath) {
			StopPenalty();
			canoe.RepositionCanoeOnPath();
		}
	}
	
	public override void PlayerHasFinishedEvent(bool displayFinish) {
		base.PlayerHasFinishedEvent(displayFinish);
		StopPenalty();
	}
	
	internal override void InstantiateBooster() {
		base.InstantiateBooster();
		canoe.InstantiateBooster();
		// Bubbles are attached under the canoe child named bullesParentName, and only when boost 2
		// is active.
		if(isBoost2Active) {
			InstantiateBubbles(GameManager.FindChildRecursive(canoe.transform, bullesParentName), bullesLocalPos, bullesLocalRot);
		}
	}
	
	public override Transform rotatingFingerPoint {
		get { return canoe.rotationPoint; }
	}
	
	internal override Transform playerCenterPoint {
		get { return canoe.transform; }
	}
	
	internal override void SomeActionToPerformWhenTimeOut() {
		// On timeout the canoe jumps to its end step, plays its fail animation, and no more
		// penalties accrue.
		canoe.step = Canoe.STEP.animEnd;
		canoe.AnimateFail();
		StopPenalty();
	}
}
