// Stand-in for what every event scene and media prefab of the Unity project holds: the GUI camera
// with the in-event display, the event's tuning variables, and the media that the loading screen asks for.
using System;
using UnityEngine;

namespace Host
{
	public static class EventKit
	{
		// The scene under its sceneName, its media prefab (a MediaManager) under its media name in Resources; a
		// downloaded one not in Resources but under the name that the game server's bundle file holds.
		public static void Register(string sceneName, Action build, string mediaName, Action<MediaManager> buildMedia, bool downloaded = false)
		{
			Engine.RegisterScene(sceneName, build);
			Engine.RegisterResource((downloaded ? "AssetBundles/" : "") + mediaName, Engine.Prefab(mediaName, root => buildMedia(root.AddComponent<MediaManager>())));
		}

		// UIManager, the loading semaphore, "CameraGUI" and the time and progress display under it.
		public static Camera Start()
		{
			Kit.Comp<UIManager>("UIManager", null);
			// EventLoadingScreen destroys it once the scene is loaded (EventLoadingScreen.cs:87).
			Kit.Obj("SCENE_LOADED_SEMAPHORE", null);
			// GUI camera: orthographic, the screens are laid out for orthographicSize 10.
			Camera cameraGUI = Kit.GuiCamera(10f, 100f);
			BuildHud(cameraGUI.transform);
			return cameraGUI;
		}

		// The opponent's medals (bronze, silver, gold) above it: it shows the level's one.
		public static GameObject[] Medals(Transform opponent)
		{
			return new GameObject[] {
				Kit.Obj("OpponentBronze", opponent, new Vector3(0f, 1.5f, 0f)),
				Kit.Obj("OpponentSilver", opponent, new Vector3(0f, 1.5f, 0f)),
				Kit.Obj("OpponentGold", opponent, new Vector3(0f, 1.5f, 0f)),
			};
		}

		// The event's tuning variables from src/Resources/<Class>.xml, then the event's clock.
		public static T Variables<T>(string eventName) where T : EventVariables
		{
			T variables = Kit.Comp<T>(typeof(T).Name, null);
			variables.eventName = eventName;
			variables.nSetups = 1;
			variables.setupXMLdefault = Kit.TextFile(typeof(T).Name);
			Kit.Comp<TimeManager>("TimeManager", null);
			return variables;
		}

		// The event's AthleticEvent, with the audio source its sounds play on and its music's loop.
		public static T Event<T>(string name, string bullesParentName) where T : AthleticEvent
		{
			GameObject eventGO = Kit.Obj(name, null);
			eventGO.AddComponent<AudioSource>();
			T athleticEvent = eventGO.AddComponent<T>();
			athleticEvent.bullesParentName = bullesParentName;
			athleticEvent.musicManageLoop = true;
			athleticEvent.musicTimeFadeInOut = 1f;
			athleticEvent.musicMaxVolume = 1f;
			return athleticEvent;
		}

		// The finger tip that shows a tap under CameraGUI (at the event's refTapFingerPoint).
		public static void TapTip(Camera cameraGUI)
		{
			GameObject tapTipGO = Kit.Obj("TapTapFingerTip", cameraGUI.transform, new Vector3(0f, -4f, 5f));
			TapTapFingerTip tapTip = tapTipGO.AddComponent<TapTapFingerTip>();
			tapTip.cameraGUI = cameraGUI;
			tapTip.finger = Kit.Obj("TapFinger", tapTipGO.transform).AddComponent<PackedSprite>();
			UVAnimation tapping = new UVAnimation();
			tapping.name = "tap";
			tapTip.finger.animations = new UVAnimation[] { tapping };
		}

		// The finger tip that shows a swipe under CameraGUI, going to and fro by amplitude.
		public static SlidingForthFingerTip SlideTip(Camera cameraGUI, Vector2 amplitude)
		{
			GameObject slideTipGO = Kit.Obj("SlidingForthFingerTip", cameraGUI.transform, new Vector3(0f, -4f, 5f));
			SlidingForthFingerTip slideTip = slideTipGO.AddComponent<SlidingForthFingerTip>();
			slideTip.cameraGUI = cameraGUI;
			slideTip.finger = Kit.Obj("SlideFinger", slideTipGO.transform).transform;
			slideTip.amplitude = amplitude;
			slideTip.speed = 6f;
			slideTip.duration = 2f;
			slideTip.offsetPos = new Vector3(0f, -1f, 0f);
			return slideTip;
		}

		// The finger tip that shows circles drawn clockwise around the event's rotatingFingerPoint, under CameraGUI.
		public static void RotatingTip(Camera cameraGUI)
		{
			RotatingFingerTip tip = Kit.Comp<RotatingFingerTip>("RotatingFingerTip", cameraGUI.transform);
			tip.cameraGUI = cameraGUI;
			tip.finger = Kit.Obj("RotatingFinger", tip.transform).transform;
			tip.radius = 2f;
			tip.speed = -6f;
		}

		// The finger tip that shows strokes up and down across the event's rotatingFingerPoint, under CameraGUI.
		public static SlidingBackForthFingerTip BackForthTip(Camera cameraGUI)
		{
			SlidingBackForthFingerTip tip = Kit.Comp<SlidingBackForthFingerTip>("SlidingBackForthFingerTip", cameraGUI.transform);
			tip.cameraGUI = cameraGUI;
			tip.finger = Kit.Obj("SlideFinger", tip.transform).transform;
			tip.radius = 2f;
			tip.speed = 6f;
			return tip;
		}

		// The tip that shows a device shaken, under CameraGUI.
		public static void ShakeTip(Camera cameraGUI)
		{
			ShakeDeviceTip tip = Kit.Comp<ShakeDeviceTip>("ShakeDeviceTip", cameraGUI.transform);
			tip.cameraGUI = cameraGUI;
			tip.toBeShaken = Kit.Obj("Device", tip.transform).transform;
			tip.ampRotShake = 20f;
			tip.speedRotShake = 20f;
		}

		// The in-event display: time and objective, metrics, the progress bar.
		static void BuildHud(Transform gui)
		{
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
		}

		// What the loading screen takes from the event's media: the instructions (the LANG id of the
		// event's tip), the booster picture and the magic potion's animation.
		public static void LoadingScreenMedia(MediaManager media, string tipId)
		{
			Media(media, "INSTRUCTIONS_ANDROID", go => Kit.Text("Instructions", go.transform, tipId));
			Media(media, "INSTRUCTIONS", go => Kit.Text("Instructions", go.transform, tipId));
			Media(media, "BOOSTER_LOADING_SCREEN", go => go.AddComponent<PackedSprite>());
			Media(media, "POTION_ANIM", go => Clip(go.AddComponent<Animation>(), "potion", 3f, WrapMode.Once));
		}

		public static void Media(MediaManager media, string name, Action<GameObject> build)
		{
			MediaManager.MEDIA m = new MediaManager.MEDIA();
			m.name = name;
			m.prefab = Engine.Prefab(name, build);
			media.listMedias.Add(m);
		}

		// Blank sounds: "MUSIC" lasts a minute, the others a second.
		public static void Sounds(MediaManager media, params string[] names)
		{
			foreach (string name in names)
			{
				MediaManager.MEDIA_AUDIO audio = new MediaManager.MEDIA_AUDIO();
				audio.name = name;
				audio.clip = Kit.Clip(name, name == "MUSIC" ? 60f : 1f);
				media.listMediasAudio.Add(audio);
			}
		}

		public static void Clip(Animation anim, string name, float length, WrapMode wrap)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			clip.wrapMode = wrap;
			anim.AddClip(clip, name);
		}
	}
}
