/*
 * Runs a timed boxing round on top of AthleticEvent. Init starts without the chrono and resets the
 * recycler and boxeManager. Update shows the countdown and sets the flash interval by phase of the
 * round. When time runs out, TimeIsOut stops time, plays the gong and shows the score, and then
 * ActionIsOver reports the result 2 seconds later.
 */
using UnityEngine;

public class BoxeEvent : AthleticEvent 
{
	public BoxeManager boxeManager;
	
	public SpriteText sprTxtTimer;
	
	public FlashManager flashManager;
	
	public float minNoFlashDuration;
	public float maxNoFlashDuration;
	
	
	internal override void InitEvent (bool startChrono)
	{
		// Passes false whatever startChrono is, so the chrono is not started here.
		base.InitEvent(false);
		
		ObjectRecyclerManagement.manager.Init();
		
		boxeManager.Init();
		
		AthleticEvent.manager.ThrowGO(3,true);
		
		if(sprTxtTimer)
			sprTxtTimer.Text = ((int)objectiveSetup.limitedTime).ToString();
	}
	
	public override void Update () 
	{
		base.Update();
		
		if(objectiveSetup!=null && TimeManager.manager && Boxer.manager)
		{
			if(sprTxtTimer)
				sprTxtTimer.Text = ((int)Mathf.Max((objectiveSetup.limitedTime-TimeManager.manager.elapsedTime+1),0)).ToString();
			
			if(Boxer.manager.isKO)
			{
				flashManager.durationBetweenFlashes=minNoFlashDuration/4;
			}
			else
			{
				// The first and last 6 seconds use the short interval minNoFlashDuration; a KO
				// uses a quarter of it.
				if(TimeManager.manager.elapsedTime < 6 || TimeManager.manager.elapsedTime > objectiveSetup.limitedTime- 6)
					flashManager.durationBetweenFlashes=minNoFlashDuration;
				else
					flashManager.durationBetweenFlashes=maxNoFlashDuration;
			}
		}
	}
	
	public override void MediaManagerIsReady()
	{
		// Guard so the graphics are created only once.
		if(gfxHasBeenInstantiated)
			return;
		base.MediaManagerIsReady();
		
		boxeManager.InstantiateGFX();
		
		gfxHasBeenInstantiated = true;
	}
	
	public override bool objectiveIsReached
	{
		// Reached when the score meets the objective and the boxer is not behind; a tie counts.
		get{ return boxeManager.scoreBoxer>=(int)AthleticEvent.manager.objective && !(boxeManager.scoreBoxer < boxeManager.scoreOpponent); }
	}
	
	
	internal override void ActionIsOver()
	{
		if(objectiveIsReached)
		{
			// The reported score adds stun points, and a new record is flagged when it beats
			// persoRecord.
			EventIsOverFinished(boxeManager.scoreBoxer + (int)boxeManager.ptsGainedAfterStun,objectiveIsReached, boxeManager.scoreBoxer + (int)boxeManager.ptsGainedAfterStun > persoRecord);
			if(boxeManager.scoreBoxer + (int)boxeManager.ptsGainedAfterStun == boxeManager.scoreOpponent + 1)
			{
				AchievementManager.manager.SetBooleanAchievementProgress("BOXE_WIN_1POINT_AHEAD",true);
			}
		}
		else if(boxeManager.scoreBoxer >= (int)AthleticEvent.manager.objective)
		{
			// Objective met but behind the opponent is reported as -1.
			EventIsOverFinished(-1,false,false);
		}
		else
		{
			EventIsOverFinished(boxeManager.scoreBoxer,false,false);
		}
		
		// Stun hits are added to the achievement on every outcome.
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("BOXE_STUN_CUMUL_HIT",boxeManager.nHitsStun);
	}
	
	internal override void TimeIsOut()
	{
		TimeManager.manager.StopTime();
		
		Invoke("ActionIsOver",2);
		
		AthleticEvent.manager.PlaySound("GONG",0);
		
		// The loss message shows the raw score; the finish message adds the stun points.
		if(boxeManager.scoreBoxer < (int)AthleticEvent.manager.objective || boxeManager.scoreBoxer < boxeManager.scoreOpponent)
		{
			GameManager.manager.DisplayBigRescalingMessage("Score "+boxeManager.scoreBoxer+"-"+boxeManager.scoreOpponent + "\n" + LANG.manager.TEXT("LOST"),2,1.5f);
		}
		else
		{
			GameManager.manager.DisplayBigRescalingMessage("Score "+(boxeManager.scoreBoxer  + (int)boxeManager.ptsGainedAfterStun)+"-"+boxeManager.scoreOpponent + "\n" + LANG.manager.TEXT("FINISH"),2,1.5f);
			
			
			if(objectiveIsReached)
				InstantiateObjectiveReachedParticles();
		}
		boxeManager.EndAction();
	}
	
	
	internal override void InstantiateBooster()
	{
		base.InstantiateBooster();
		
		boxeManager.boxer.InstantiateBooster();
		
		if(isBoost2Active)
		{
			InstantiateBubbles(GameManager.FindChildRecursive(boxeManager.boxer.transform, bullesParentName),bullesLocalPos,bullesLocalRot);
		}
	}
	
	
	public override Transform rotatingFingerPoint
	{
		get {
			return boxeManager.boxer.leftGlove.transform;
		}
	}	
	
	public override Transform refTapFingerPoint
	{
		get {
			return boxeManager.opponent.refTapPoint; 
		}
	}
	
}
