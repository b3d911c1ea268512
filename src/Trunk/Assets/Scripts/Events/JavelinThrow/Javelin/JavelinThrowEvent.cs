/*
 * Ties the javelin event together as an AthleticEvent. InitEvent resets the recycler, then the
 * field with the objective, then the javelin, thrower, chicken and environment.
 * MediaManagerIsReady instantiates their graphics once. While the thrower is in animThrown, the
 * live javelin distance is shown as the performance. ActionIsOver ends the event with that
 * distance, or with zero after a failed throw, and grants achievements.
 */
using UnityEngine;
using System;

public class JavelinThrowEvent : AthleticEvent
{
    //Fields
    public JavelinThrower thrower;
    public Javelin javelin;
    public JavelinChicken chicken;
    public JavelinThrowerFieldManager field;
    public JavelinEnvironmentManager environment;

    public ObjectRecyclerManagement objectsRecyclerManager;

    public Transform rotatingPoint;

    int nPix;

    #region Inits
    override internal void InitEvent(bool startChrono)
    {
        // The startChrono argument is not passed on; the base always receives false.
        base.InitEvent(false);

        // The recycler is reset before environment.Init, which draws elements through
        // ObjectRecyclerManagement.manager.NextFree.
        objectsRecyclerManager.Init();
        
        field.Init(AthleticEvent.manager.objective);

        javelin.Init();
        thrower.Init();
        chicken.Init();
        environment.Init();
    }

    public override void MediaManagerIsReady()
    {
        // The flag is set only at the end, so graphics are created once even if readiness is
        // reported again.
        if (gfxHasBeenInstantiated) return;
        base.MediaManagerIsReady();
        javelin.InstantiateGFX();
        thrower.InstantiateGFX();
        chicken.InstantiateGFX();

        
        gfxHasBeenInstantiated = true;
    }
    #endregion

    #region Life
    public override void Update()
    {
        base.Update();

        if (thrower.step == JavelinThrower.STEP.animThrown)
        {
            TimeAndMetrics.manager.SetPerformance(Mathf.Max(javelin.performance, 0));
        }
    }

    public override bool objectiveIsReached {
        get {
            // A failed throw never meets the objective, whatever the distance.
            return thrower.step != JavelinThrower.STEP.failed && javelin.performance >= AthleticEvent.manager.objective;
        }
    }
    #endregion

    #region Next Action
    internal override void ActionIsOver()
    {
        if (thrower.step != JavelinThrower.STEP.failed)
        {
            float performance = Mathf.Max(javelin.performance, 0);
            // The record needs a strictly greater distance, so a tie with the personal record does
            // not count.
            this.EventIsOverFinished(performance, performance >= AthleticEvent.manager.objective, performance > persoRecord);

            //Sucess
            if(thrower.distanceToLimitWhenThrow < 0.1f)
            {
                // Granted when the throw was made within 0.1 of the limit.
                AchievementManager.manager.SetBooleanAchievementProgress("JAVELIN_THROW_10CM_TOLIMIT", true);
            }
            if(performance > 0 && performance <= 2)
            {
                // Granted for a positive distance of at most 2.
                AchievementManager.manager.SetBooleanAchievementProgress("JAVELIN_THROW_SHORT", true);
            }
        }
        else
        {
            this.EventIsOverFinished(0, false, false);
        }
    }
    #endregion

    #region GFX
    internal override void InstantiateBooster()
    {
        base.InstantiateBooster();

        javelin.InstantiateBooster();
        if (isBoost2Active)
        {
            // Bubbles are added only with boost 2, under the thrower child named bullesParentName.
            InstantiateBubbles(GameManager.FindChildRecursive(thrower.transform, bullesParentName),bullesLocalPos, bullesLocalRot);
        }
    }
    #endregion
    

    public override Transform rotatingFingerPoint {
        get {
            return rotatingPoint;
        }
    }

    internal override Transform playerCenterPoint {
        get {
            return thrower.transform;
        }
    }
}
