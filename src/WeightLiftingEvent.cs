/*
 * Runs the weightlifting event on top of the shared athletic event flow, handing setup, graphics
 * and booster spawning to the lifter and arena. Graphics are created only once, guarded by
 * gfxHasBeenInstantiated, when media becomes ready. Each frame the elapsed time is published as
 * the performance. When the action ends, the result is the finishing time, which must not exceed
 * the objective, or zero if balance failed. Achievements are updated after the result is recorded.
 */
using UnityEngine;

public class WeightLiftingEvent : AthleticEvent
{
    public WeightLifter lifter;
    public WeightLiftingArena arena;

    private int nPix;


    public float durationPhase4 { get { return WeightLiftingVariables.manager.durationPhase4; } }

    internal override void InitEvent (bool startChrono)
    {
        // Passes false whatever startChrono is, so the base setup is never asked to start the
        // chrono here.
        base.InitEvent(false);
        lifter.Init();
        arena.Init();
    }

    public override void MediaManagerIsReady()
    {
        if (gfxHasBeenInstantiated)
        {
            return;
        }
        base.MediaManagerIsReady();
        lifter.InstantiateGFX();
        arena.InstantiateGFX();

        gfxHasBeenInstantiated = true;
    }


    public override void Update()
    {
        base.Update();
        TimeAndMetrics.manager.SetPerformance(TimeManager.manager.elapsedTime);
    }

    public override bool objectiveIsReached
    {
        get
        {
            if (lifter.step == WeightLifter.STEP.balanceFailed)
            { // lost balance
                return false;
            }
            // Lower is better: finishing at or under the objective counts as reached.
            return
                TimeManager.manager.elapsedTime <= AthleticEvent.manager.objective;
        }
    }

    internal override void ActionIsOver ()
    {
        if (lifter.step == WeightLifter.STEP.balanceFailed)
        {
            EventIsOverFinished (0, false, false);
        }
        else
        {
            float finishedTime = TimeManager.manager.elapsedTime;
            // A new personal record needs no prior record (-1) or a strictly smaller time; an
            // equal time does not count.
            EventIsOverFinished (
                finishedTime,
                finishedTime <= AthleticEvent.manager.objective,
                persoRecord == -1 || finishedTime < persoRecord
            );

            int liftedWeight = 0;
            // Bronze adds 100 to the cumulative weight, silver 250 and every other level 500.
            switch (level)
            {
                case EventResult.MEDAL_BRONZE:
                    liftedWeight = 100;
                    break;
                case EventResult.MEDAL_SILVER:
                    liftedWeight = 250;
                    break;
                default:
                    liftedWeight = 500;
                    break;
            }

            AchievementManager.manager.IncreaseAccumulateAchievementProgress ("WEIGHTLIFTING_LIFT_CUMUL_WEIGHT", liftedWeight);
        }

        // Checked even after a balance failure; for example, with durationPhase4 of 8 s the lifter
        // must have spent at least 6 s unbalanced.
        if (lifter.durationUnbalanced >= 0.75f * durationPhase4)
        {
            AchievementManager.manager.SetBooleanAchievementProgress("WEIGHTLIFTING_UNBALANCED", true);
        }
    }

    internal override void InstantiateBooster ()
    {
        base.InstantiateBooster();
        lifter.InstantiateBooster ();

        if (isBoost2Active)
        {
            InstantiateBubbles (GameManager.FindChildRecursive (lifter.transform, bullesParentName), bullesLocalPos, bullesLocalRot);
        }
    }

    public override Transform rotatingFingerPoint { get { return lifter.rotationPoint; } }

    public override bool canDisplayFingerTrail
    {
        get
        {
            // The finger trail shows only during the lift1 and lift3 steps.
            return
                lifter.step == WeightLifter.STEP.lift1 ||
                    lifter.step == WeightLifter.STEP.lift3;
        }
    }

    internal override Transform playerCenterPoint { get { return lifter.transform; } }
}
