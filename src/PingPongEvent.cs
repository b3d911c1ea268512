/*
 * Runs the ping pong event on top of AthleticEvent and defers the rally itself to PingPongManager.
 * InitEvent resets both rackets and the manager, and Update turns TimeManager's elapsed time into
 * countdown text. MediaManagerIsReady builds the table and environment graphics once. When time
 * runs out, TimeIsOut freezes play and shows the score, then calls ActionIsOver two seconds later
 * to report the result and achievements.
 */
using UnityEngine;

public class PingPongEvent : AthleticEvent
{
	public PingPongRacket racketPlayer;
	public PingPongRacketEnemy racketEnemy;
	public PingPongManager pingPongManager;

	public SpriteText sprTxtTimer;
	
	internal override void InitEvent(bool startChrono)
	{
		base.InitEvent(false);
		racketPlayer.Init();
		racketEnemy.Init();
		pingPongManager.Init();
		manager.ThrowGO(2, true);
		// Seeds the timer text with the whole-second time limit before Update starts counting it
		// down.
		sprTxtTimer.Text = ((int)objectiveSetup.limitedTime).ToString();
	}
	
    public override void Update()
    {
        base.Update();
		if (objectiveSetup!=null && TimeManager.manager)
			sprTxtTimer.Text = ((int)Mathf.Max(objectiveSetup.limitedTime - TimeManager.manager.elapsedTime + 1, 0)).ToString();
    }

    public override void MediaManagerIsReady()
    {
		// Guard flag so the table, environment and racket graphics are built only once.
		if (gfxHasBeenInstantiated)	return;
        base.MediaManagerIsReady();
		GameObject goTable = Instantiate(MediaManager.manager.GetMedia("TABLE")) as GameObject;
		MeshRenderer[] renderers = goTable.GetComponentsInChildren<MeshRenderer>();
		// Moves every mesh and skinned-mesh renderer under the table onto the "table" layer.
		foreach (MeshRenderer rdr in renderers)
			rdr.gameObject.layer = LayerMask.NameToLayer("table");
		SkinnedMeshRenderer[] skins = goTable.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer skin in skins)
			skin.gameObject.layer = LayerMask.NameToLayer("table");
		GameObject goEnv = Instantiate(MediaManager.manager.GetMedia("ENVIRONMENT")) as GameObject;
		racketPlayer.InstantiateGFX();
		racketEnemy.InstantiateGFX();
		gfxHasBeenInstantiated = true;
    }

    public override bool objectiveIsReached
    {
        get
        {
            // Reaching the target score is not enough, the player must also lead: with an
            // objective of 5, a 5-5 score fails and 6-5 passes.
            return (pingPongManager.scorePlayer >= (int)manager.objective
				&& pingPongManager.scorePlayer > pingPongManager.scoreEnemy);
        }
    }

	internal override void ActionIsOver()
	{
		// Inside this branch the success flag is always true, and a record is reported only when
		// the score beats persoRecord.
		if (objectiveIsReached)
			EventIsOverFinished(pingPongManager.scorePlayer, pingPongManager.scorePlayer >= (int)manager.objective, pingPongManager.scorePlayer > persoRecord);
		else EventIsOverFinished(pingPongManager.scorePlayer, false, false);
		
		// A 6-5 final score unlocks an achievement.
		if (pingPongManager.scorePlayer == 6 && pingPongManager.scoreEnemy == 5)
            AchievementManager.manager.SetBooleanAchievementProgress("PINGPONG_WIN65", true);
        if (isBoostActive)
            AchievementManager.manager.IncreaseAccumulateAchievementProgress("PINGPONG_N_USE_PAN", 1);
	}
	
	internal override void TimeIsOut()
	{
		TimeManager.manager.StopTime();
		// Delays the result by two seconds so the score message stays visible first.
		Invoke("ActionIsOver", 2);
		if (pingPongManager.scorePlayer < (int)manager.objective)
			GameManager.manager.DisplayBigRescalingMessage(
				"Score " + pingPongManager.scorePlayer + "-" + pingPongManager.scoreEnemy + "\n"
				+ LANG.manager.TEXT("TIMEOUT"), 2, 1.5f);
		else
		{
			GameManager.manager.DisplayBigRescalingMessage(
				"Score " + pingPongManager.scorePlayer + "-" + pingPongManager.scoreEnemy 
				+ "\n" + LANG.manager.TEXT("FINISH"), 2, 1.5f);
			// Particles need both the objective score and a lead, so a tied score at the objective
			// shows FINISH without particles.
			if (objectiveIsReached)InstantiateObjectiveReachedParticles();
		}
		
		// Hides the ball and puts the manager in its end step, so no further rally runs.
		pingPongManager.ball.gameObject.SetActiveRecursively(false);
		pingPongManager.step = PingPongManager.STEP.end;
	}
	
    internal override void InstantiateBooster()
    {
        base.InstantiateBooster();
		racketPlayer.InstantiateBooster();
		
		// Booster 2 also attaches bubbles under the player racket.
		if (isBoost2Active)
			InstantiateBubbles(GameManager.FindChildRecursive(racketPlayer.transform,bullesParentName),bullesLocalPos,bullesLocalRot);
    }
	
	public override Transform rotatingFingerPoint
	{
		get
		{
			return racketPlayer.rotationPoint;
		}
	}

	internal override Transform playerCenterPoint
	{
		get
		{
			return racketPlayer.transform;
		}
	}
}
