/*
 * Holds the hammer-throw tuning values and exposes the first instance as a static singleton.
 * HammerThrower and the camera follower read these values live through properties, so changes take
 * effect immediately.
 */
using UnityEngine;

public class HammerThrowVariables : EventVariables {
	
	static public HammerThrowVariables manager;
	
	
	//--------------------------------------- HAMMER THROW PARAMETERS -----------------------------------------
	public string VARIABLES = "-----------------------------------------------------------------";
	
	
	/// <summary>
	/// The two Coef1 values replace coefRotSpeedToHammerSpeed's multiplier and the two Coef2 values
	/// replace the finger-acceleration multiplier when the first or second booster is active.
	/// </summary>
	public float booster1Coef1;
	public float booster1Coef2;
	
	public float booster2Coef1;
	public float booster2Coef2;
	
	
	/// <summary>
	/// Angular values are in degrees. throwerInitRelRotSpeed and the rates act on a relative speed
	/// clamped to 0–1.
	/// </summary>
	public float throwerMaxRotSpeed;
	public float throwerInitRelRotSpeed;
	public float throwerRelRotSpeedDeccRate;
	public float throwerRelRotSpeedMinIncRate;
	public float throwerCoefFingerRotSpeedToRotAcc;
	public float throwerMaxSpeed;
	public float throwerMaxMoveDist;
	public float throwerCoefRotSpeedToSpeed;
	public float minFingerRotRadius;
	public float minFingerRotSpeed;
	public float maxFingerRotSpeed;
	public float coefRotSpeedToHammerSpeed;
	
	
	public float fieldAngle;
	public float maxYDistWithHammer;
	
	// Use this for initialization
	void Awake () {
		
		awake();
		
		//---------------------------------------------------------------
		// SINGLETON
		if(!manager)
		{
			// Only the first instance becomes the manager; later ones still run their own setup.
			manager = this;
		}
		InitSetups();
		AffectVariables(0);
	}
	
	public void Init()
	{
		
	}
}
