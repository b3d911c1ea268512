/*
 * Holds the tunable javelin settings that JavelinThrower reads through its properties; angles are
 * stored in degrees. Awake runs the inherited awake, registers the first instance as manager, then
 * calls InitSetups and AffectVariables(0).
 */
using UnityEngine;

public class JavelinVariables : EventVariables {
	
	public static JavelinVariables manager;
	
	public float booster1Coef1;
	public float booster1Coef2;
	
	public float booster2Coef1;
	public float booster2Coef2;
	
	public float throwerStartVelocity;
	public float throwerRunVelocity;
	
	
	public float minFingerSpeedTothrow;
	public float minFingerDistTothrow;
	
	public float coefFingerSpeedToJavelinSpeed;
	public float coefFingerDistToJavelinSpeed;
	
	public float minJavelinAngle;
	public float maxJavelinAngle;
	
	
	public float minJavelinSpeed;
	public float maxJavelinSpeed;
	
	public float coefDeltaAngleTo45JavelinSpeed;
	
	public float coefDistanceToLimitJavelinSpeed;
	public float maxDistanceToLimitForJavelinSpeed;
	
	public float chickenSpeedRun;
	public float chickenSpeedEnd;
	
	public string VARIABLES = "-----------------------------------------------------------------";
	
	void Awake()
	{
		awake();
		if(!manager) manager = this;
		
		InitSetups();
		AffectVariables(0);
	}
}
