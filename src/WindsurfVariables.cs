using UnityEngine;

public class WindsurfVariables : EventVariables {
	
	public static WindsurfVariables manager;
	
	public float booster1Coef1;
	public float booster1Coef2;
	public float booster2Coef1;
	public float booster2Coef2;
	
	public float minFingerDistance;
	public float pumpingIncCoef;
	public float pumpingDecCoef;
	public float pumpingMaxValue;
	
	public float microdBThreshold;
	public float microNFramesBlowing;
	public float microOffsetComputationDuration;
	public float mic_ALPHA_GOINGDOWN;
	
	public float windsurfWaterDrag;
	public float windsurfAirDrag;
	public float windsurfWaterAngularDrag;
	public float windsurfAirAngularDrag;
	
	public float windsurfMinSpeedIfBooster;
	public float windsurfMaxWaterSpeed;
	public float windsurfMaxAirSpeed;
	public float windsurfSteeringForceCoef;
	public float windsurfRotatingTorqueCoef;
	public float windsurfDriftCancel;
	public float windsurfMaxAngularSpeed;
	
	public float windsurfLowSpeedLimit;
	public float windsurfNormalSpeedLimit;
	public float windsurfHeelMaxAngle;
	
	public float expulsionForce;
	public float expulsionTorque;
	public float timeBetweenExpulsions;
	
	public float windsurfMinSpeedToJump;
	public float windsurfMinSpeedToPlayAnimJump;
	public float windsurfCoefSpeedToJumpHeight;
	public float windsurfCoefSpeedToJumpMinDuration;
	public float windsurfJumpDurationIncIfBlowing;
	public float windsurfLandingSpeedCoef;
	
	public float timeMalusWrongWay;
	
	public float distanceBetweenTwoLimits;
	public float distanceBetweenTwoLimitBuoys;
	
	public float distanceFirstBuoy;
	public float distanceBetweenTwoBuoys;
	
	public float timeBonusN;
	public float timeBonusMaxDistanceFromPath;
	public float timeBonusBonus;
	
	public float limitExpulsionForce;
	public float limitExpulsionTorque;
	public float limitMinTimeBetweenTwoExpulsions;
	
	public float cameraHeight;
	public float cameraDistanceFromTarget;
	public float targetDistanceFromSurf;
	
	public string VARIABLES = "-----------------------------------------------------------------";
	
	private void Awake () {
		awake();
		if(!manager) {
			manager = this;
		}
		InitSetups();
		AffectVariables(0);
	}
}
