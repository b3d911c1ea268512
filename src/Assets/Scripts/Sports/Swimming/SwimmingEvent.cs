/*
 * Runs the swimming race on top of AthleticEvent: InitEvent resets the camera, water, pool,
 * swimmer and opponent and sets the distance objective, and graphics are built once when the media
 * manager reports ready. Each frame pushes the elapsed time to TimeAndMetrics and the swimmer's
 * distance to AchievedVSObjective. The result is a time, so lower is better and the objective
 * counts as reached at or under it.
 */
using UnityEngine;

public class SwimmingEvent : AthleticEvent
{
	public Swimmer swimmer;
	
	public SwimmingPoolManager  pool;
	public SwimmingWaterManager waterBckg;
	public SwimmingOpponent     swimmingOpponent;
	
	public SwimmingCameraFollowsTarget  cameraFollow;
	
	
	/// <summary>
	/// Truncates the configured length and rounds odd values up to even: 25.7 gives 26, 50.3 gives
	/// 50. SwimmingOpponent and SwimmingPoolManager repeat this rule, so all three agree on the
	/// pool size.
	/// </summary>
	public float poolLength
	{
		get
		{
			int intPoolLength = (int)SwimmingVariables.manager.poolLength;
			if (intPoolLength%2==1)
			{
				intPoolLength++;
			}
			return(intPoolLength);
		}
	}
	
	public int nLengthsToSwim
	{
		get
		{
			// param1 of the objective setup, truncated to int; 0 when there is no setup.
			return(objectiveSetup!=null?(int)objectiveSetup.param1:0);
		}
	}

	internal override void InitEvent(bool startChrono)
	{
		base.InitEvent(true);
		
		cameraFollow.Init();
		
		waterBckg.Init();
		pool.Init();
		swimmer.Init();
		swimmingOpponent.Init();
		
		ObjectRecyclerManagement.manager.Init();

		// Total race distance, e.g. a 26 unit pool times 2 lengths gives 52.
		AchievedVSObjective.manager.SetObjective((int)(poolLength*nLengthsToSwim));
		AchievedVSObjective.manager.SetAchieved(0);
	}

	public override void MediaManagerIsReady()
	{
		// Graphics are built at most once, even if readiness is reported again.
		if(gfxHasBeenInstantiated)
		{
			return;
		}
		base.MediaManagerIsReady();

		swimmer.InstantiateGFX();
		pool.InstantiateGFX();
		waterBckg.InstantiateGFX();
		
		gfxHasBeenInstantiated = true;
	}
	
	public override bool objectiveIsReached
	{
		get
		{
			return TimeManager.manager.elapsedTime <= AthleticEvent.manager.objective;
		}
	}

	internal override void ActionIsOver()
	{
		float resultToDisplay = TimeManager.manager.elapsedTime;
		EventIsOverFinished(resultToDisplay, resultToDisplay <= AthleticEvent.manager.objective, persoRecord==-1 || resultToDisplay<persoRecord);
		
		
		// Finishing within a tenth of a second under the objective earns an achievement: with
		// objective 30.0, a time of 29.95 qualifies and 29.85 does not.
		if(objectiveIsReached && (resultToDisplay>=AthleticEvent.manager.objective-0.1f))
		{
			AchievementManager.manager.SetBooleanAchievementProgress("SWIMMING_ONETENTH_UNDER_OBJECTIVE",true);
		}
		
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("MARATHON_CUMUL_42KM",0.1f);
		if(AthleticEvent.manager.isBoostActive)
		{
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("SWIMMING_CUMUL_N_KM",0.1f);
		}
		
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("SWIMMING_N_HITS",swimmer.nHits);
	}

	internal override void InstantiateBooster()
	{
		base.InstantiateBooster();
		swimmer.InstantiateBooster();
		if(isBoost2Active)//If booster 2 is active
		InstantiateBubbles(GameManager.FindChildRecursive(swimmer.transform,bullesParentName),bullesLocalPos,bullesLocalRot);
	}

	public override bool canDisplayFingerTrail
	{
		get { return swimmer.canDisplayFingerTrail; }
	}
	
	public override float coefLerpMaterialFingerTrail
	{
		get { return swimmer.coefLerpMaterialFingerTrail; }
	}

	public override Transform rotatingFingerPoint
	{
		get{ return swimmer.rotationPointRight; }
	}
	
	public override void Update()
	{
		base.Update();
		TimeAndMetrics.manager.SetPerformance(TimeManager.manager.elapsedTime);
		
		AchievedVSObjective.manager.SetAchieved(swimmer.distanceAchieved);
	}

	internal override Transform playerCenterPoint{
		get
		{
			return swimmer.transform;
		}
	}
}
