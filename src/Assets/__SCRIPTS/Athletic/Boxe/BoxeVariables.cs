using UnityEngine;

/// <summary>
/// Holds the tuning values for the boxing event; `BoxeGlove` and `BoxeManager` read them through
/// the static `manager`.
/// </summary>
public class BoxeVariables : EventVariables
{
	public static BoxeVariables manager;
	public float booster1Coef1;
	public float booster1Coef2;
	public float booster2Coef1;
	public float booster2Coef2;
	
	public float hitZoneRadius;
	public float coefHitZoneIntersection;
	
	public float gloveSizeCoef;
	
	public float gloveInitRelScreenPosX;
	public float gloveInitRelScreenPosY;
	
	public float gloveMoveSpeedLerpCoef;
	public float gloveMoveHomeSpeedLerpCoef;
	
	public float oppFirstIdleDuration;
	
	public float oppIdleRefDuration;
	public float oppIdleRelRandDuration;
	
	public float uppercutMaxLength;
	public float directMaxLength;
	public float rightHookMaxLength;
	public float leftHookMaxLength;
	
	public float uppercutMinLength;
	public float directMinLength;
	public float rightHookMinLength;
	public float leftHookMinLength;
	
	public float rightHookNoProtectMaxLength;
	public float leftHookNoProtectMaxLength;
	public float rightHookNoProtectMinLength;
	public float leftHookNoProtectMinLength;
	
	public float nHitsMinLengthReached;
	public float nHitsBlockedBeforeBreathless;
	
	public float durationBreathless;
	public float maxTapDuration;
	
	public float ptsGainedWhenHit;
	public float ptsGainedWhenHitAfterStun;
	public float nHitsOpponentReceivesToGetStun;
	public float oppCoefHitsObjectiveToGetStun;
	
	public string VARIABLES="-----------------------------------------------------------------";
	// MANAGER
	void Awake()
	{
		// Base setup runs first; then the first instance becomes `manager` and loads setup 0 into
		// these fields.
		awake();
		if(!manager)
		{
			manager = this;
		}
		InitSetups();
		AffectVariables(0);
	}
	// INIT
	public void Init()
	{
	}
}
