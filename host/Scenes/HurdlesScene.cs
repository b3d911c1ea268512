// Stand-in for the Unity scene "Hurdles" (the 110 m hurdles) and its media prefab HURDLES_MEDIA
// (the asset bundle that EventLoadingScreen loads by the event's media name, here from Resources).
// The tuning numbers come from src/Resources/HurdlesVariables.xml: 10 hurdles 0.8 high, the first
// at 13 m, 9 m apart, the arrival 16 m after the last (110 m); the runner goes at up to 10 m/s.
using UnityEngine;

namespace Host
{
	public static class HurdlesScene
	{
		public const string SceneName = "Hurdles";   // the sceneName of HURDLES in BootScene
		public const string MediaName = "HURDLES_MEDIA";   // MediaConfig.xml: HURDLES_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			BuildFingerTips(cameraGUI);
			EventKit.Variables<HurdlesVariables>("HURDLES");

			// The runner: moved by its transform; a kinematic rigidbody and a trigger at its legs
			// meet the hurdles and the arrival.
			GameObject runnerGO = Kit.Obj("Runner", null, new Vector3(0f, 1f, 0f));
			Rigidbody body = runnerGO.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			BoxCollider legs = runnerGO.AddComponent<BoxCollider>();
			legs.isTrigger = true;
			legs.center = new Vector3(0f, -0.8f, 0f);
			legs.size = new Vector3(0.4f, 0.4f, 0.4f);
			Runner110Hurdles runner = runnerGO.AddComponent<Runner110Hurdles>();
			runner.curveAcc = new AnimationCurve(new Keyframe(0f, 1f, 0f, -0.6f), new Keyframe(1f, 0.4f, -0.6f, 0f));
			runner.runnerStartSpeed = 3f;
			runner.clipAnimStart = "start";
			runner.clipAnimStartTimeMove = 1f;
			runner.clipAnimIdle = "idle";
			runner.clipAnimRun = "run";
			runner.refVelocityAnimRun = 8f;
			runner.clipAnimRunFast = "runfast";
			runner.refVelocityAnimRunFast = 10f;
			runner.clipAnimJump = "jump";
			runner.clipAnimHit = "hit";
			runner.wingsGOName = "WINGS";
			runner.clipAnimWingsRun = "wingsrun";
			runner.clipAnimWingsRunFast = "wingsrunfast";
			runner.trailJump = Kit.Obj("TrailJump", runnerGO.transform).AddComponent<TrailRenderer>();
			runner.startDust = Kit.Obj("StartDust", runnerGO.transform, new Vector3(0f, -1f, 0f)).AddComponent<ParticleEmitter>();
			runner.tapTapFeedback = cameraGUI.transform.Find("TapTapFeedback");

			// Main camera beside the track, following the runner.
			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(0f, 2f, -9f));
			cameraGO.tag = "MainCamera";
			Camera camera = cameraGO.AddComponent<Camera>();
			camera.fieldOfView = 40f;
			HurdlesCameraFollowsTarget follow = cameraGO.AddComponent<HurdlesCameraFollowsTarget>();
			follow.target = runnerGO.transform;
			follow.distanceAhead = 2f;

			HurdlesManager hurdles = Kit.Comp<HurdlesManager>("Hurdles", null);
			hurdles.hurdlePrefab = Engine.Prefab("HURDLE", go =>
			{
				Hurdle hurdle = go.AddComponent<Hurdle>();
				hurdle.minDurationTipOver = 0.2f;
				hurdle.maxDurationTipOver = 0.5f;
				hurdle.minDistanceMoveHurdle = 0.2f;
				hurdle.maxDistanceMoveHurdle = 1f;
				hurdle.offsetDust = new Vector3(0f, 0.1f, 0f);
				BoxCollider bar = go.AddComponent<BoxCollider>();
				bar.center = new Vector3(0f, 0.5f, 0f);
				bar.size = new Vector3(0.2f, 1f, 1f);
			});

			HurdlesTrackManager track = Kit.Comp<HurdlesTrackManager>("Track", null);
			GameObject arrivalGO = Kit.Obj("ARRIVAL", null, new Vector3(110.25f, 0f, 0f));
			BoxCollider arrival = arrivalGO.AddComponent<BoxCollider>();
			arrival.isTrigger = true;
			arrival.center = new Vector3(0f, 2f, 0f);
			arrival.size = new Vector3(0.2f, 4f, 4f);
			track.trackArrival = arrivalGO.transform;

			// The opponent in the next lane runs the objective time; it shows the level's medal.
			GameObject opponentGO = Kit.Obj("Opponent", null, new Vector3(0f, 1f, 1.44f));
			HurdlesOpponent opponent = opponentGO.AddComponent<HurdlesOpponent>();
			opponent.medalsGO = new GameObject[] {
				Kit.Obj("OpponentBronze", opponentGO.transform, new Vector3(0f, 1.5f, 0f)),
				Kit.Obj("OpponentSilver", opponentGO.transform, new Vector3(0f, 1.5f, 0f)),
				Kit.Obj("OpponentGold", opponentGO.transform, new Vector3(0f, 1.5f, 0f)),
			};
			opponent.speedRotMedal = 3f;

			HurdlesFlyingCamera flying = Kit.Comp<HurdlesFlyingCamera>("FlyingCamera", null);
			flying.transform.position = new Vector3(2f, 3f, 3f);
			flying.target = runnerGO.transform;

			HurdleEvent hurdleEvent = EventKit.Event<HurdleEvent>("Spine");
			hurdleEvent.runner = runner;
			hurdleEvent.hurdles = hurdles;
			hurdleEvent.cameraFollowingRunner = follow;
			hurdleEvent.trackManager = track;
			hurdleEvent.flyingCamera = flying;
			hurdleEvent.hurdlesOpponent = opponent;
		}

		// The finger tips under CameraGUI, and where a tap lands while running.
		static void BuildFingerTips(Camera cameraGUI)
		{
			Transform gui = cameraGUI.transform;

			GameObject tapTipGO = Kit.Obj("TapTapFingerTip", gui, new Vector3(0f, -4f, 5f));
			TapTapFingerTip tapTip = tapTipGO.AddComponent<TapTapFingerTip>();
			tapTip.cameraGUI = cameraGUI;
			tapTip.finger = Kit.Obj("TapFinger", tapTipGO.transform).AddComponent<PackedSprite>();
			UVAnimation tapping = new UVAnimation();
			tapping.name = "tap";
			tapTip.finger.animations = new UVAnimation[] { tapping };

			GameObject slideTipGO = Kit.Obj("SlidingForthFingerTip", gui, new Vector3(0f, -4f, 5f));
			SlidingForthFingerTip slideTip = slideTipGO.AddComponent<SlidingForthFingerTip>();
			slideTip.cameraGUI = cameraGUI;
			slideTip.finger = Kit.Obj("SlideFinger", slideTipGO.transform).transform;
			slideTip.amplitude = new Vector2(0f, 2f);
			slideTip.speed = 6f;
			slideTip.duration = 2f;
			slideTip.offsetPos = new Vector3(0f, -1f, 0f);

			// Where a tap lands while running: a fading spot, switched off at its end.
			GameObject feedbackGO = Kit.Obj("TapTapFeedback", gui, new Vector3(0f, 0f, 5f));
			ScaleAndFadeOut fade = feedbackGO.AddComponent<ScaleAndFadeOut>();
			fade.sprite = feedbackGO.AddComponent<PackedSprite>();
			fade.targetScaleCoef = 1.5f;
			fade.duration = 0.3f;
			fade.destroyOnEnd = false;
		}

		// HURDLES_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{

			EventKit.Media(media, "RUNNER", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "start", 2f, WrapMode.Once);
				EventKit.Clip(anim, "idle", 1f, WrapMode.Loop);
				EventKit.Clip(anim, "run", 0.7f, WrapMode.Loop);
				EventKit.Clip(anim, "runfast", 0.6f, WrapMode.Loop);
				EventKit.Clip(anim, "jump", 0.6f, WrapMode.Once);
				EventKit.Clip(anim, "hit", 0.5f, WrapMode.Once);
				Kit.Obj("Spine", go.transform, new Vector3(0f, 1.3f, 0f));
				Wings(Kit.Obj("WINGS", go.transform, new Vector3(0f, 1.4f, -0.2f)));
			});
			EventKit.Media(media, "BOOSTER", Wings);
			EventKit.Media(media, "HURDLE", go => go.AddComponent<MeshRenderer>());
			EventKit.Media(media, "DUST_PARTICLES", go =>
			{
				go.AddComponent<ParticleEmitter>();
				Kit.Obj("Dust", go.transform).AddComponent<ParticleEmitter>();
			});
			foreach (string name in new string[] { "TRACK_START", "TRACK_ARRIVAL", "TRACK_MIDDLE", "TRACK_ALMOST_ARRIVAL", "RAIL_CAMERA", "FENCE_FLAG", "GRASS", "BOOSTER_BULLES" })
				EventKit.Media(media, name, go => go.AddComponent<MeshRenderer>());
			EventKit.Media(media, "FLYING_CAMERA", go => Kit.Obj("objectif", go.transform, new Vector3(0f, -0.3f, 0f)));
			EventKit.LoadingScreenMedia(media, "HURDLES_TIP");

			EventKit.Sounds(media, "MUSIC", "START", "JUMP", "FOOTSTEP", "HIT", "CAMERA1", "CAMERA2", "CAMERA3");
		}

		static void Wings(GameObject go)
		{
			Animation anim = go.AddComponent<Animation>();
			EventKit.Clip(anim, "wingsrun", 0.7f, WrapMode.Loop);
			EventKit.Clip(anim, "wingsrunfast", 0.6f, WrapMode.Loop);
		}
	}
}
