using UnityEngine;


public class HurdlesVariables : EventVariables
{
    /// <summary>
    /// The first instance to run Awake becomes manager. Any later instance still runs its own setup
    /// but cannot be reached through manager.
    /// </summary>
    public static HurdlesVariables manager;

    public float booster1Coef1;
    public float booster1Coef2;
    public float booster2Coef1;
    public float booster2Coef2;

    public float minTapFrequencyToAccelerate; //per second, per finger
    public float maxTapFrequencyToAccelerate;
    public float runnerMaxSpeed; //m/s
    public float runnerRelStartSpeed; // (0-1 coef)
    public float runnerRelSpeedDeccRate; // (0-1 coef) per 0.1s (relativ to maxSpeed)
    public float runnerRelSpeedJumpDeccRate; // (0-1 coef) per 0.1s (relativ to maxSpeed)
    public float runnerRelSpeedIncRate; // (0-1 coef) per 0.1s (relativ to maxSpeed)
    public float runnerMinRelSpeedForJump; // (0-1 coef) (relativ to maxSpeed)

    public float minFingerVerticalSpeedToJump; //inch per sec, per finger
    public float minFingerVerticalDistanceToJump; //inch, per finger
    public float timeFingerVertMoveGetsDetected; //second, per finger

    public float jumpMinHeight; //m (if runner's is idle)
    public float jumpMaxHeight; //m (if runner is at maxSpeed)
    public float jumpDuration; //s

    public float runnerSpeedBreakCoefWhenHitHurdle; // (0-1 coef of current runner relativ speed)

    /// <summary>
    /// nHurdles is a float, but track-length code truncates nHurdles-1 to an int. For example, 10
    /// gives 9 gaps, and 10.7 also gives 9.
    /// </summary>
    public float nHurdles;
    public float hurdleWidth;
    public float hurdleHeight;
    public float offsetXPosHurdles;
    public float spaceBetweenHurdles;
    public float spaceBetweenLastHurdleAndArrival;

    public string VARIABLES = "-----------------------------------------------------------------";
    
    #region Inits
    //Mandatory
    void Awake()
    {
        base.awake();
        if(!manager)
        {
            manager = this;
        }

        // InitSetups runs after manager is assigned, so code reached from it can already use
        // HurdlesVariables.manager.
        InitSetups();
        AffectVariables(0);
    }

    public void Init()
    {

    }
    #endregion
}
