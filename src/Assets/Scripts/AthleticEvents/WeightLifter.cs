/*
 * Runs a touch-and-tilt weightlifting minigame as a per-frame state machine driven by the STEP
 * field. InstantiateGFX, and InstantiateBooster if a booster is wanted, must run before Init,
 * because the intro coroutine uses the animation, clip speed and booster they set up. Init starts
 * AnimationStart, which hands control to lift1. Update then counts up-and-down finger strokes that
 * cross the screen height of rotationPoint, and uses them to drive the normalizedTime of two lift
 * clips, with the AnimationLift2 coroutine covering a timed phase between them. After lift3 the
 * physics body is released and device tilt adds torque; the balance clip follows the body's z
 * angle, which decides either a fall or, after durationPhase4, success. LateUpdate adds a sine
 * neck stretch, and an effort value built from both turn counts drives sweat emission and a
 * material blend.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeightLifter : MonoBehaviour
{
	private bool boosterCoef1SetupOK;

	private bool boosterCoef2SetupOK;

	/// <summary>
	/// Starts at 1, so it stays 1 until a boost is active; the getter overwrites it but never
	/// resets it, so a value once set persists.
	/// </summary>
	private float boosterCoef1 = 1f;

	private float boosterCoef2 = 1f;

	/// <summary>
	/// Current phase, read by Update and LateUpdate; Awake sets starter and Init sets animStart.
	/// </summary>
	[HideInInspector]
	public WeightLifter.STEP step;

	/// <summary>
	/// Recent single-touch positions in screen pixels, kept to at most 20 samples and cleared
	/// whenever the touch breaks or a stroke is counted.
	/// </summary>
	private List<Vector2> listFingerPos = new List<Vector2>();

	/// <summary>
	/// Either -1 or +1, chosen at random in Init; it sets which way the opening push in the balance
	/// phase turns the lifter (Mathf.Sign of 0 gives +1).
	/// </summary>
	private float initBalanceTorqueSign;

	/// <summary>
	/// Time.time of the last balance sound, used to space the sounds at least
	/// minDurationBetweenTwoBalanceSounds apart.
	/// </summary>
	private float lastTimeBalanceSoundHasBeenPlayed;

	/// <summary>
	/// Reparented onto the weight in InstantiateGFX; its screen height is the line that finger
	/// strokes must cross.
	/// </summary>
	public Transform rotationPoint;

	/// <summary>
	/// Strokes counted in phase 1; it is fractional because it decays every frame in that phase.
	/// </summary>
	private float fingerTurns1;

	/// <summary>
	/// Smoothed 0..1 progress, used as the lift1 clip's normalizedTime and as the gauge width.
	/// </summary>
	private float targetHeight1;

	/// <summary>
	/// Last whole-turn ratio seen, so that the reactions to a gained turn fire once per rise.
	/// </summary>
	private float nStep1;

	private float fingerTurns3;

	private float targetHeight3;

	private float nStep3;

	/// <summary>
	/// TimeManager elapsed time when balancing began; balance timing, the tilt tip and the timer
	/// sprite are all measured from it.
	/// </summary>
	private float timeStartBalance;

	private float timeStartLift3;

	public Animation animationLifter;

	public string clipAnimStart;

	/// <summary>
	/// Authored speed of the start clip, saved by InstantiateGFX before it freezes the clip, and
	/// restored by AnimationStart.
	/// </summary>
	private float clipAnimStartInitSpeed;

	public string clipAnimLift1;

	public string clipAnimLift2;

	public string clipAnimLift3;

	public string clipAnimBalance;

	public string clipAnimBalanceFailLeft;

	public string clipAnimBalanceFailRight;

	public string clipAnimBalanceVictory;

	/// <summary>
	/// Delay in seconds, after the victory crossfade starts, before the landing dust and impact
	/// sound are spawned.
	/// </summary>
	public float timeVictoryWeightTouchesGround;

	/// <summary>
	/// Makes sure the victory dust is scheduled only once, even though the victory condition holds
	/// on many frames.
	/// </summary>
	private bool dustGenerated;

	public string clipAnimSourceForFacialExpressions;

	public string clipAnimFacialMixing;

	public string tansformFacialMixing;

	private ParticleEmitter sweatParticlesEmitter;

	public string sweatParticlesParentName;

	private List<UnityEngine.SkinnedMeshRenderer> listSkinnedMeshRenderers = new List<UnityEngine.SkinnedMeshRenderer>();

	/// <summary>
	/// Full-effort emission rate, taken from the prefab's maxEmission and scaled by effort in
	/// Update.
	/// </summary>
	private float sweatMinMaxParticlesEmision;

	public Transform lifterPhysics;

	/// <summary>
	/// Optional bar whose x scale shows the current lift progress.
	/// </summary>
	public Transform jaugeVitesse;

	[HideInInspector]
	public float durationUnbalanced;

	private PackedSprite sprBalanceTimer;

	private float previousAngularVelocity;

	private float previousAngleZ;

	/// <summary>
	/// Set the first time the body moves back toward upright; until then the tilt tip is shown
	/// after the first second.
	/// </summary>
	private bool atleastOneAttemptToBalance;

	/// <summary>
	/// Last classified direction of rotation, so a balance sound plays only when that direction
	/// changes.
	/// </summary>
	private WeightLifter.LIFTER_PHYSICS_MVT previousPhysicsMvt = WeightLifter.LIFTER_PHYSICS_MVT.still;

	private Vector3 moveVect;

	private float neckExtension;

	private float coefSpeedNeckExtension = 1f;

	/// <summary>
	/// True during a half-second neck pulse; in lift1 it also blocks new progress reactions until
	/// the pulse ends.
	/// </summary>
	private bool animateNeck;

	private float elapsedTimeAnimNeck;

	public string rightKneeName;

	public string leftKneeName;

	private Transform rightKneeTransform;

	private Transform leftKneeTransform;

	public string weightName;

	public string bronzeWeightName;

	public string silverWeightName;

	public string goldWeightName;

	public Animation animationWeight;

	/// <summary>
	/// Twice the bend clip's authored speed; InstantiateGFX stores it and each neck pulse and
	/// AnimationLift2 reapply it.
	/// </summary>
	private float clipAnimWeightBendInitSpeed;

	public string clipAnimWeightBend;

	private GameObject lifterGfxGO;

	/// <summary>
	/// Material instance from the named child's MeshRenderer; Update sets its _Blend to effort and
	/// assigns it to the matching skinned renderers.
	/// </summary>
	private Material lifterMaterial;

	public string lifterMaterialParentName;

	private float tremblementSpeed = 10f;

	private float tremblementAmp = 0.02f;

	/// <summary>
	/// Bone names resolved in order by GameObject.Find; LateUpdate moves every entry except index
	/// 0.
	/// </summary>
	public List<string> neckTransfNames = new List<string>();

	[HideInInspector]
	public List<Transform> neckTransforms = new List<Transform>();

	/// <summary>
	/// Null unless InstantiateBooster ran; when present, AnimationStart drops it into place from
	/// above.
	/// </summary>
	private GameObject booster;

	/// <summary>
	/// Booster 2 is checked second, so if both boosts are active its coefficient wins.
	/// </summary>
	private float BoosterCoef1
	{
		get
		{
			if (AthleticEvent.manager.isBoost1Active)
			{
				this.boosterCoef1 = WeightLiftingVariables.manager.booster1Coef1;
			}
			if (AthleticEvent.manager.isBoost2Active)
			{
				this.boosterCoef1 = WeightLiftingVariables.manager.booster2Coef1;
			}
			this.boosterCoef1SetupOK = true;
			return this.boosterCoef1;
		}
	}

	private float BoosterCoef2
	{
		get
		{
			if (AthleticEvent.manager.isBoost1Active)
			{
				this.boosterCoef2 = WeightLiftingVariables.manager.booster1Coef2;
			}
			if (AthleticEvent.manager.isBoost2Active)
			{
				this.boosterCoef2 = WeightLiftingVariables.manager.booster2Coef2;
			}
			this.boosterCoef2SetupOK = true;
			return this.boosterCoef2;
		}
	}

	/// <summary>
	/// Half the configured distance, truncated: for example 45 gives 22.
	/// </summary>
	public int minFingerDistance
	{
		get
		{
			return (int)(WeightLiftingVariables.manager.minFingerDistance / 2f);
		}
	}

	/// <summary>
	/// Base turns times the boost coefficient times the objective's param1 (or 1 if there is no
	/// manager or no objectiveSetup), truncated: for example 10 × 0.75 × 1 = 7.5 gives 7.
	/// </summary>
	public int nFingerTurnsPhase1
	{
		get
		{
			return (int)(WeightLiftingVariables.manager.nFingerTurnsPhase1 * this.BoosterCoef1 * (float)(AthleticEvent.manager && AthleticEvent.manager.objectiveSetup != null ? (int)AthleticEvent.manager.objectiveSetup.param1 : 1));
		}
	}

	public float fingerTurnsDecRatePhase1
	{
		get
		{
			return WeightLiftingVariables.manager.fingerTurnsDecRatePhase1;
		}
	}

	public float durationPhase2
	{
		get
		{
			return WeightLiftingVariables.manager.durationPhase2;
		}
	}

	/// <summary>
	/// Same formula as phase 1, but using the phase-3 base value and BoosterCoef2.
	/// </summary>
	public int nFingerTurnsPhase3
	{
		get
		{
			return (int)(WeightLiftingVariables.manager.nFingerTurnsPhase3 * this.BoosterCoef2 * (float)(AthleticEvent.manager && AthleticEvent.manager.objectiveSetup != null ? (int)AthleticEvent.manager.objectiveSetup.param1 : 1));
		}
	}

	public float fingerTurnsDecRatePhase3
	{
		get
		{
			return WeightLiftingVariables.manager.fingerTurnsDecRatePhase3;
		}
	}

	public float ampNeckMvt1
	{
		get
		{
			return WeightLiftingVariables.manager.ampNeckMvt1;
		}
	}

	public float ampNeckMvt2
	{
		get
		{
			return WeightLiftingVariables.manager.ampNeckMvt2;
		}
	}

	/// <summary>
	/// The level scales the torque only when no boost is active: bronze uses 1, silver the silver
	/// coefficient, and any other level the gold one.
	/// </summary>
	public float initBalanceTorque
	{
		get
		{
			float levelCoef = 1f;
			if (!AthleticEvent.manager.isBoostActive)
			{
				switch (AthleticEvent.manager.level)
				{
				case EventResult.MEDAL_BRONZE:
					levelCoef = 1f;
					break;
				case EventResult.MEDAL_SILVER:
					levelCoef = this.initBalanceTorqueCoefSilver;
					break;
				default:
					levelCoef = this.initBalanceTorqueCoefGold;
					break;
				}
			}
			return WeightLiftingVariables.manager.initBalanceTorque * levelCoef;
		}
	}

	public float initBalanceTorqueCoefSilver
	{
		get
		{
			return WeightLiftingVariables.manager.initBalanceTorqueCoefSilver;
		}
	}

	public float initBalanceTorqueCoefGold
	{
		get
		{
			return WeightLiftingVariables.manager.initBalanceTorqueCoefGold;
		}
	}

	public float initBalanceTorqueDelay
	{
		get
		{
			return WeightLiftingVariables.manager.initBalanceTorqueDelay;
		}
	}

	public float initBalanceTorqueDuration
	{
		get
		{
			return WeightLiftingVariables.manager.initBalanceTorqueDuration;
		}
	}

	/// <summary>
	/// Scales tilt torque in the same way as initBalanceTorque: by level, and only when no boost is
	/// active.
	/// </summary>
	public float coefAccBalance
	{
		get
		{
			float levelCoef = 1f;
			if (!AthleticEvent.manager.isBoostActive)
			{
				switch (AthleticEvent.manager.level)
				{
				case EventResult.MEDAL_BRONZE:
					levelCoef = 1f;
					break;
				case EventResult.MEDAL_SILVER:
					levelCoef = this.coefAccBalanceCoefSilver;
					break;
				default:
					levelCoef = this.coefAccBalanceCoefGold;
					break;
				}
			}
			return WeightLiftingVariables.manager.coefAccBalance * levelCoef;
		}
	}

	public float coefAccBalanceCoefSilver
	{
		get
		{
			return WeightLiftingVariables.manager.coefAccBalanceCoefSilver;
		}
	}

	public float coefAccBalanceCoefGold
	{
		get
		{
			return WeightLiftingVariables.manager.coefAccBalanceCoefGold;
		}
	}

	public float durationPhase4
	{
		get
		{
			return WeightLiftingVariables.manager.durationPhase4;
		}
	}

	public float minDurationBetweenTwoBalanceSounds
	{
		get
		{
			return WeightLiftingVariables.manager.minDurationBetweenTwoBalanceSounds;
		}
	}

	/// <summary>
	/// With starter set, Update only hides the tips until Init is called.
	/// </summary>
	private void Awake()
	{
		this.step = WeightLifter.STEP.starter;
	}

	/// <summary>
	/// Makes the body kinematic and puts it back at its local origin, so the lift phases are
	/// animation-only; it zeroes both lift counters and progress values before the intro starts.
	/// </summary>
	public void Init()
	{
		this.lifterPhysics.rigidbody.isKinematic = true;
		this.lifterPhysics.localPosition = Vector3.zero;
		this.lifterPhysics.localRotation = Quaternion.Euler(Vector3.zero);
		this.fingerTurns1 = 0f;
		this.targetHeight1 = 0f;
		this.nStep1 = 0f;
		this.fingerTurns3 = 0f;
		this.targetHeight3 = 0f;
		this.nStep3 = 0f;
		this.initBalanceTorqueSign = Mathf.Sign(UnityEngine.Random.value - 0.5f);
		this.step = WeightLifter.STEP.animStart;
		base.StartCoroutine(this.AnimationStart());
	}

	/// <summary>
	/// Restores the start clip's speed, which InstantiateGFX froze at 0, so the intro plays at its
	/// authored rate.
	/// </summary>
	private IEnumerator AnimationStart()
	{
		this.animationLifter.Play(this.clipAnimStart);
		this.animationLifter[this.clipAnimStart].speed = this.clipAnimStartInitSpeed;
		if (this.booster)
		{
			Vector3 boosterEndPos = this.booster.transform.position;
			// The booster is lerped from 3 units above down to its placed position over the clip's
			// length, one step per frame.
			Vector3 boosterStartPos = boosterEndPos + Vector3.up * 3f;
			float elapsedTime = 0f;
			while (elapsedTime < this.animationLifter[this.clipAnimStart].length)
			{
				float k = elapsedTime / this.animationLifter[this.clipAnimStart].length;
				this.booster.transform.position = Vector3.Lerp(boosterStartPos, boosterEndPos, k);
				elapsedTime += Time.deltaTime;
				yield return null;
			}
		}
		else
		{
			yield return new WaitForSeconds(this.animationLifter[this.clipAnimStart].length);
		}
		// Starting lift1 with speed 0 means the clip never advances on its own; Update sets its
		// normalizedTime from the stroke count.
		AthleticEvent.manager.ThrowGO(0f, true);
		this.step = WeightLifter.STEP.lift1;
		this.animationLifter.Play(this.clipAnimLift1);
		this.animationLifter.Play(this.clipAnimFacialMixing);
		Debug.Log(this.animationLifter[this.clipAnimLift1].length);
		this.animationLifter[this.clipAnimLift1].speed = 0f;
		AthleticEvent.manager.PlaySound("EFFORT" + (UnityEngine.Random.Range(0, 3) + 1).ToString(), 0f, false);
		yield break;
	}

	/// <summary>
	/// The phase-2 clip is stretched so it lasts durationPhase2: a 2 s clip with a 4 s phase gives
	/// coefSpeed 2, halving its speed.
	/// </summary>
	private IEnumerator AnimationLift2()
	{
		this.animationWeight[this.clipAnimWeightBend].speed = this.clipAnimWeightBendInitSpeed;
		float coefSpeed = this.durationPhase2 / this.animationLifter[this.clipAnimLift2].length;
		this.animationLifter.Play(this.clipAnimLift2);
		this.animationLifter[this.clipAnimLift2].speed = this.animationLifter[this.clipAnimLift2].speed / coefSpeed;
		yield return new WaitForSeconds(this.durationPhase2);
		if (!this.animationWeight.isPlaying)
		{
			this.animationWeight.Play();
		}
		// Lift3 is also frozen at speed 0 and driven by strokes; timeStartLift3 times its finger
		// tip.
		this.step = WeightLifter.STEP.lift3;
		this.timeStartLift3 = TimeManager.manager.elapsedTime;
		this.animationLifter.Play(this.clipAnimLift3);
		this.animationLifter.Play(this.clipAnimFacialMixing);
		this.animationLifter[this.clipAnimLift3].speed = 0f;
		yield break;
	}

	/// <summary>
	/// Falling-lifter dust spawned at a fixed world position on the left; it is scheduled with
	/// Invoke one second after a left fall.
	/// </summary>
	private void InstantiateDustLoseEndLeft()
	{
		GameObject dustGO = MonoBehaviour.Instantiate(MediaManager.manager.GetMedia("DUST_PARTICLES_LOSE_LEFT")) as GameObject;
		dustGO.transform.position = new Vector3(-3.5f, 0.5f, -0.336f);
		dustGO.particleEmitter.Emit();
	}

	private void InstantiateDustLoseEndRight()
	{
		GameObject dustGO = MonoBehaviour.Instantiate(MediaManager.manager.GetMedia("DUST_PARTICLES_LOSE_RIGHT")) as GameObject;
		dustGO.transform.position = new Vector3(3.5f, 0.5f, -0.336f);
		dustGO.particleEmitter.Emit();
	}

	/// <summary>
	/// Spawns two dust instances mirrored at x = ±0.83, emits on each root and on every child, then
	/// plays the impact sound.
	/// </summary>
	private void InstantiateDust()
	{
		GameObject dustGO = MonoBehaviour.Instantiate(MediaManager.manager.GetMedia("DUST_PARTICLES")) as GameObject;
		dustGO.transform.position = new Vector3(-0.83f, 0.1f, -0.336f);
		dustGO.particleEmitter.Emit();
		foreach (Transform child in dustGO.transform)
		{
			child.particleEmitter.Emit();
		}
		dustGO = (MonoBehaviour.Instantiate(MediaManager.manager.GetMedia("DUST_PARTICLES")) as GameObject);
		dustGO.transform.position = new Vector3(0.83f, 0.1f, -0.336f);
		dustGO.particleEmitter.Emit();
		foreach (Transform child in dustGO.transform)
		{
			child.particleEmitter.Emit();
		}
		AthleticEvent.manager.PlaySound("WEIGHT_IMPACT", 0f, false);
	}

	/// <summary>
	/// Screen position of rotationPoint in pixels; the conversion to Vector2 drops the depth.
	/// </summary>
	private Vector2 rotationPointPos
	{
		get
		{
			return Camera.main.WorldToScreenPoint(this.rotationPoint.position);
		}
	}

	private void ActionIsOver()
	{
		AthleticEvent.manager.ActionIsOver();
	}

	/// <summary>
	/// Each frame: detect a stroke, update the tips, advance the current step, then update effort
	/// visuals.
	/// </summary>
	private void Update()
	{
		bool strokeDetected = false;
		switch (this.step)
		{
		case WeightLifter.STEP.starter:
		case WeightLifter.STEP.lift2:
		case WeightLifter.STEP.balance:
			// Outside the lift phases the window is emptied, so old samples cannot count as a
			// stroke when a lift phase begins.
			this.listFingerPos.Clear();
			break;
		case WeightLifter.STEP.lift1:
		case WeightLifter.STEP.lift3:
			// Only one finger that is moving or holding still adds a sample; any other touch state
			// clears the window, so a stroke needs an unbroken single-finger drag.
			if (Input.touchCount == 1 && (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary))
			{
				this.listFingerPos.Add(Input.touches[0].position);
			}
			else
			{
				this.listFingerPos.Clear();
			}
			if (this.listFingerPos.Count > 20)
			{
				this.listFingerPos.RemoveAt(0);
			}
			List<Vector2> turningPoints = new List<Vector2>();
			// Keeps the first sample and every sample where vertical direction flips; a zero move
			// counts as upward. For example, y values 100, 150, 200, 120 give turning points 100
			// and 200.
			if (this.listFingerPos.Count >= 3)
			{
				Vector2 firstMove = this.listFingerPos[1] - this.listFingerPos[0];
				float directionY = Mathf.Sign(firstMove.y);
				turningPoints.Add(this.listFingerPos[0]);
				for (int i = 2; i < this.listFingerPos.Count; i++)
				{
					Vector2 move = this.listFingerPos[i] - this.listFingerPos[i - 1];
					float moveDirectionY = Mathf.Sign(move.y);
					if (Mathf.Sign(directionY * moveDirectionY) < 0f)
					{
						turningPoints.Add(this.listFingerPos[i - 1]);
						directionY = moveDirectionY;
					}
				}
			}
			Vector2 rotationPointPos = this.rotationPointPos;
			// A stroke is two consecutive turning points on opposite sides of rotationPoint, each
			// farther than minFingerDistance after dividing by screenRatio. With the point at y
			// 300, a ratio of 1 and a minimum of 22, points at 250 and 340 count, but 260 and 310
			// do not.
			if (turningPoints.Count >= 2)
			{
				for (int j = 0; j < turningPoints.Count - 1; j++)
				{
					Vector2 turningPoint = turningPoints[j];
					float height = (turningPoint.y - rotationPointPos.y) / ScreenRatioManager.manager.screenRatio;
					Vector2 nextTurningPoint = turningPoints[j + 1];
					float nextHeight = (nextTurningPoint.y - rotationPointPos.y) / ScreenRatioManager.manager.screenRatio;
					if (Mathf.Abs(height) > (float)this.minFingerDistance && Mathf.Abs(nextHeight) > (float)this.minFingerDistance && Mathf.Sign(height * nextHeight) < 0f)
					{
						strokeDetected = true;
						break;
					}
				}
			}
			break;
		}
		// Tips: lift1 shows the sliding tip after 2 s of TimeManager time with no turns; lift3
		// measures from timeStartLift3; balance shows the tilt tip after 1 s until the first
		// corrective move. Steps not listed here leave the tips as they are.
		WeightLifter.STEP step = this.step;
		if (step != WeightLifter.STEP.starter)
		{
			if (step != WeightLifter.STEP.lift2)
			{
				if (step != WeightLifter.STEP.lift1)
				{
					if (step != WeightLifter.STEP.lift3)
					{
						if (step == WeightLifter.STEP.balance)
						{
							SlidingBackForthFingerTip.manager.gameObject.SetActiveRecursively(false);
							if (TimeManager.manager.elapsedTime - this.timeStartBalance > 1f && !this.atleastOneAttemptToBalance)
							{
								TiltDeviceTip.manager.gameObject.SetActiveRecursively(true);
							}
							else
							{
								TiltDeviceTip.manager.gameObject.SetActiveRecursively(false);
							}
						}
					}
					else
					{
						TiltDeviceTip.manager.gameObject.SetActiveRecursively(false);
						if (TimeManager.manager.elapsedTime - this.timeStartLift3 > 2f && this.fingerTurns3 == 0f)
						{
							SlidingBackForthFingerTip.manager.gameObject.SetActiveRecursively(true);
						}
						else
						{
							SlidingBackForthFingerTip.manager.gameObject.SetActiveRecursively(false);
						}
					}
				}
				else
				{
					TiltDeviceTip.manager.gameObject.SetActiveRecursively(false);
					if (TimeManager.manager.elapsedTime > 2f && this.fingerTurns1 == 0f)
					{
						SlidingBackForthFingerTip.manager.gameObject.SetActiveRecursively(true);
					}
					else
					{
						SlidingBackForthFingerTip.manager.gameObject.SetActiveRecursively(false);
					}
				}
			}
			else
			{
				TiltDeviceTip.manager.gameObject.SetActiveRecursively(false);
				SlidingBackForthFingerTip.manager.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			TiltDeviceTip.manager.gameObject.SetActiveRecursively(false);
			SlidingBackForthFingerTip.manager.gameObject.SetActiveRecursively(false);
		}
		switch (this.step)
		{
		case WeightLifter.STEP.lift1:
		{
			if (strokeDetected)
			{
				// The window is cleared so the same samples cannot be counted again on the next
				// frame.
				this.fingerTurns1 += 1f;
				this.listFingerPos.Clear();
			}
			// Progress decays per second and never drops below 0, so slow stroking can lose turns
			// already gained.
			this.fingerTurns1 = Mathf.Max(this.fingerTurns1 - this.fingerTurnsDecRatePhase1 * TimeManager.manager.deltaTime, 0f);
			int nTurns = this.nFingerTurnsPhase1;
			Debug.Log("nFingerTurnsPhase1 = " + this.nFingerTurnsPhase1);
			// Both reads come from the same getter, so the coefficient is 1 and the ratio is whole
			// turns over the target: 3.7 of 10 gives 0.3.
			float turnsCoef = (float)nTurns / (float)this.nFingerTurnsPhase1;
			float turnsRatio = (float)((int)(this.fingerTurns1 * turnsCoef)) / ((float)this.nFingerTurnsPhase1 * turnsCoef);
			// Each newly reached whole-turn ratio gives a sweat burst; ratios strictly between 0.1
			// and 1 also start a neck pulse, a sound and the weight bend.
			if (turnsRatio > this.nStep1 && !this.animateNeck)
			{
				if (this.sweatParticlesEmitter)
				{
					this.sweatParticlesEmitter.Emit();
				}
				this.nStep1 = turnsRatio;
				if (this.nStep1 > 0.1f && this.nStep1 < 1f)
				{
					AthleticEvent.manager.PlaySound("CRIC1", 0f, false);
					this.animateNeck = true;
					this.neckExtension = 0f;
					this.elapsedTimeAnimNeck = 0f;
					if (!this.animationWeight.isPlaying)
					{
						this.animationWeight.Play();
					}
					this.animationWeight[this.clipAnimWeightBend].speed = this.clipAnimWeightBendInitSpeed;
				}
			}
			else if (turnsRatio < this.nStep1)
			{
				this.nStep1 = turnsRatio;
			}
			// The height moves toward the clamped ratio by a fraction of deltaTime × 4 each frame,
			// which smooths the jumps between whole turns.
			this.targetHeight1 = Mathf.Lerp(this.targetHeight1, Mathf.Clamp01((float)((int)(this.fingerTurns1 * turnsCoef)) / ((float)this.nFingerTurnsPhase1 * turnsCoef)), TimeManager.manager.deltaTime * 4f);
			this.animationLifter[this.clipAnimLift1].normalizedTime = this.targetHeight1;
			if (this.jaugeVitesse)
			{
				this.jaugeVitesse.localScale = new Vector3(this.targetHeight1, 1f, 1f);
			}
			// Moving on requires more turns than the target and a smoothed height above 0.98, so
			// the clip nearly reaches its top before phase 2.
			if (this.fingerTurns1 > (float)this.nFingerTurnsPhase1 && this.targetHeight1 > 0.98f)
			{
				AthleticEvent.manager.PlaySound("EFFORT" + (UnityEngine.Random.Range(0, 3) + 1).ToString(), 0f, false);
				this.step = WeightLifter.STEP.lift2;
				base.StartCoroutine(this.AnimationLift2());
			}
			break;
		}
		case WeightLifter.STEP.lift3:
		{
			if (strokeDetected)
			{
				this.fingerTurns3 += 1f;
				this.listFingerPos.Clear();
			}
			this.fingerTurns3 = Mathf.Max(this.fingerTurns3 - this.fingerTurnsDecRatePhase3 * TimeManager.manager.deltaTime, 0f);
			int nTurns = this.nFingerTurnsPhase3;
			float turnsCoef = (float)nTurns / (float)this.nFingerTurnsPhase3;
			float turnsRatio = (float)((int)(this.fingerTurns3 * turnsCoef)) / ((float)this.nFingerTurnsPhase3 * turnsCoef);
			// Unlike lift1, sweat and nStep3 update even during a pulse, and there is no 0.1 lower
			// bound, so the first turn already starts a pulse.
			if (turnsRatio > this.nStep3)
			{
				if (this.sweatParticlesEmitter)
				{
					this.sweatParticlesEmitter.Emit();
				}
				this.nStep3 = turnsRatio;
				if (this.nStep3 < 1f && !this.animateNeck)
				{
					AthleticEvent.manager.PlaySound("CRIC2", 0f, false);
					this.animateNeck = true;
					this.neckExtension = 0f;
					this.elapsedTimeAnimNeck = 0f;
					if (!this.animationWeight.isPlaying)
					{
						this.animationWeight.Play();
					}
					this.animationWeight[this.clipAnimWeightBend].speed = this.clipAnimWeightBendInitSpeed;
				}
			}
			else if (turnsRatio < this.nStep3)
			{
				this.nStep3 = turnsRatio;
			}
			this.targetHeight3 = Mathf.Lerp(this.targetHeight3, Mathf.Clamp01((float)((int)this.fingerTurns3) / (float)this.nFingerTurnsPhase3), TimeManager.manager.deltaTime * 4f);
			this.animationLifter[this.clipAnimLift3].normalizedTime = this.targetHeight3;
			if (this.jaugeVitesse)
			{
				this.jaugeVitesse.localScale = new Vector3(this.targetHeight3, 1f, 1f);
			}
			// Balance begins with the clip frozen at 0.5 (upright) and the body made
			// non-kinematic, so physics and tilt take over; a timer sprite is created and the
			// finger trail destroyed.
			if (this.fingerTurns3 > (float)this.nFingerTurnsPhase3 && this.targetHeight3 > 0.98f)
			{
				AthleticEvent.manager.PlaySound("EFFORT" + (UnityEngine.Random.Range(0, 3) + 1).ToString(), 0f, false);
				this.step = WeightLifter.STEP.balance;
				GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("KEEP_BALANCED"), 1f, 2f);
				this.animationLifter.Play(this.clipAnimBalance);
				this.animationLifter[this.clipAnimBalance].speed = 0f;
				this.animationLifter[this.clipAnimBalance].normalizedTime = 0.5f;
				this.lifterPhysics.rigidbody.isKinematic = false;
				this.previousAngularVelocity = 0f;
				this.previousAngleZ = 0f;
				this.timeStartBalance = TimeManager.manager.elapsedTime;
				GameObject timerGO = MonoBehaviour.Instantiate(MediaManager.manager.GetMedia("TIMER")) as GameObject;
				this.sprBalanceTimer = timerGO.GetComponent<PackedSprite>();
				this.sprBalanceTimer.PlayAnim(0);
				UnityEngine.Object.Destroy(FingerTrail.manager.gameObject);
			}
			break;
		}
		case WeightLifter.STEP.balance:
		{
			// The local z angle runs 0..360; values in (90,180) are clamped to 90 and values in
			// (180,270) to 270, limiting the tilt to ±90 degrees from upright. For example, 200
			// becomes 270.
			float balanceTime = TimeManager.manager.elapsedTime - this.timeStartBalance;
			float angleZ = this.lifterPhysics.localEulerAngles.z;
			if (angleZ > 180f && angleZ < 270f)
			{
				angleZ = 270f;
			}
			if (angleZ < 180f && angleZ > 90f)
			{
				angleZ = 90f;
			}
			// After the first second, the sign of the angular velocity and the side of upright
			// give the direction; moving back toward 0/360 counts as up and marks an attempt. A
			// sound plays only when the direction changes.
			if (balanceTime > 1f)
			{
				if (this.lifterPhysics.rigidbody.angularVelocity.z > 0f && angleZ < 180f && (this.previousPhysicsMvt == WeightLifter.LIFTER_PHYSICS_MVT.still || this.previousPhysicsMvt == WeightLifter.LIFTER_PHYSICS_MVT.goingUp))
				{
					if (Time.time - this.lastTimeBalanceSoundHasBeenPlayed > this.minDurationBetweenTwoBalanceSounds)
					{
						AthleticEvent.manager.PlaySound("BALANCE_DOWN", 0f, false);
						this.lastTimeBalanceSoundHasBeenPlayed = Time.time;
					}
					this.previousPhysicsMvt = WeightLifter.LIFTER_PHYSICS_MVT.goingDown;
				}
				else if (this.lifterPhysics.rigidbody.angularVelocity.z < 0f && angleZ < 180f && (this.previousPhysicsMvt == WeightLifter.LIFTER_PHYSICS_MVT.still || this.previousPhysicsMvt == WeightLifter.LIFTER_PHYSICS_MVT.goingDown))
				{
					this.atleastOneAttemptToBalance = true;
					if (Time.time - this.lastTimeBalanceSoundHasBeenPlayed > this.minDurationBetweenTwoBalanceSounds)
					{
						AthleticEvent.manager.PlaySound("BALANCE_UP", 0f, false);
						this.lastTimeBalanceSoundHasBeenPlayed = Time.time;
					}
					this.previousPhysicsMvt = WeightLifter.LIFTER_PHYSICS_MVT.goingUp;
				}
				else if (this.lifterPhysics.rigidbody.angularVelocity.z > 0f && angleZ > 180f && (this.previousPhysicsMvt == WeightLifter.LIFTER_PHYSICS_MVT.still || this.previousPhysicsMvt == WeightLifter.LIFTER_PHYSICS_MVT.goingDown))
				{
					this.atleastOneAttemptToBalance = true;
					if (Time.time - this.lastTimeBalanceSoundHasBeenPlayed > this.minDurationBetweenTwoBalanceSounds)
					{
						AthleticEvent.manager.PlaySound("BALANCE_UP", 0f, false);
						this.lastTimeBalanceSoundHasBeenPlayed = Time.time;
					}
					this.previousPhysicsMvt = WeightLifter.LIFTER_PHYSICS_MVT.goingUp;
				}
				else if (this.lifterPhysics.rigidbody.angularVelocity.z < 0f && angleZ > 180f && (this.previousPhysicsMvt == WeightLifter.LIFTER_PHYSICS_MVT.still || this.previousPhysicsMvt == WeightLifter.LIFTER_PHYSICS_MVT.goingUp))
				{
					if (Time.time - this.lastTimeBalanceSoundHasBeenPlayed > this.minDurationBetweenTwoBalanceSounds)
					{
						AthleticEvent.manager.PlaySound("BALANCE_DOWN", 0f, false);
						this.lastTimeBalanceSoundHasBeenPlayed = Time.time;
					}
					this.previousPhysicsMvt = WeightLifter.LIFTER_PHYSICS_MVT.goingDown;
				}
			}
			this.lifterPhysics.localEulerAngles = new Vector3(this.lifterPhysics.localEulerAngles.x, this.lifterPhysics.localEulerAngles.y, angleZ);
			this.moveVect = Vector3.zero;
			// Tilt along Y is scaled by 4 and clamped to ±1: acceleration 0.1 gives a torque of
			// 0.4 × coefAccBalance.
			this.moveVect.z = this.coefAccBalance * Mathf.Clamp(Input.acceleration.y * 4f, -1f, 1f);
			// For initBalanceTorqueDuration seconds, starting initBalanceTorqueDelay seconds in,
			// an extra push about local forward knocks the lifter off balance in the random
			// direction.
			if (balanceTime > this.initBalanceTorqueDelay && balanceTime - this.initBalanceTorqueDelay < this.initBalanceTorqueDuration)
			{
				this.lifterPhysics.rigidbody.AddRelativeTorque(this.moveVect + this.initBalanceTorqueSign * this.initBalanceTorque * Vector3.forward);
			}
			else
			{
				this.lifterPhysics.rigidbody.AddRelativeTorque(this.moveVect);
			}
			// The angle is mapped to clip time: z 0 gives 0.5, 45 gives 0.25 and 90 gives 0; z 315
			// gives 0.75 and 270 gives 1.
			if (this.lifterPhysics.localEulerAngles.z < 180f)
			{
				this.animationLifter[this.clipAnimBalance].normalizedTime = Mathf.Clamp(Mathf.Clamp01(1f - this.lifterPhysics.localEulerAngles.z / 90f) * 0.5f, 0f, 0.5f);
			}
			else
			{
				this.animationLifter[this.clipAnimBalance].normalizedTime = Mathf.Clamp(0.5f + Mathf.Clamp01(1f - (this.lifterPhysics.localEulerAngles.z - 270f) / 90f) * 0.5f, 0.5f, 1f);
			}
			// Below 0.05 means more than 81 degrees of positive tilt, and the lifter falls left;
			// the fall stops time, reports failure and shows FOUL unless the event timed out.
			if (this.animationLifter[this.clipAnimBalance].normalizedTime < 0.05f)
			{
				this.step = WeightLifter.STEP.balanceFailed;
				this.animationLifter.Play(this.clipAnimBalanceFailLeft);
				GameObject hitGO = GameManager.InstantiateHit(1, base.transform.position, Vector3.up, Vector3.one, 1f, 0f);
				hitGO.GetComponent<PackedSprite>().SetColor(new Color(1f, 1f, 1f, 1f));
				hitGO.transform.position = new Vector3(-0.86f, 0.079f, -0.173f);
				AthleticEvent.manager.PlaySound("FALL", 0.5f, false);
				TimeManager.manager.StopTime();
				if (!AthleticEvent.manager.timeOut)
				{
					GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("FOUL"), 1f, 2f);
				}
				AthleticEvent.manager.PlayerHasFinishedEvent(false);
				base.Invoke("InstantiateDustLoseEndLeft", 1f);
			}
			else if (this.animationLifter[this.clipAnimBalance].normalizedTime > 0.95f)
			{
				this.step = WeightLifter.STEP.balanceFailed;
				this.animationLifter.Play(this.clipAnimBalanceFailRight);
				GameObject hitGO = GameManager.InstantiateHit(1, base.transform.position, Vector3.up, Vector3.one, 1f, 0f);
				hitGO.GetComponent<PackedSprite>().SetColor(new Color(1f, 1f, 1f, 1f));
				hitGO.transform.position = new Vector3(0.86f, 0.079f, -0.173f);
				AthleticEvent.manager.PlaySound("FALL", 0.5f, false);
				TimeManager.manager.StopTime();
				if (!AthleticEvent.manager.timeOut)
				{
					GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("FOUL"), 1f, 2f);
				}
				AthleticEvent.manager.PlayerHasFinishedEvent(false);
				base.Invoke("InstantiateDustLoseEndRight", 1f);
			}
			if (this.animationLifter[this.clipAnimBalance].normalizedTime < 0.3f || this.animationLifter[this.clipAnimBalance].normalizedTime > 0.7f)
			{
				this.durationUnbalanced += Time.deltaTime;
			}
			// Light sweat every 30th frame while balancing.
			if (this.sweatParticlesEmitter && Time.frameCount % 30 == 0)
			{
				this.sweatParticlesEmitter.Emit();
			}
			if (this.sprBalanceTimer)
			{
				// The timer frame grows from 0 toward 16 over durationPhase4: at half the duration
				// it shows frame 8.
				this.sprBalanceTimer.SetCurFrame((int)((TimeManager.manager.elapsedTime - this.timeStartBalance) / this.durationPhase4 * 16f));
			}
			// Holding on until durationPhase4 wins: the body is frozen as kinematic, time stops
			// and success is reported.
			if (TimeManager.manager.elapsedTime - this.timeStartBalance > this.durationPhase4)
			{
				this.step = WeightLifter.STEP.animEnd;
				this.lifterPhysics.rigidbody.isKinematic = true;
				TimeManager.manager.StopTime();
				AthleticEvent.manager.PlayerHasFinishedEvent(true);
				UnityEngine.Object.Destroy(this.sprBalanceTimer.gameObject);
			}
			break;
		}
		case WeightLifter.STEP.animEnd:
			// The balance clip eases back to 0.5; once it is within 0.05 and the elapsed time
			// meets the objective, the lifter crossfades to victory and the dust is scheduled
			// once.
			this.animationLifter[this.clipAnimBalance].normalizedTime = Mathf.Lerp(this.animationLifter[this.clipAnimBalance].normalizedTime, 0.5f, Time.deltaTime * 4f);
			if ((double)Mathf.Abs(this.animationLifter[this.clipAnimBalance].normalizedTime - 0.5f) < 0.05 && TimeManager.manager.elapsedTime <= AthleticEvent.manager.objective)
			{
				Debug.Log("WEIGHTLIFING VICTORY");
				this.animationLifter.CrossFade(this.clipAnimBalanceVictory);
				if (!this.dustGenerated)
				{
					base.Invoke("InstantiateDust", this.timeVictoryWeightTouchesGround);
					this.dustGenerated = true;
				}
			}
			TiltDeviceTip.manager.gameObject.SetActiveRecursively(false);
			break;
		case WeightLifter.STEP.balanceFailed:
			TiltDeviceTip.manager.gameObject.SetActiveRecursively(false);
			break;
		}
		// Effort is total turns over total targets, clamped: targets of 10 and 20 with 11 and 5
		// turns give 16/30 ≈ 0.53.
		float effort = Mathf.Clamp01((this.fingerTurns1 + this.fingerTurns3) / (float)(this.nFingerTurnsPhase1 + this.nFingerTurnsPhase3));
		if (this.sweatParticlesEmitter && this.lifterMaterial)
		{
			// Min and max emission are set to the same scaled rate, and the blended material is
			// reassigned to the collected renderers every frame.
			if (this.listSkinnedMeshRenderers.Count > 0)
			{
				float emission;
				this.sweatParticlesEmitter.maxEmission = (emission = this.sweatMinMaxParticlesEmision * effort);
				this.sweatParticlesEmitter.minEmission = emission;
				this.lifterMaterial.SetFloat("_Blend", effort);
				foreach (UnityEngine.SkinnedMeshRenderer current in this.listSkinnedMeshRenderers)
				{
					current.material = this.lifterMaterial;
				}
			}
		}
	}

	/// <summary>
	/// Runs after Update and animation, so the neck offset is applied on top of the animated pose.
	/// The pulse rises and falls as a sine over 0.5 s of TimeManager time and peaks at 0.25 s;
	/// lift3 halves its amplitude.
	/// </summary>
	private void LateUpdate()
	{
		switch (this.step)
		{
		case WeightLifter.STEP.lift3:
			if (this.animateNeck)
			{
				float k = Mathf.Clamp01(this.elapsedTimeAnimNeck / 0.5f);
				if (k == 1f)
				{
					this.animateNeck = false;
				}
				this.neckExtension = this.ampNeckMvt2 * Mathf.Sin(k * Mathf.PI) / 2f;
				for (int i = 1; i < this.neckTransforms.Count; i++)
				{
					this.neckTransforms[i].position += Vector3.up * this.neckExtension;
				}
				this.elapsedTimeAnimNeck += TimeManager.manager.deltaTime;
			}
			break;
		case WeightLifter.STEP.lift1:
			if (this.animateNeck)
			{
				float k = Mathf.Clamp01(this.elapsedTimeAnimNeck / 0.5f);
				if (k == 1f)
				{
					this.animateNeck = false;
				}
				this.neckExtension = this.ampNeckMvt1 * Mathf.Sin(k * Mathf.PI);
				for (int j = 1; j < this.neckTransforms.Count; j++)
				{
					this.neckTransforms[j].position += Vector3.up * this.neckExtension;
				}
				this.elapsedTimeAnimNeck += TimeManager.manager.deltaTime;
			}
			break;
		}
	}

	/// <summary>
	/// Must run before Init. It plays the start clip frozen at speed 0 to show the first pose, and
	/// saves that clip's speed for AnimationStart.
	/// </summary>
	public void InstantiateGFX()
	{
		this.lifterGfxGO = (MonoBehaviour.Instantiate(MediaManager.manager.GetMedia("LIFTER")) as GameObject);
		this.lifterGfxGO.name = MediaManager.manager.GetMedia("LIFTER").name;
		this.lifterGfxGO.transform.parent = base.transform;
		this.animationLifter = this.lifterGfxGO.GetComponent<Animation>();
		this.animationLifter.Play(this.clipAnimStart);
		this.clipAnimStartInitSpeed = this.animationLifter[this.clipAnimStart].speed;
		this.animationLifter[this.clipAnimStart].speed = 0f;
		// A copy of the source clip, limited to the named facial transform, lets facial
		// expressions play alongside the body clips.
		this.animationLifter.AddClip(this.animationLifter[this.clipAnimSourceForFacialExpressions].clip, this.clipAnimFacialMixing);
		this.animationLifter[this.clipAnimFacialMixing].AddMixingTransform(this.lifterGfxGO.transform.Find(this.tansformFacialMixing));
		// Putting lift1 and lift3 on layer -1 keeps the later Play of the facial clip on layer 0,
		// which stops other clips in its own layer by default, from stopping them.
		this.animationLifter[this.clipAnimLift1].layer = -1;
		this.animationLifter[this.clipAnimLift3].layer = -1;
		this.animationWeight = GameObject.Find(this.weightName).animation;
		// The weight's bend is frozen at a quarter of its clip; the neck pulses restart it at
		// double speed.
		this.clipAnimWeightBendInitSpeed = this.animationWeight[this.clipAnimWeightBend].speed * 2f;
		this.animationWeight[this.clipAnimWeightBend].speed = 0f;
		this.animationWeight[this.clipAnimWeightBend].normalizedTime = 0.25f;
		// Attached at the weight's origin, so the stroke midline follows the bar as it rises.
		this.rotationPoint.parent = this.animationWeight.transform;
		this.rotationPoint.localPosition = Vector3.zero;
		this.rightKneeTransform = GameObject.Find(this.rightKneeName).transform;
		this.leftKneeTransform = GameObject.Find(this.leftKneeName).transform;
		// Only the weight variant for the current level is active; gold covers gold and every
		// higher level.
		GameObject.Find(this.bronzeWeightName).SetActiveRecursively(GameManager.manager.Level == EventResult.MEDAL_BRONZE);
		GameObject.Find(this.silverWeightName).SetActiveRecursively(GameManager.manager.Level == EventResult.MEDAL_SILVER);
		GameObject.Find(this.goldWeightName).SetActiveRecursively(GameManager.manager.Level >= EventResult.MEDAL_GOLD);
		for (int i = 0; i < this.neckTransfNames.Count; i++)
		{
			this.neckTransforms.Add(GameObject.Find(this.neckTransfNames[i]).transform);
		}
		// Sweat is attached to the named bone at a fixed offset; the prefab's maxEmission is kept
		// as the full-effort rate.
		GameObject sweatGO = MonoBehaviour.Instantiate(MediaManager.manager.GetMedia("SWEAT_PARTICLES")) as GameObject;
		sweatGO.transform.parent = GameObject.Find(this.sweatParticlesParentName).transform;
		sweatGO.transform.localPosition = new Vector3(-0.18f, -0.012f, -0.001f);
		sweatGO.transform.localEulerAngles = new Vector3(-85.4f, 90f, 0f);
		this.sweatParticlesEmitter = sweatGO.particleEmitter;
		this.sweatMinMaxParticlesEmision = this.sweatParticlesEmitter.maxEmission;
		this.lifterMaterial = GameManager.FindChildRecursive(this.lifterGfxGO.transform, this.lifterMaterialParentName).GetComponent<MeshRenderer>().material;
		UnityEngine.SkinnedMeshRenderer[] skinnedMeshRenderers = this.lifterGfxGO.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>();
		for (int j = 0; j < skinnedMeshRenderers.Length; j++)
		{
			UnityEngine.SkinnedMeshRenderer skinnedMeshRenderer = skinnedMeshRenderers[j];
			// Renderers are matched by material name and later receive the shared blended material
			// instance.
			if (skinnedMeshRenderer.material.name.Equals(this.lifterMaterial.name))
			{
				this.listSkinnedMeshRenderers.Add(skinnedMeshRenderer);
			}
		}
	}

	/// <summary>
	/// Must run before Init for AnimationStart to drop the booster into place.
	/// </summary>
	public void InstantiateBooster()
	{
		this.booster = (MonoBehaviour.Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject);
	}

	/// <summary>
	/// Flow: starter → animStart → lift1 → lift2 → lift3 → balance, which ends in animEnd on
	/// success or balanceFailed on a fall.
	/// </summary>
	public enum STEP
	{
		starter,
		lift1,
		lift2,
		lift3,
		balance,
		balanceFailed,
		animStart,
		animEnd
	}

	/// <summary>
	/// Direction of the lifter's rotation relative to upright, used only to pick and space the
	/// balance sounds.
	/// </summary>
	private enum LIFTER_PHYSICS_MVT
	{
		goingUp,
		goingDown,
		still
	}
}
