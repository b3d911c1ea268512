using UnityEngine;

public class FootballVariables : EventVariables {
	
	public static FootballVariables manager;
	
	public float booster1Coef1;
	public float booster2Coef1;
	
	public float gravity;
	public float coefDynamicGravity;
	
	public float ballBounciness;
	public float ballDrag;
	public float ballMaxSpeed;
	public float ballStartSpeed;
	public float ballStartPosXAmp;
	public float ballStartPosY;
	public float ballTimeReset;
	
	public float speedFeetFollowFinger;
	public float matrixOffsetY;
	public float matrixSizeX;
	public float matrixSizeY;
	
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
