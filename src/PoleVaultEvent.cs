/*
 * Connects the generic athletic-event lifecycle to the pole vault objects. Init and graphics setup
 * go first to the bar manager and then to the pole vault manager. Boost 2 adds bubbles to the
 * jumper. When the action ends, the jump is scored from the jumper's Performance. A jump counts
 * only if the jumper entered the success collider and the bar is still in place.
 */
using UnityEngine;

public class PoleVaultEvent : AthleticEvent {
	
	public PoleVaultManager poleVaultManager;
    public PoleVaultBarManager barManager;
    
    int nPix;
		
    public PoleVaultEvent() {
    }

	#region EVENT MANAGEMENT
	internal override void InitEvent(bool startChrono) {
        // Passes false, so the base never starts the chronometer, whatever startChrono says.
        base.InitEvent(false);

        barManager.Init();
        poleVaultManager.Init();       

    }
	#endregion

	#region GFX
	public override void MediaManagerIsReady(){
		// Guards against building the graphics twice if the media manager reports ready more than
		// once.
		if (gfxHasBeenInstantiated) return;
        base.MediaManagerIsReady();

        barManager.InstantiateGFX();
        poleVaultManager.InstantiateGFX();
		gfxHasBeenInstantiated = true;
    }
	#endregion

	#region EVENT RULES MANAGEMENT
	
    internal override void InstantiateBooster() {
        base.InstantiateBooster();
        poleVaultManager.InstantiateBooster();
        if (isBoost2Active) {
            InstantiateBubbles(GameManager.FindChildRecursive(poleVaultManager.jumper.transform, bullesParentName), bullesLocalPos, bullesLocalRot);
        }
    }
	
    public override bool objectiveIsReached {
        get {
            return (PoleVaultSuccessCollider.manager.jumperEnteredCollider && PoleVaultBarManager.manager.barStillInPlace);
        }
    }

    internal override void ActionIsOver() {
        if (!objectiveIsReached) {
            // A failed jump reports a ratio of 0 and flags neither the objective nor a record.
            EventIsOverFinished(0, false, false);
        } else {
            float ratio = poleVaultManager.jumper.Performance;
            // The objective is met when ratio >= manager.objective. A record needs a strictly
            // greater value, so equalling persoRecord does not count.
            EventIsOverFinished(ratio, ratio >= manager.objective, ratio > persoRecord);
            if (poleVaultManager.jumper.touchedTheBar) {
                AchievementManager.manager.SetBooleanAchievementProgress("POLEVAULT_TOUCH_BAR_NO_DROP", true);
            }
            AchievementManager.manager.IncreaseAccumulateAchievementProgress("POLEVAULT_JUMP_CUMUL_HEIGHT", ratio);
            AchievementManager.manager.IncreaseAccumulateAchievementProgress("POLEVAULT_JUMP_CUMUL_HEIGHT2", ratio);
        }
    }

    public override void Update() {
        base.Update();
        // Pushes the live height every frame, so the display follows the jumper while Performance
        // is still rising.
        TimeAndMetrics.manager.SetPerformance(poleVaultManager.jumper.Performance);
    }
	#endregion

    #region  1 FINGER GESTURE VARIABLES MANAGEMENT

    public override Transform rotatingFingerPoint {
        get {
            return poleVaultManager.jumper.rotationPoint;
        }
    }

    internal override Transform playerCenterPoint {
        get {
            return poleVaultManager.jumper.transform;
        }
    }

    #endregion
}
