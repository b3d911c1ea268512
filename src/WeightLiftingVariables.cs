/*
 * Holds the tunable weightlifting values edited in the inspector, which other code reads through
 * the static manager.
 */
using UnityEngine;

public class WeightLiftingVariables : EventVariables
{
    public static WeightLiftingVariables manager;

    public string VARIABLES = "-----------------------------------------------------------------";
    public float booster1Coef1;
    public float booster1Coef2;
    public float booster2Coef1;
    public float booster2Coef2;

    public float minFingerDistance;
    public float nFingerTurnsPhase1;
    public float fingerTurnsDecRatePhase1;
    public float durationPhase2;
    public float nFingerTurnsPhase3;
    public float fingerTurnsDecRatePhase3;
    public float ampNeckMvt1;
    public float ampNeckMvt2;
    public float initBalanceTorque;
    public float initBalanceTorqueCoefSilver;
    public float initBalanceTorqueCoefGold;
    public float initBalanceTorqueDelay;
    public float initBalanceTorqueDuration;
    public float coefAccBalance;
    public float coefAccBalanceCoefSilver;
    public float coefAccBalanceCoefGold;

    public float durationPhase4;

    public float minDurationBetweenTwoBalanceSounds;

    void Awake ()
    {
        awake();

        // The first instance to wake becomes the shared manager; later ones still run their setup
        // but never replace it.
        if (!manager)
        {
            manager = this;
        }

        // InitSetups runs before AffectVariables(0), so the setups exist when values are applied.
        InitSetups();

        AffectVariables(0);
    }
}
