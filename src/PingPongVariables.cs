/*
 * Holds tuning values for boosts, enemy positions and distances, ball flight times, swipe
 * thresholds and paddle follow speed. The first instance is published as the static manager.
 */
using UnityEngine;


public class PingPongVariables : EventVariables
{
	public static PingPongVariables manager;

    public float booster1Coef1;
    public float booster1Coef2;
	
    public float booster2Coef1;
    public float booster2Coef2;
	
	
	public float nMinEnemyPositions;
	public float nMaxEnemyPositions;
	
	public float minEnemyDist;
	public float maxEnemyDist;

	public float minBallMvtTime;
	public float maxBallMvtTime;
	
	public float minFingerVertSpeedToHit1;
	public float minFingerVertSpeedToHit2;
	public float minFingerVertDistToHit;
	
	public float coefSpeedRacketFollowFinger;


	public string VARIABLES = "-----------------------------------------------------------------"; 

	
	private void Awake()
	{
		awake();

		// Only the first instance to wake becomes manager. InitSetups and AffectVariables(0) still
		// run on every instance.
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
