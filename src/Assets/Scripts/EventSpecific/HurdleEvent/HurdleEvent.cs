/*
 * Hurdle race event that wires the runner, hurdles, cameras, track and opponent into the shared
 * AthleticEvent flow. InitEvent resets each part, MediaManagerIsReady builds graphics once, Update
 * feeds elapsed time and distance to the HUD, and ActionIsOver scores the run by time, where lower
 * is better.
 */
using UnityEngine;

public class HurdleEvent : AthleticEvent {
	
	public Runner110Hurdles runner;
	public HurdlesManager hurdles;
	public HurdlesCameraFollowsTarget cameraFollowingRunner;
	public HurdlesTrackManager trackManager;
	public HurdlesFlyingCamera flyingCamera;
	public HurdlesOpponent hurdlesOpponent;
	
	internal override void InitEvent (bool startChrono)
	{
		// The startChrono argument is ignored, and false is always passed to the base.
		base.InitEvent (false);
		
		this.trackManager.Init();
		this.hurdles.Init();
		this.runner.Init();
		this.cameraFollowingRunner.Init();
		this.flyingCamera.Init();
		this.hurdlesOpponent.Init();
		
		// The objective bar is set to 400, and its achieved value is then fed from
		// runner.distanceAchieved in Update.
		AchievedVSObjective.manager.SetObjective(400);
		AchievedVSObjective.manager.SetAchieved(0);
	}

	//-----------------------
	// GFX
	
	public override void MediaManagerIsReady ()
	{
		// This guard stops the graphics from being instantiated twice if the method is called
		// again.
		if(gfxHasBeenInstantiated) return;
		
		base.MediaManagerIsReady ();
		
		runner.InstantiateGFX ();
		trackManager.InstantiateGFX ();
		flyingCamera.InstantiateGFX ();
		
		gfxHasBeenInstantiated = true;
	}
	
	//--------------------
	
	public override bool objectiveIsReached{
		get{ return TimeManager.manager.elapsedTime <= AthleticEvent.manager.objective;}
	}
	
	internal override void ActionIsOver(){
		float performance = TimeManager.manager.elapsedTime;
		// Time is the performance. The objective counts as met when the time is at or under the
		// objective. It is a personal record when none exists yet (-1) or the time is strictly
		// lower.
		EventIsOverFinished(performance, 
			performance <= AthleticEvent.manager.objective,
			persoRecord == -1 || performance < persoRecord
			);
		
		// The all-hurdles-down achievement also requires an elapsed time of 27 or less.
		if(HurdlesManager.manager.allHurdlesHaveBeenHit && performance <= 27){
			AchievementManager.manager.SetBooleanAchievementProgress("HURDLES_ALLHURDLES_DOWN", true);
		}
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("HURDLES_N_HURDLES_JUMPED", HurdlesManager.manager.nHurdlesJumped);
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("MARATHON_CUMUL_42KM", 0.4f);
	}
	
	//--------------------
	
	internal override void InstantiateBooster(){
		base.InstantiateBooster ();
		runner.InstantiateBooster();
		
		if(isBoost2Active){
			InstantiateBubbles(GameManager.FindChildRecursive(runner.transform, bullesParentName), bullesLocalPos, bullesLocalRot);
		}
	}
	
	//---------------------------
	
	public override void Update(){
		base.Update();
		
		TimeAndMetrics.manager.SetPerformance(TimeManager.manager.elapsedTime);
		AchievedVSObjective.manager.SetAchieved(runner.distanceAchieved);
	}
	
	public override Transform rotatingFingerPoint {
		get { return runner.transform;}
	}
	
	
	internal override Transform playerCenterPoint {
		get {return runner.transform;}
	}
	
}
