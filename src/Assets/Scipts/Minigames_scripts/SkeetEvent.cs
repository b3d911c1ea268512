/*
 * Skeet-shooting event that plugs the shooter and thrower into the AthleticEvent flow: InitEvent
 * readies both and throws, and the graphics and booster visuals go to the shooter. When time runs
 * out, it stops the clock, shows the score, plays the victory or failure ending, and reports the
 * result two seconds later through ActionIsOver.
 */
using UnityEngine;

// Tir aux pigeons

public class SkeetEvent:AthleticEvent
{
	public SkeetThrower thrower;
	public SkeetShooter shooter;

	#region overrides
	override internal void InitEvent(bool startChrono)
	{
		// Always passes false, whatever startChrono is.
		base.InitEvent(false);
		shooter.Init();
		thrower.Init();
		ThrowGO();
	}

	public override void MediaManagerIsReady()
	{
		// Prevents the graphics from being built twice if readiness is reported again.
		if (gfxHasBeenInstantiated) return;
		base.MediaManagerIsReady();
		shooter.InstantiateGFX();
		gfxHasBeenInstantiated = true;
	}

	override internal void InstantiateBooster()
	{
		base.InstantiateBooster();
		shooter.InstantiateBooster();

		if (isBoost2Active) InstantiateBubbles(GameManager.FindChildRecursive(shooter.transform, bullesParentName), bullesLocalPos, bullesLocalRot);
	}

	override internal void TimeIsOut()
	{
		TimeManager.manager.StopTime();
		Invoke("ActionIsOver", 2f);
		GameManager.manager.DisplayBigRescalingMessage("Score "+shooter.score+"\n"+LANG.manager.TEXT("FINISH"), 2f, 0.5f);

		// The objective is truncated to an int, so an objective of 10.7 is met by a score of 10.
		if (this.shooter.score >= (int) AthleticEvent.manager.objective) {
			shooter.EndVictory();
			InstantiateObjectiveReachedParticles();
		} else {
			shooter.EndFailure();
		}		
	}

	public override bool objectiveIsReached { 
		get {
			return this.shooter.score >= (int) AthleticEvent.manager.objective;
		} 
	}

	override internal void ActionIsOver()
	{
		// A new personal record is reported only when the objective is reached.
		if (objectiveIsReached) EventIsOverFinished(shooter.score, objectiveIsReached, shooter.score > persoRecord);
		else EventIsOverFinished(shooter.score, false, false);
	}
	#endregion

	#region Monobehaviour functions

	public override void Update() 
	{
		base.Update();
	}

	#endregion
}
