/*
 * Inspector-tuned constants for swimming: booster coefficients, swimmer speed rates,
 * finger-rotation limits, the accelerometer threshold and the pool length.
 */
using UnityEngine;

public class SwimmingVariables : EventVariables {
	public static SwimmingVariables  manager;
	
	//---------------------------------
	// Booster
	//---------------------------------
	public float booster1Coef1;
	public float booster1Coef2;
	public float booster2Coef1;
	public float booster2Coef2;
	
	//---------------------------------
	// Player
	//---------------------------------
	public float swimmerMaxSpeed;
	public float swimmerRelSpeedAfterTurn;
	public float swimmerRelStartSpeed;
	public float swimmerRelSpeedDeccRate;
	public float swimmerRelSpeedMinIncRate;
	public float swimmerCoefFingerSpeedToAcc;

	public float minFingerRotRadius;
	public float minFingerRotSpeed;
	public float maxFingerRotSpeed;
	
	public float accelerometerThreshold;
	
	
	/// <summary>
	/// Raw length; every consumer truncates it and rounds odd values up to even.
	/// </summary>
	public float poolLength;
	
	
	//---------------------------------
	// OTHER OPTIONS
	//---------------------------------
	public string VARIABLES="-----------------------------------------------------------------";
	
	/// <summary>
	/// Runs the base setup, registers the first instance as manager, then calls InitSetups and
	/// AffectVariables(0), in that order.
	/// </summary>
	void Awake()
	{
		awake();
		
		if(!manager) manager = this;
		InitSetups();
		AffectVariables(0);
	}
}
