/*
 * Ties the hammer-throw field, thrower and hammer into the shared athletic-event flow. It forwards
 * initialisation and one-time graphics creation to the three parts. It reports the hammer's
 * performance as the result, or zero after a foul. It also exposes the thrower's finger-trail and
 * rotation data to the base class.
 */
using UnityEngine;

public class HammerThrowEvent : AthleticEvent {
	
	public HammerThrowerFieldManager field;
	public HammerThrower hammerThrower;
	public HammerThrowerHammer hammer;
	
	
	internal override void InitEvent(bool startChrono)
	{
		// The base is always called with false, whatever startChrono was passed.
		base.InitEvent(false);

		field.Init();
		hammerThrower.Init();
		hammer.Init();
	}
	
	
	
	
	public override void MediaManagerIsReady()
	{
		// The guard means graphics are created once, even if the media manager reports readiness
		// again.
		if(gfxHasBeenInstantiated){return;}
		
		base.MediaManagerIsReady();
		
		field.InstantiateGFX();
		hammerThrower.InstantiateGFX();
		hammer.InstantiateGFX();
		
		gfxHasBeenInstantiated = true;
	}
	
	/// <summary>
	/// The objective requires a non-fouled throw with the performance at least equal to the target.
	/// A tie counts as reached.
	/// </summary>
	public override bool objectiveIsReached {get {return hammerThrower.step != HammerThrower.STEP.failed && hammer.Performance >= manager.objective;}}
	
	internal override void ActionIsOver()
	{
		// A foul sets the step to failed, and a zero performance likewise reports a score of 0
		// with no objective or record.
		if(hammerThrower.step != HammerThrower.STEP.failed && hammer.Performance > 0f)
		{
			float performance = hammer.Performance;
			
			// The second flag uses >= and the third uses a strict >, so equalling the personal
			// record is not a new record.
			EventIsOverFinished(performance, performance >= manager.objective, performance > persoRecord);
			
			
			if(isBoostActive)
			{
				AchievementManager.manager.IncreaseAccumulateAchievementProgress("HAMMERTHROW_FREE_N_FROGS", 1);
			}
			
			AchievementManager.manager.SetBooleanAchievementProgress("HAMMERTHROW_THROW_STRAIGHT", hammer.throwWasStraight);
			
		}
		else
		{
			EventIsOverFinished(0, false, false);
		}
	}
	
	
	
	public override bool canDisplayFingerTrail {get{return hammerThrower.canDisplayFingerTrail;}}
	
	internal override void InstantiateBooster ()
	{
		base.InstantiateBooster ();
		
		hammer.InstantiateBooster();
		
		// Bubbles appear only with the second booster, attached under a child found anywhere below
		// the thrower.
		if (isBoost2Active) {
			InstantiateBubbles(GameManager.FindChildRecursive(hammerThrower.transform, bullesParentName), bullesLocalPos, bullesLocalRot);
		}
	}
	
	public override float coefLerpMaterialFingerTrail { get { return hammerThrower.coefLerpMaterialFingerTrail; }}

	public override Transform rotatingFingerPoint {get {return hammerThrower.rotationPoint;}}
	
	public override void Update ()
	{
		base.Update ();
		// The live performance is pushed to the display every frame, including during the flight.
		TimeAndMetrics.manager.SetPerformance(hammer.Performance);
	}

	
	internal override Transform playerCenterPoint {
		get {
			return hammerThrower.transform;
		}
	}
	
}
