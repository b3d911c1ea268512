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
			Engine.RegisterScene(SceneName, Build);
			Engine.RegisterResource(MediaName, Engine.Prefab(MediaName, BuildMedia));
		}

		public static void Build()
		{
			Kit.Comp<UIManager>("UIManager", null);
			// EventLoadingScreen destroys it once the scene is loaded (EventLoadingScreen.cs:87).
			Kit.Obj("SCENE_LOADED_SEMAPHORE", null);

			// GUI camera: orthographic, the screens are laid out for orthographicSize 10.
			Camera cameraGUI = Kit.GuiCamera(10f, 100f);
			BuildHud(cameraGUI);

			HurdlesVariables variables = Kit.Comp<HurdlesVariables>("HurdlesVariables", null);
			variables.eventName = "HURDLES";
			variables.nSetups = 1;
			variables.setupXMLdefault = Kit.TextFile("HurdlesVariables");

			Kit.Comp<TimeManager>("TimeManager", null);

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

			GameObject eventGO = Kit.Obj("HurdleEvent", null);
			eventGO.AddComponent<AudioSource>();
			HurdleEvent hurdleEvent = eventGO.AddComponent<HurdleEvent>();
			hurdleEvent.runner = runner;
			hurdleEvent.hurdles = hurdles;
			hurdleEvent.cameraFollowingRunner = follow;
			hurdleEvent.trackManager = track;
			hurdleEvent.flyingCamera = flying;
			hurdleEvent.hurdlesOpponent = opponent;
			hurdleEvent.bullesParentName = "Spine";
			hurdleEvent.musicManageLoop = true;
			hurdleEvent.musicTimeFadeInOut = 1f;
			hurdleEvent.musicMaxVolume = 1f;
		}

		// The in-event display under CameraGUI: time and objective, the progress bar, the finger tips.
		static void BuildHud(Camera cameraGUI)
		{
			Transform gui = cameraGUI.transform;

			GameObject timeGO = Kit.Obj("TimeAndMetrics", gui, new Vector3(9f, 8.5f, 5f));
			TimeAndMetrics time = timeGO.AddComponent<TimeAndMetrics>();
			Transform perf = Kit.Obj("PerfTime", timeGO.transform).transform;
			time.sprTxtPerfTimeSeconds = Kit.Text("PerfTimeSeconds", perf, null);
			time.sprTxtPerfTimeSeparator = Kit.Text("PerfTimeSeparator", perf, null);
			time.sprTxtPerfTimeCents = Kit.Text("PerfTimeCents", perf, null);
			Transform objective = Kit.Obj("ObjectiveTime", timeGO.transform, new Vector3(0f, -1f, 0f)).transform;
			time.sprTxtObjectiveTimeSeconds = Kit.Text("ObjectiveTimeSeconds", objective, null);
			time.sprTxtObjectiveTimeSeparator = Kit.Text("ObjectiveTimeSeparator", objective, null);
			time.sprTxtObjectiveTimeCents = Kit.Text("ObjectiveTimeCents", objective, null);
			Transform metrics = Kit.Obj("Metrics", timeGO.transform).transform;
			time.sprTxtPerfMetricsMeters = Kit.Text("PerfMetricsMeters", metrics, null);
			time.sprTxtPerfMetricsCm = Kit.Text("PerfMetricsCm", metrics, null);
			time.sprTxtPerfMetricsSeparator = Kit.Text("PerfMetricsSeparator", metrics, null);
			time.sprTxtPerfMetricsUnits = Kit.Text("PerfMetricsUnits", metrics, null);
			time.sprTxtObjectiveMetricsMeters = Kit.Text("ObjectiveMetricsMeters", metrics, null);
			time.sprTxtObjectiveMetricsCm = Kit.Text("ObjectiveMetricsCm", metrics, null);
			time.sprTxtObjectiveMetricsSeparator = Kit.Text("ObjectiveMetricsSeparator", metrics, null);
			time.sprTxtObjectiveMetricsUnits = Kit.Text("ObjectiveMetricsUnits", metrics, null);
			time.sprTxtPerfCardinal = Kit.Text("PerfCardinal", metrics, null);
			time.sprTxtObjectiveCardinal = Kit.Text("ObjectiveCardinal", metrics, null);
			time.medalPosTransf = Kit.Obj("MedalPos", timeGO.transform, new Vector3(-2f, -1f, 0f)).transform;

			GameObject progressGO = Kit.Obj("AchievedVSObjective", gui, new Vector3(0f, 8.5f, 5f));
			AchievedVSObjective progress = progressGO.AddComponent<AchievedVSObjective>();
			progress.sprTxtAchieved = Kit.Text("Achieved", progressGO.transform, null);
			progress.sprTxtObjective = Kit.Text("Objective", progressGO.transform, null);
			progress.bar = Kit.Obj("Bar", progressGO.transform).transform;
			progress.bar.localScale = new Vector3(8f, 0.3f, 1f);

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
		static void BuildMedia(GameObject root)
		{
			MediaManager media = root.AddComponent<MediaManager>();

			Media(media, "RUNNER", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				Clip(anim, "start", 2f, WrapMode.Once);
				Clip(anim, "idle", 1f, WrapMode.Loop);
				Clip(anim, "run", 0.7f, WrapMode.Loop);
				Clip(anim, "runfast", 0.6f, WrapMode.Loop);
				Clip(anim, "jump", 0.6f, WrapMode.Once);
				Clip(anim, "hit", 0.5f, WrapMode.Once);
				Kit.Obj("Spine", go.transform, new Vector3(0f, 1.3f, 0f));
				Wings(Kit.Obj("WINGS", go.transform, new Vector3(0f, 1.4f, -0.2f)));
			});
			Media(media, "BOOSTER", Wings);
			Media(media, "HURDLE", go => go.AddComponent<MeshRenderer>());
			Media(media, "DUST_PARTICLES", go =>
			{
				go.AddComponent<ParticleEmitter>();
				Kit.Obj("Dust", go.transform).AddComponent<ParticleEmitter>();
			});
			foreach (string name in new string[] { "TRACK_START", "TRACK_ARRIVAL", "TRACK_MIDDLE", "TRACK_ALMOST_ARRIVAL", "RAIL_CAMERA", "FENCE_FLAG", "GRASS", "BOOSTER_BULLES" })
				Media(media, name, go => go.AddComponent<MeshRenderer>());
			Media(media, "FLYING_CAMERA", go => Kit.Obj("objectif", go.transform, new Vector3(0f, -0.3f, 0f)));
			Media(media, "INSTRUCTIONS_ANDROID", go => Kit.Text("Instructions", go.transform, "HURDLES_TIP"));
			Media(media, "INSTRUCTIONS", go => Kit.Text("Instructions", go.transform, "HURDLES_TIP"));
			Media(media, "BOOSTER_LOADING_SCREEN", go => go.AddComponent<PackedSprite>());
			Media(media, "POTION_ANIM", go => Clip(go.AddComponent<Animation>(), "potion", 3f, WrapMode.Once));

			foreach (string name in new string[] { "MUSIC", "START", "JUMP", "FOOTSTEP", "HIT", "CAMERA1", "CAMERA2", "CAMERA3" })
			{
				MediaManager.MEDIA_AUDIO audio = new MediaManager.MEDIA_AUDIO();
				audio.name = name;
				audio.clip = Kit.Clip(name, name == "MUSIC" ? 60f : 1f);
				media.listMediasAudio.Add(audio);
			}
		}

		static void Wings(GameObject go)
		{
			Animation anim = go.AddComponent<Animation>();
			Clip(anim, "wingsrun", 0.7f, WrapMode.Loop);
			Clip(anim, "wingsrunfast", 0.6f, WrapMode.Loop);
		}

		static void Clip(Animation anim, string name, float length, WrapMode wrap)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			clip.wrapMode = wrap;
			anim.AddClip(clip, name);
		}

		static void Media(MediaManager media, string name, System.Action<GameObject> build)
		{
			MediaManager.MEDIA m = new MediaManager.MEDIA();
			m.name = name;
			m.prefab = Engine.Prefab(name, build);
			media.listMedias.Add(m);
		}
	}
}
