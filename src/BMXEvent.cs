/*
 * Runs the BMX race. InitEvent resets the recycler, rider, environment, dinosaurs and opponent,
 * then sets the distance objective. Each frame, Update shows the elapsed time minus the
 * accumulated bonus and the clamped distance, and records whether that time ever exceeded the
 * objective. ActionIsOver freezes the rider, reports the final bonus-adjusted time and updates
 * achievements. IncreaseBonus takes a fixed amount of time off and flashes the performance texts.
 */
using UnityEngine;

public class BMXEvent : AthleticEvent 
{
	public BMXRider rider;
	public BMXEnvironmentManager environment;
	public BMXDinosaureManager dinosaureManager;
	public ObjectRecyclerManagement objectsRecyclerManager;
	
	public BmxOpponent bmxOpponent;
	
	[HideInInspector]
	public float bonus;
	
	bool timeAboveObjectiveAtLeastOnce;
	
	float timeBonus { get { return BMXVariables.manager.timeBonus; } }
	float distanceToRide { get { return BMXVariables.manager.distanceToRide; } }
	
	void IncreaseBonus()
	{
		bonus += timeBonus;
		foreach(SpriteText perfGO in TimeAndMetrics.manager.perfTime)
		{
			SpriteRescaleLoop durationChangeLoop = perfGO.GetComponent<SpriteRescaleLoop>();
			// The first bonus adds and configures the rescale animation; later bonuses only
			// re-enable the existing component.
			if (!durationChangeLoop)
			{
				durationChangeLoop = perfGO.gameObject.AddComponent<SpriteRescaleLoop>();
				durationChangeLoop.swingColor = true;
				durationChangeLoop.durationPause = 0;
				durationChangeLoop.durationAnimLoop = 0.5f;
				durationChangeLoop.targetColor = Color.green;
				durationChangeLoop.targetScaleCoef = 1.25f;
				durationChangeLoop.disableAfterAnimation = true;
				durationChangeLoop.Animate();
			}
			else
			{
				durationChangeLoop.enabled = true;
			}
		}
		
		GameManager.DisplayScalingAndFadingText(new Vector3(0,8,0), 2f, "-" + ((int)timeBonus).ToString()+" s", Color.green, 1f, 1.5f);
	}
	
	internal override void InitEvent (bool startChrono)
	{
		// The startChrono argument is ignored; the base always receives false.
		base.InitEvent(false);
		objectsRecyclerManager.Init();
		
		rider.Init ();
		environment.Init ();
		dinosaureManager.Init ();
		
		bmxOpponent.Init ();
		
		AchievedVSObjective.manager.SetObjective ((int)distanceToRide);
		AchievedVSObjective.manager.SetAchieved(0);
		
		bonus = 0;
		
		// Keeps the screen awake during the race; ActionIsOver restores the system setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	public override void MediaManagerIsReady ()
	{
		// Ensures the rider graphics are instantiated only once.
		if (gfxHasBeenInstantiated)
			return;
		
		base.MediaManagerIsReady ();
		rider.InstantiateGFX();
		
		gfxHasBeenInstantiated = true;
	}
	
	internal override void InstantiateBooster ()
	{
		base.InstantiateBooster();
		rider.InstantiateBooster();
		
		if (isBoost2Active)
		{
			InstantiateBubbles(GameManager.FindChildRecursive(rider.transform, bullesParentName), bullesLocalPos, bullesLocalRot);
		}
	}
	
	internal override Transform playerCenterPoint
	{
		get
		{
			return rider.transform;
		}
	}
	
	public override bool objectiveIsReached 
	{
		get 
		{
			// The bonus lowers the effective time: elapsed 50, bonus 5 and objective 46 give 45 <=
			// 46, so the objective is reached.
			return (TimeManager.manager.elapsedTime - bonus) <= AthleticEvent.manager.objective;
		}
	}	
	
	internal override void ActionIsOver ()
	{
		rider.rigidbody.isKinematic = true;
		
		float endTime = TimeManager.manager.elapsedTime - bonus;
		// A new personal record is set when none is stored (-1) or the end time is strictly lower.
		EventIsOverFinished(endTime, endTime <= AthleticEvent.manager.objective, (persoRecord == -1f || endTime < persoRecord));
		if (rider.nMaxTricksInTheAir >= 3)
		{
			AchievementManager.manager.SetBooleanAchievementProgress("BMX_TRIPLE_TRICK", true);
		}
		
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("BMX_FALL_N", rider.nFalls);
		if (isBoost2Active)
		{
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("BMX_BOOSTER2_N_TRICKS", rider.nTricks);
		}
		
		// Adds a fixed 0.8 to the cumulative marathon achievement for each finished race.
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("MARATHON_CUMUL_42KM", 0.8f);
		
		// Awarded when the final time meets the objective after having exceeded it in some earlier
		// frame.
		if (endTime <= AthleticEvent.manager.objective && timeAboveObjectiveAtLeastOnce)
		{
			AchievementManager.manager.SetBooleanAchievementProgress("BMX_LOOSE_AND_WIN", true);
		}
		
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	public override void Update()
	{
		base.Update ();
		
		TimeAndMetrics.manager.SetPerformance(TimeManager.manager.elapsedTime - bonus);
		
		// Clamps the displayed distance to the range 0 to distanceToRide.
		AchievedVSObjective.manager.SetAchieved((int)Mathf.Clamp(rider.distanceAchieved, 0f, distanceToRide));
		
		if (!timeAboveObjectiveAtLeastOnce && TimeManager.manager.elapsedTime - bonus > AthleticEvent.manager.objective)
		{
			timeAboveObjectiveAtLeastOnce = true;
		}
	}
}
