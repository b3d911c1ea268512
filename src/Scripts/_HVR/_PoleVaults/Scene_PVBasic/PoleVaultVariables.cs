/*
 * Holds the tuning values of the pole vault scene, which other components read through the static
 * manager. Awake runs the inherited awake, registers the first instance and then calls InitSetups
 * and AffectVariables(0).
 */
using UnityEngine;

public class PoleVaultVariables : EventVariables
{
	public static PoleVaultVariables manager;

	
	public string VARIABLES = "-----------------------------------------------------------------";

	public float booster1Coef1;
	public float booster1Coef2;
	
	public float booster2Coef1;
	public float booster2Coef2;

    public float runnerMaxSpeed;
	
	public float distanceBar;
	public float heightBar;

    public float heightPillarsAboveBar;

	public float startAngleRotPole;
	public float endAngleRotPole;
	public float angularSpeedRotPole;

    public float startBendRatePole;
    public float maxBendRatePole;

	public float maxTorsionAngle;
    public float maxFingerDistForBending;

    public float unbendDuration;

    public float coefTorsionAngleToVelocity;

    public float cameraMaxYDistWithJumper;

	void Awake()
	{
        awake();
        // Later instances still run setup but do not replace the registered manager.
        if(!manager)
		{
			manager = this;
		}
        InitSetups();
        AffectVariables(0);


	}
	
	public void Init()
	{
	}
}
