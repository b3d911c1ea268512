/*
 * Drives the opponent's character and paddle. Reading shootHeight picks a random shot clip and
 * returns that clip's ball height. AnimateShoot then uses that same clip, so the height must be
 * read first. The shot coroutine moves the character over the given duration to the target point
 * while retiming the chosen clip so its contact moment lands at the end. On the last exchange it
 * plays the fail clip and covers only half the distance instead. InstantiateGFX loads the model
 * and records the base clip speeds that the coroutine scales from.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PingPongRacketEnemy : MonoBehaviour 
{
	public PingPongBall ball;
	
	public Animation animationPongiste;
	
	public string clipAnimIdle;
	
	/******************************/
	
	[System.Serializable]
	public class SHOOTANIM
	{
		public string clipAnimShotName;
		
		public Vector3 worldShootBallOffset;
		public float relativeAnimTimeEffectiveShot;
		
		[HideInInspector]
		public float clipAnimShotInitSpeed;
	}
	
	public List<SHOOTANIM> listShootAnims = new List<SHOOTANIM>();

	public string clipAnimShotFail;
	public float clipAnimShotFailInitSpeed;
	
	/*******************************/	
	
	
	[HideInInspector]
	public int currShootAnimIndex;

	
	public string racketName;
	public Transform racket;
	
	public float racketLerpSpeed;
	
	private Vector3 targetPos;
	private Vector3 initPos;
	
	int nEnemyPositions 
	{
		get 
		{
			return PingPongManager.manager.nEnemyPositions;
		}
	}
	
	float minEnemyDistance 
	{
		get 
		{
			return PingPongVariables.manager.minEnemyDist;
		}
	}
	
	float maxEnemyDistance 
	{
		get 
		{
			return PingPongVariables.manager.maxEnemyDist;
		}
	}
	
	public float shootHeight 
	{
		get
		{
			// The getter has a side effect: it also picks the clip that the next AnimateShoot will
			// play.
			currShootAnimIndex = Random.Range(0, listShootAnims.Count);
			return listShootAnims[currShootAnimIndex].worldShootBallOffset.y;
		}
	}

	public void SetService()
	{
		Debug.Log("minEnemyDistance: " + minEnemyDistance);
		// Keeps the start x and y and places the target at minEnemyDist in z.
		targetPos = Vector3.right * initPos.x + Vector3.up * initPos.y + Vector3.forward * minEnemyDistance;
	}
	
	private void Start()
	{
	initPos = transform.position;
	targetPos = initPos;
	}
	
	public void Init()
	{
		transform.position = initPos;
		targetPos = initPos;
	}
	
	IEnumerator AnimateShootCoroutine(Vector3 targetPt, float duration) 
	{
		// On the last exchange the character moves halfway toward the target, down to ground
		// height, while the fail clip plays.
		if (PingPongManager.manager.lastExchange)
		{
			float elapsedTime = 0f;
			animationPongiste.Play(clipAnimShotFail);
			Vector3 initPosAnim = transform.position;
			Vector3 vect = targetPt-transform.position;
			Vector3 newTarget = transform.position + vect/2;
			newTarget.y = 0;
			while (elapsedTime < duration) 
			{
				float k = elapsedTime/duration;
				transform.position = Vector3.Lerp(initPosAnim, newTarget, k);
				// Time comes from TimeManager's delta, so the motion follows that clock.
				elapsedTime += TimeManager.manager.deltaTime;
				yield return null;
			}
			transform.position = newTarget;
		}
		else
		{
			AthleticEvent.manager.PlaySound("OPPONENT_JUMP"+(Random.value < 0.5f ? "1" : "2"), 0.3f);
			float elapsedTime = 0f;
			animationPongiste.Play(listShootAnims[currShootAnimIndex].clipAnimShotName);
			
			// Sets the clip speed so contact lands at duration. With duration 0.6 and fraction
			// 0.5, animDuration is 1.2. A 2 s clip with base speed 1 then plays at about 1.67.
			float animDuration = duration / listShootAnims[currShootAnimIndex].relativeAnimTimeEffectiveShot;
			
			
			animationPongiste[listShootAnims[currShootAnimIndex].clipAnimShotName].speed = listShootAnims[currShootAnimIndex].clipAnimShotInitSpeed * (animationPongiste[listShootAnims[currShootAnimIndex].clipAnimShotName].length/animDuration);	
			
			Debug.Log("animDuration: " + animDuration);
			
			Vector3 initPosAnim = transform.position;
			// Shifting by the clip's x offset puts the ball at the racket rather than the body.
			Vector3 newTarget = new Vector3(targetPt.x - listShootAnims[currShootAnimIndex].worldShootBallOffset.x, 0, targetPt.z);
			Debug.Log("newTarget: " + newTarget);
			while (elapsedTime < duration) 
			{
				float k = elapsedTime/duration;
				transform.position = Vector3.Lerp(initPosAnim, newTarget, k);
				
				elapsedTime += TimeManager.manager.deltaTime;
				yield return null;
			}
			// Snaps exactly onto the target because the last loop step stops short of k = 1.
			transform.position = newTarget;
		}
	}
	
	public void AnimateShoot(Vector3 targetPt, float duration)
	{
		StartCoroutine(AnimateShootCoroutine(targetPt,duration));
	}
	
	private void Update()
	{

		switch(PingPongManager.manager.step)
		{
			
			case PingPongManager.STEP.service:
			break;
				
			case PingPongManager.STEP.racketPlayer:
			break;
			
			case PingPongManager.STEP.racketEnemy:
				// Only during the enemy's turn, the target follows the ball's x at the manager's
				// enemyDistance depth.
				targetPos = new Vector3(ball.transform.position.x, initPos.y, PingPongManager.manager.enemyDistance);	
			break;
			
		}
	}
	
	public void InstantiateGFX()
	{
		GameObject pongisteGO = Instantiate( MediaManager.manager.GetMedia("PONGISTE_ENEMY") ) as GameObject;

		MeshRenderer[] meshRenderers = pongisteGO.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRenderer in meshRenderers)
			meshRenderer.gameObject.layer = LayerMask.NameToLayer("pnj");
			
		SkinnedMeshRenderer[] skinnedMeshRenderers = pongisteGO.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
			skinnedMeshRenderer.gameObject.layer = LayerMask.NameToLayer("pnj");
			
		pongisteGO.transform.parent = transform;
		pongisteGO.transform.localPosition = Vector3.zero;
		pongisteGO.transform.localEulerAngles = Vector3.zero;
			
			
		animationPongiste = pongisteGO.GetComponentInChildren<Animation>();
		
		animationPongiste[clipAnimIdle].layer = -1;
		
		for(int i=0; i<listShootAnims.Count; i++)
		{
			// Base speeds are stored so each shot can set an absolute speed instead of
			// compounding.
			listShootAnims[i].clipAnimShotInitSpeed = animationPongiste[listShootAnims[i].clipAnimShotName].speed;
		}

		clipAnimShotFailInitSpeed = animationPongiste[clipAnimShotFail].length;
		
		racket = GameObject.Find(racketName).transform;

		animationPongiste.Play(clipAnimIdle);
	}
}
