using UnityEngine;

/// <summary>
/// Tuning values for the BMX event, exposed through a static manager.
/// </summary>
public class BMXVariables : EventVariables
{
	public static BMXVariables manager;
	
	//Booster parameters
	public float booster1Coef1;
	public float booster1Coef2;
	public float booster2Coef1;
	public float booster2Coef2;
	
	//Objective parameters
	public float distanceToRide;
	public float distanceAboveGroundToPlayTrick;
	public float speedFrontierSlowFast;
	
	public float bikerRelStartSpeed;
	public float bikerMinSpeed;
	public float bikerMaxSpeed;
	public float maxSteeringForce; 	//how much velocity we correct for driving direction
	public float coefAccTorque; 	//Coefficient of the torque during the acceleration
	public float maxRotSpeed; //at which speed we brake rotation, when doing tricks
	public float coefAnuglarVelocityDamp; //to replace the angular drag
	public float coefDynamicGravity;
	public float coefMaxBrakeWhenLanding;
	public float maxLandingAngle;
	
	public float bmxTimeReset1;
	public float bmxTimeReset2;
	public float bmxHeightReset; //The height at which the bmx must be placed after a reset
	
	public float minTimeBetweenFX;
	public float timeBonus;

	public string VARIABLES = "-----------------------------------------------------------------";
	
	
	void Awake()
	{
		awake();
		
		// The first instance becomes the manager; later ones leave it unchanged.
		if(!manager)
		{
			manager = this;
		}
		
		// Setups must exist before AffectVariables applies setup 0.
		InitSetups();
		AffectVariables(0);
	}
	
	public void Init()
	{
		
	}
}
