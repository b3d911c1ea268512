/*
 * Runs a rally as chained coroutines that move the ball along gravity arcs. Init resets scores and
 * puts the ball on the player racket. RacketHasServed launches AnimateBallService, which ends in
 * the enemy's return. The return flight ends in PlayerMissedTheBall unless RacketPlayerHitBall
 * stops it and sends the ball back. After each return, nExchanges is compared with nEnemyPositions
 * to decide whether the player wins the point or the enemy hits again. step, the scores and ball
 * are public and read by PingPongEvent.
 */
using UnityEngine;
using System.Collections;

public class PingPongManager : MonoBehaviour
{
	private enum SIDE
	{
		right,
		left,
		none,
	}
	
	public enum STEP
	{
		starter,
		service,
		outside,
		racketPlayer,
		racketEnemy,
		end,
	}

    /// <summary>
    /// Set to the first instance that runs Awake.
    /// </summary>
    public static PingPongManager manager;
	private bool boosterCoef1SetupOK;
	private	bool boosterCoef2SetupOK;

    [HideInInspector]
    public int nEnemyPositions;
    public float speedBallService;

    public Transform targetEnemySide, targetPlayerSide;
    /// <summary>
    /// Only x and z are read, as the half-extents of the random bounce zone around a reference
    /// point.
    /// </summary>
    public Vector3 zoneTarget;
    [HideInInspector]
    public int nExchanges;
    public float coefSpeedServiceAnim;
	
    public int scorePlayer, scoreEnemy;
    [HideInInspector]
    public STEP step;

    public PingPongRacket racketPlayer;
    public PingPongRacketEnemy racketEnemy;
    public PingPongBall ball;
	public SpriteText sprTxtScore;

	private float boosterCoef1 = 1;
	/// <summary>
	/// Starts at 1. Booster 2 is checked second, so it wins over booster 1 when both flags are set.
	/// The field keeps the last booster value once assigned.
	/// </summary>
	private float BoosterCoef1
	{
		get
		{
			if (AthleticEvent.manager.isBoost1Active)
				boosterCoef1 = PingPongVariables.manager.booster1Coef1;
			if (AthleticEvent.manager.isBoost2Active)
				boosterCoef1 = PingPongVariables.manager.booster2Coef1;
			boosterCoef1SetupOK = true;
			return boosterCoef1;
		}
	}
	
	private float boosterCoef2 = 1;
	private float BoosterCoef2
	{
		get
		{
			if (AthleticEvent.manager.isBoost1Active)
				boosterCoef2 = PingPongVariables.manager.booster1Coef2;
			if (AthleticEvent.manager.isBoost2Active)
				boosterCoef2 = PingPongVariables.manager.booster2Coef2;
			boosterCoef2SetupOK = true;
			return boosterCoef2;
		}
	}
	
    /// <summary>
    /// Only the fastest flight time is scaled by the booster, so a coefficient below 1 lets rallies
    /// become quicker.
    /// </summary>
    private float minBallMvtTime { get { return (PingPongVariables.manager.minBallMvtTime)*BoosterCoef1;} }
    private float maxBallMvtTime { get { return PingPongVariables.manager.maxBallMvtTime;} }

    private int nMinEnemyPositions { get { return (int)PingPongVariables.manager.nMinEnemyPositions;} }
    /// <summary>
    /// The booster scales the cap and the result is truncated: 7 × 1.5 = 10.5 gives 10.
    /// </summary>
    private int nMaxEnemyPositions { get { return (int)(PingPongVariables.manager.nMaxEnemyPositions*BoosterCoef2); } }

    private float minEnemyDistance { get { return PingPongVariables.manager.minEnemyDist; } }
    private float maxEnemyDistance { get { return PingPongVariables.manager.maxEnemyDist; } }


    public Vector3 ballVelocity = Vector3.zero;
	
	public float relTimeEffectiveService;

    public bool lastExchange
    {
        get
        {
            return nExchanges >= nEnemyPositions;
        }
    }

    void Awake()
    {
        if (!manager)
			manager = this;
        step = STEP.starter;
    }

    public float enemyDistance
    {
        get
        {
            // Moves the enemy's hitting plane from the minimum to the maximum distance as the
            // rally progresses, for example halfway after 2 of 4 exchanges. Mathf.Lerp clamps
            // beyond that.
            return Mathf.Lerp(minEnemyDistance, maxEnemyDistance, nExchanges / (float)nEnemyPositions);
        }
    }

    private Vector3 GetEnemyTargetPoint(Ray ray)
    {
        // Intersects the horizontal shot ray with the plane z = enemyDistance, then forces the
        // height to the enemy's shot height.
        Plane plane = new Plane(Vector3.forward, new Vector3(0, 0, enemyDistance));
        float dist;
        plane.Raycast(ray, out dist);
        Vector3 pt = ray.GetPoint(dist);
        pt.y = racketEnemy.shootHeight;
        return pt;
    }

    private Vector3 GetPlayerTargetPoint(Ray ray)
    {
        // Same as GetEnemyTargetPoint, but the plane is at the player racket's z.
        Plane plane = new Plane(Vector3.forward, new Vector3(0, 0, racketPlayer.transform.position.z));
        float dist;
        plane.Raycast(ray, out dist);
        Vector3 pt = ray.GetPoint(dist);
        pt.y = racketPlayer.shotHeight;
        return pt;
    }

	private float ballMvtDuration
	{
		get
		{
			// Flight time shrinks as the rally lengthens. With a maximum of 10, 0 exchanges gives
			// maxBallMvtTime, 5 gives the midpoint, and 10 or more gives minBallMvtTime.
			return Mathf.Lerp(minBallMvtTime, maxBallMvtTime, Mathf.Clamp01((nMaxEnemyPositions - nExchanges)/(float)nMaxEnemyPositions));
		}
	}

    private void SetScore()
    {
        sprTxtScore.Text = "Score " + scorePlayer + "-" + scoreEnemy;
    }

    public void Init()
    {
        nEnemyPositions = nMinEnemyPositions;
        scorePlayer = 0;
        scoreEnemy = 0;
        SetService();
    }

    private void ActionIsOver()
    {
        AthleticEvent.manager.ActionIsOver();
    }

    private Vector3 GetVelocity(Vector3 P0, Vector3 P1, float time)
    {
        // Launch velocity that carries a projectile from P0 to P1 in the given time under
        // Physics.gravity, from p = p0 + v·t + ½·g·t².
        return (P1 - P0 - 0.5f * time * time * Physics.gravity) / time;
    }

    private Vector3 GetRandomTarget(Transform refPos, Vector2 coef, float sideCoef = 0)
    {
        // A zero sideCoef picks a random side of ±1. Mathf.Sign(0) is 1, so a value of exactly 0.5
        // goes positive. The x offset is 30–100% of the scaled zone, and z is uniform within ± the
        // scaled zone. A zero coef returns refPos exactly.
        if (sideCoef == 0) sideCoef = Mathf.Sign(Random.value - 0.5f);
        return refPos.position + new Vector3(sideCoef * (0.3f + Random.value * 0.7f) * zoneTarget.x * coef.x, 0, (Random.value - 0.5f) * 2 * zoneTarget.z * coef.y);
    }

    private void SetService()
    {
        nExchanges = 0;
        step = STEP.service;
        // Parenting the ball to the racket makes it follow the player until the serve releases it.
        ball.transform.parent = racketPlayer.transform;
        ball.transform.localPosition = ball.localServicePos;
        racketPlayer.SetService();
        racketEnemy.SetService();
        SetScore();
    }

    private void EnemyWinOnePoint()
    {
        scoreEnemy++;
        SetScore();

        // The enemy ends the match only by reaching the objective while leading. Otherwise the
        // score is shown and play re-serves.
        if (scoreEnemy >= (int)AthleticEvent.manager.objective && scoreEnemy > scorePlayer)
        {
            step = STEP.end;
            TimeManager.manager.StopTime();
            Invoke("ActionIsOver", 2);
            GameManager.manager.DisplayBigRescalingMessage("Score " + scorePlayer + "-" + scoreEnemy + "\n" + LANG.manager.TEXT("LOST"), 2, 1.5f);
            ball.gameObject.SetActiveRecursively(false);
        }
        else 
		{
			GameManager.manager.DisplayBigRescalingMessage("Score " + scorePlayer + "-" + scoreEnemy, 2, 1.5f);
            SetService();
		}
    }

    private void PlayerWinOnePoint()
    {
        scorePlayer++;
        // Each player point makes the next rally one return longer, up to the cap.
        nEnemyPositions = Mathf.Clamp(nEnemyPositions + 1, nMinEnemyPositions, nMaxEnemyPositions);
        SetScore();
        // Exact equality shows the bonus-time message only on the point that reaches the
        // objective.
        if (scorePlayer == (int)AthleticEvent.manager.objective)
            GameManager.manager.DisplayBigRescalingMessage("Score " + scorePlayer + "-" + scoreEnemy + "\n" + LANG.manager.TEXT("BONUS_TIME"), 2, 1.5f);
		else 
			GameManager.manager.DisplayBigRescalingMessage("Score " + scorePlayer + "-" + scoreEnemy, 2, 1.5f);
		SetService();
    }

    private void PlayerMissedTheBall()
    {
        // Once the player has reached the objective, a miss costs nothing and simply re-serves.
        if (scorePlayer >= (int)AthleticEvent.manager.objective)
            SetService();
        else EnemyWinOnePoint();
    }

    public void RacketPlayerHitBall(bool fingerVertMove, Vector2 fingerVelocity)
    {
        // Drops any pending Invoke on this component before the rally continues.
        CancelInvoke();
		
		// A fast racket or booster 2 counts double, with hit FX and a high trail, so the rally
		// reaches nEnemyPositions sooner.
		if (!AthleticEvent.manager.isBoost2Active && racketPlayer.racketSpeed == PingPongRacket.RACKETSPEED.normal)
        {
            nExchanges += 1;
			if (AthleticEvent.manager.isBoostActive)
				AthleticEvent.manager.PlaySound("BOOSTER_SHOT1", 0, false);
			else AthleticEvent.manager.PlaySound("SHOT1", 0, false);
            
            ball.SetTrail(PingPongBall.TRAIL.low);
        }
        else
        {
            GameManager.manager.InstantiateActionFX1(ball.transform.position, -Vector3.forward, Vector3.one * 0.5f);

            nExchanges += 2;
			if (AthleticEvent.manager.isBoostActive)
            	AthleticEvent.manager.PlaySound("BOOSTER_SHOT2", 0, false);
			else AthleticEvent.manager.PlaySound("SHOT2", 0, false);
            
            ball.SetTrail(PingPongBall.TRAIL.high);
        }
        print("nExchanges: " + nExchanges);
        step = STEP.racketEnemy;
        // Stops the running enemy-to-player flight, so it never reaches PlayerMissedTheBall.
        StopAllCoroutines();
        StartCoroutine(AnimateBallFromPlayerToEnemy(fingerVelocity));
    }

    public void RacketHasServed()
    {
		
        // The ball is deactivated when the match ends, which blocks any further serve.
        if (ball.gameObject.active)
		{
        	ball.SetTrail(PingPongBall.TRAIL.low);
			ball.PositionService();
			ball.transform.parent = null;
			
			// Takes 75% of the wait that AnimateBallService uses before launching, so the ball
			// reaches its service spot before the first arc.
			ball.JoinServicePosition(racketPlayer.clipAnimServeTime*relTimeEffectiveService/coefSpeedServiceAnim*0.75f);
			racketPlayer.Serve();
        	StartCoroutine(AnimateBallService());
		}
	}
	
	void InstantiateBallImpact()
	{
		// The small downward offset places the hit sprite just under the ball.
		GameObject go = GameManager.InstantiateHit(1, ball.transform.position-Vector3.up*0.03f, Vector3.up, Vector3.one*0.3f,1,0);
		go.GetComponent<PackedSprite>().SetColor(Color.white);
		ScaleAndFadeOut fade = go.GetComponent<ScaleAndFadeOut>();
		fade.duration = 0.3f;
	}

    IEnumerator AnimateBallLose()
    {
        // With a zero coef the bounce lands exactly on targetPlayerSide, pushed 0.5 along −z,
        // keeping the ball's x.
        Vector3 targetPt = GetRandomTarget(targetPlayerSide, Vector2.zero, 0) - Vector3.forward * 0.5f;
        targetPt.x = ball.transform.position.x;
        AthleticEvent.manager.PlaySound("IMPACT", 0, false);
        yield return StartCoroutine(AnimateBallGravityCoroutine(targetPt, 0.3f,false,false));
        int nRebonds = 3;
        for (int i = 0; i < nRebonds; i++)
        {
            // Keeps bouncing in the ball's last horizontal direction, taken from ballVelocity as
            // left by the previous arc.
            Vector3 horizVelocity = new Vector3(ballVelocity.x, 0, ballVelocity.z).normalized;
            // Bounce factors are 1, about 0.42 and about 0.18, so each hop is shorter in both
            // distance and time.
            float coef = 1 - Mathf.Sqrt((float)i / (float)nRebonds);

            targetPt = targetPt + horizVelocity * coef * 0.3f;
            AthleticEvent.manager.PlaySound("IMPACT", 0, false);
			InstantiateBallImpact();
            yield return StartCoroutine(AnimateBallGravityCoroutine(targetPt, 0.3f * coef));
        }
        ball.SetTrail(PingPongBall.TRAIL.none);
        Invoke("EnemyWinOnePoint", 0.5f);
    }

    IEnumerator AnimateBallService()
    {
		// Waits for the effective strike moment of the serve animation, scaled by the animation
		// speed.
		yield return new WaitForSeconds(racketPlayer.clipAnimServeTime*relTimeEffectiveService/coefSpeedServiceAnim);
		
        step = STEP.racketEnemy;
        // First bounce lands on the player's half inside a half-size zone. Keeping x sends it
        // straight along z.
        Vector3 targetPt = GetRandomTarget(targetPlayerSide, Vector2.one*0.5f, 0);
        targetPt.x = ball.transform.position.x;
		Vector3 v = targetPt - ball.transform.position;
		v.y = 0;
		Ray ray = new Ray(ball.transform.position,v.normalized);
        // The plane at z = enemyDistance, expressed with a signed distance, as in
        // GetEnemyTargetPoint.
        Plane plane = new Plane(Vector3.forward, -enemyDistance);
        float dist;
        plane.Raycast(ray, out dist);
        Vector3 shootPt = ray.GetPoint(dist);
        shootPt.y = racketEnemy.shootHeight;
		racketEnemy.AnimateShoot(shootPt,1.5f);
		if (AthleticEvent.manager.isBoostActive)
			AthleticEvent.manager.PlaySound("BOOSTER_SHOT1", 0, false);
		else AthleticEvent.manager.PlaySound("SHOT1", 0, false);
        // Three arcs follow: a bounce on the player's side in 0.3 s, a bounce on the enemy's side
        // in 0.75 s, and the flight to the enemy's racket in 0.45 s.
        yield return StartCoroutine(AnimateBallGravityCoroutine(targetPt, 0.3f));
		AthleticEvent.manager.PlaySound("IMPACT", 0, false);
		InstantiateBallImpact();
        targetPt = GetRandomTarget(targetEnemySide, Vector2.one);
        targetPt.x = ball.transform.position.x;
        yield return StartCoroutine(AnimateBallGravityCoroutine(targetPt, 0.75f));
        AthleticEvent.manager.PlaySound("IMPACT", 0, false);
		InstantiateBallImpact();
		yield return StartCoroutine(AnimateBallGravityCoroutine(shootPt, 0.45f));
        StartCoroutine(AnimateBallFromEnemyToPlayer());
    }

    IEnumerator AnimateBallFromEnemyToPlayer()
    {
        // Marks the window in which the player is expected to hit the ball.
        step = STEP.racketPlayer;
        AthleticEvent.manager.PlaySound("OPPONENT_SHOT", 0, false);
        // With a coef of (1,0), only x is randomized and the bounce keeps targetPlayerSide's z.
        Vector3 playerSideTargetPt = GetRandomTarget(targetPlayerSide, new Vector2(1, 0), 0);
        Vector3 dir = playerSideTargetPt - racketEnemy.transform.position;
        Vector3 playerTargetPt = GetPlayerTargetPoint(new Ray(racketEnemy.transform.position, new Vector3(dir.x, 0, dir.z))) - Vector3.forward * 0.5f;

        float distEnemyToPlayer = (playerTargetPt - racketEnemy.transform.position).magnitude;
        // Splits the flight time by the bounce's share of the distance: with a 1 s duration and
        // the bounce at 40% of the way, the arcs take 0.4 s and 0.6 s. Each is stretched by 1.25.
        float duration = ballMvtDuration * dir.magnitude / distEnemyToPlayer;
        yield return StartCoroutine(AnimateBallGravityCoroutine(playerSideTargetPt, duration*1.25f));
        AthleticEvent.manager.PlaySound("IMPACT", 0, false);
		InstantiateBallImpact();
        

        duration = ballMvtDuration - duration;
        // The square-root time mapping moves the ball fast at first and slows it as it nears the
        // player.
        yield return StartCoroutine(AnimateBallGravityCoroutine(playerTargetPt, duration*1.25f, true));

        // Runs only if no hit stopped this coroutine before the ball reached the player plane.
        PlayerMissedTheBall();
    }

    IEnumerator AnimateBallFromPlayerToEnemy(Vector2 fingerVelocity)
    {
        step = STEP.racketEnemy;

        // Mathf.Sign sends the bounce to the side of the finger's horizontal motion. Zero velocity
        // counts as positive, so the side is never random here.
        Vector3 enemySideTargetPt = GetRandomTarget(targetEnemySide, Vector2.one, Mathf.Sign(fingerVelocity.x));
        Vector3 dir = enemySideTargetPt - racketPlayer.transform.position;
        Vector3 enemyTargetPt = GetEnemyTargetPoint(new Ray(racketPlayer.transform.position, new Vector3(dir.x, 0, dir.z)));
        float distEnemyToPlayer = (enemyTargetPt - racketPlayer.transform.position).magnitude;
        float duration = ballMvtDuration * dir.magnitude / distEnemyToPlayer;
        // The enemy racket is animated to the interception point over the full flight time.
        racketEnemy.AnimateShoot(enemyTargetPt, ballMvtDuration);
        yield return StartCoroutine(AnimateBallGravityCoroutine(enemySideTargetPt, duration));
        AthleticEvent.manager.PlaySound("IMPACT", 0, false);
		InstantiateBallImpact();

        duration = ballMvtDuration - duration;
        yield return StartCoroutine(AnimateBallGravityCoroutine(enemyTargetPt, duration));


        // Reaching the required count wins the point on this shot. Otherwise the enemy returns the
        // ball.
        if (nExchanges>= nEnemyPositions)
        {
            ball.SetTrail(PingPongBall.TRAIL.none);
            PlayerWinOnePoint();
        }
        else { StartCoroutine(AnimateBallFromEnemyToPlayer()); }
    }

    IEnumerator AnimateBallGravityCoroutine(Vector3 target, float duration, bool applySqrt=false, bool debug=false)
    {
        float startTime = Time.time;
        float elapsedTime = 0;
        Vector3 initPos = ball.transform.position;
        // Solves the launch velocity so the ball lands on the target after duration. For example,
        // a 2 m move along z in 1 s with gravity −9.81 gives a velocity of (0, 4.905, 2).
        Vector3 velocity = (target - ball.transform.position - 0.5f * duration * duration * Physics.gravity) / duration;
        while (elapsedTime < duration)
        {
            float k = Mathf.Clamp01(elapsedTime/duration);
       	 	if (applySqrt)
				k = Mathf.Sqrt(k);
            // Position and velocity come from the closed-form arc at the mapped time, not from
            // integration, so frame-time jitter does not drift the path.
            float abstractElapsedTime = k*duration;
            ballVelocity = velocity + abstractElapsedTime * Physics.gravity;
            ball.transform.position = initPos + velocity * abstractElapsedTime + 0.5f * abstractElapsedTime * abstractElapsedTime * Physics.gravity;

            // Uses TimeManager's delta, so the flight follows that manager's time rather than
            // Time.deltaTime.
            elapsedTime += TimeManager.manager.deltaTime;
            yield return null;
        }
        // Snaps to the exact end point, because the loop exits with up to one frame of time left.
        ball.transform.position = initPos + velocity * duration + 0.5f * duration * duration * Physics.gravity;
        ballVelocity = velocity + duration * Physics.gravity;
        if (debug) Debug.Break();
    }
}
