// Stand-in for the Unity scene "Windsurf" (played in portrait) and its media prefab WINDSURF_MEDIA
// (the asset bundle that EventLoadingScreen loads by the event's media name, here from Resources).
// The course runs along +z from the start line at the origin: the water path is a straight 700 m line
// on x = 0, the corridor's walls (the limits) stand either side of it, the buoys sit on the path, each
// with a trigger on the side it is to be passed (the left buoy on its left, x below the buoy's, the
// right buoy on its right) and one on the wrong side. The board is a rigidbody pushed by its sail and
// turned by the tilt, its height scripted (a buoy or a wall it meets only pushes it back by the forces
// of the scripts); the pump of the GUI, bottom right, is where the finger pumps.
// The tuning numbers come from src/Resources/WindsurfVariables.xml.
using UnityEngine;

namespace Host
{
	public static class WindsurfScene
	{
		public const string SceneName = "Windsurf";   // the sceneName of WINDSURF in BootScene
		public const string MediaName = "WINDSURF_MEDIA";   // MediaConfig.xml: WINDSURF_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			Transform gui = cameraGUI.transform;
			BuildTips(cameraGUI);
			EventKit.Variables<WindsurfVariables>("WINDSURF");
			Kit.Comp<ObjectRecyclerManagement>("ObjectRecyclerManagement", null);

			// The pump, bottom right of the portrait screen (pixel 512, 192): its handle slides along its
			// parent's z, which points up the screen; the gauge's material shows the pumping.
			GameObject pumpGO = Kit.Obj("Pump", gui, new Vector3(4f, -6f, 5f));
			MicHandle mic = pumpGO.AddComponent<MicHandle>();
			mic.rotationPoint = pumpGO.transform;
			Transform pumpBase = Kit.Obj("PumpBase", pumpGO.transform).transform;
			pumpBase.localEulerAngles = new Vector3(-90f, 0f, 0f);
			mic.pumpTransform = Kit.Obj("PumpHandle", pumpBase).transform;
			mic.pumpMinZPos = -1f;
			mic.pumpMaxZPos = 1f;
			mic.matBlowingJauge = new Material((Shader)null);

			// The board: a rigidbody on the water (its height is set by the script, not by gravity).
			GameObject surfGO = Kit.Obj("Windsurf", null);
			Rigidbody body = surfGO.AddComponent<Rigidbody>();
			body.useGravity = false;
			BoxCollider board = surfGO.AddComponent<BoxCollider>();
			board.center = new Vector3(0f, 0.2f, 0f);
			board.size = new Vector3(0.6f, 0.4f, 2.6f);
			surfGO.AddComponent<AudioSource>();
			Windsurf surf = surfGO.AddComponent<Windsurf>();
			surf.microHandle = mic;
			surf.rotationPoint = mic.rotationPoint;
			surf.windsurfTrailGOName = "Trail";
			surf.sprWind = Kit.Obj("Wind", gui, new Vector3(0f, 5f, 5f)).AddComponent<PackedSprite>();
			surf.sprWind.animations = new UVAnimation[] { WindAnim("Start"), WindAnim("Loop"), WindAnim("End") };
			surf.clipAnimSurfLow = surf.clipAnimSurferLow = "low";
			surf.clipAnimSurfNormal = surf.clipAnimSurferNormal = "normal";
			surf.clipAnimSurfHigh = surf.clipAnimSurferHigh = "high";
			surf.clipAnimSurfJump = surf.clipAnimSurferJump = "jump";
			surf.clipAnimSurfStart = surf.clipAnimSurferStart = "start";
			surf.clipAnimSurfVictory = surf.clipAnimSurferVictory = "victory";
			surf.clipAnimSurfFail = surf.clipAnimSurferFail = "fail";
			Kit.Obj("Shadow", null).AddComponent<WindsurfShadowKeepAbove>().target = surfGO.transform;

			// Main camera behind and above the board, following a point ahead of it.
			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(0f, 4f, -10f));
			cameraGO.tag = "MainCamera";
			cameraGO.AddComponent<Camera>().fieldOfView = 60f;
			WindsurfCameraFollowTarget follow = cameraGO.AddComponent<WindsurfCameraFollowTarget>();
			follow.target = Kit.Obj("CameraTarget", surfGO.transform).transform;
			follow.lerpSpeedPos = 4f;
			follow.lerpSpeedLookAt = 4f;
			surf.cameraFollow = follow;

			// The course: the path, the start line, the arrival (a trigger across the corridor), the walls.
			iTweenPath path = Kit.Comp<iTweenPath>("WaterPath", null);
			path.pathName = "WaterPath";
			path.nodes.AddRange(new Vector3[] { Vector3.zero, new Vector3(0f, 0f, 350f), new Vector3(0f, 0f, 700f) });
			GameObject arrivalGO = Kit.Obj("Arrival", null, new Vector3(0f, 0f, 690f));
			BoxCollider arrivalBox = arrivalGO.AddComponent<BoxCollider>();
			arrivalBox.isTrigger = true;
			arrivalBox.center = new Vector3(0f, 2f, 0f);
			arrivalBox.size = new Vector3(40f, 10f, 1f);
			WindsurfArrival arrival = arrivalGO.AddComponent<WindsurfArrival>();
			WindsurfPathManager pathManager = Kit.Comp<WindsurfPathManager>("PathManager", null);
			pathManager.arrival = arrivalGO.transform;
			pathManager.depart = Kit.Obj("Depart", null).transform;
			pathManager.windsurf = surf;
			pathManager.waterPath = path;
			pathManager.leftLimit = Limit("LeftLimit", -16f);
			pathManager.rightLimit = Limit("RightLimit", 16f);
			pathManager.limitBuoyPrefab = Engine.Prefab("LIMIT_BUOY", go => go.AddComponent<MeshRenderer>());
			pathManager.nLimitBuoysAtStart = 10;
			surf.pathManager = pathManager;

			WindsurfBuoyManager buoys = Kit.Comp<WindsurfBuoyManager>("Buoys", null);
			buoys.pathManager = pathManager;
			buoys.buoyLeftPrefab = Engine.Prefab("BUOY_LEFT", go => Buoy(go, -1f));
			buoys.buoyRightPrefab = Engine.Prefab("BUOY_RIGHT", go => Buoy(go, 1f));
			buoys.matLeftBuoyChevron = new Material((Shader)null);
			buoys.matRightBuoyChevron = new Material((Shader)null);
			buoys.speedChevronMatOffset = 1f;

			// A wave across the corridor; a time bonus floating where a jump off it goes.
			WindsurfWaveManager waves = Kit.Comp<WindsurfWaveManager>("Waves", null);
			waves.pathManager = pathManager;
			waves.wavePrefab = Engine.Prefab("WAVE", go => go.AddComponent<MeshRenderer>());
			waves.timeBonusPrefab = Engine.Prefab("TIME_BONUS", go =>
			{
				SphereCollider sphere = go.AddComponent<SphereCollider>();
				sphere.isTrigger = true;
				sphere.radius = 1.5f;
				go.AddComponent<WindsurfTimeBonus>();
			});

			// The opponent sails the path in the objective's time, showing the level's medal.
			GameObject opponentGO = Kit.Obj("Opponent", null, new Vector3(4f, 0f, 0f));
			WindsurfOpponent opponent = opponentGO.AddComponent<WindsurfOpponent>();
			opponent.medalsGO = EventKit.Medals(opponentGO.transform);
			opponent.speedRotMedal = 3f;
			opponent.pathManager = pathManager;

			GameObject dolphinGO = Kit.Obj("Dolphin", null, new Vector3(0f, -1f, 0f));
			Animation dolphinAnim = dolphinGO.AddComponent<Animation>();
			EventKit.Clip(dolphinAnim, "dolphin_jump", 2f, WrapMode.Once);
			WindsurfDolphinManager dolphin = dolphinGO.AddComponent<WindsurfDolphinManager>();
			dolphin.timeBetweenTwoAnims = 15f;
			WindsurfDolphinManager.DolphinAnim jump = new WindsurfDolphinManager.DolphinAnim();
			jump.animName = "dolphin_jump";
			jump.translationSpeed = 8f;
			dolphin.listDolphinAnims.Add(jump);

			WindsurfEvent windsurfEvent = EventKit.Event<WindsurfEvent>("WindsurfEvent", "Spine");
			windsurfEvent.surf = surf;
			windsurfEvent.pathManager = pathManager;
			windsurfEvent.windsurfArrival = arrival;
			windsurfEvent.microHandle = mic;
			windsurfEvent.buoyManager = buoys;
			windsurfEvent.waveManager = waves;
			windsurfEvent.opponent = opponent;
			windsurfEvent.jaugeFluideApple = Kit.Obj("JaugeFluideApple", gui).transform;
			windsurfEvent.jaugeTubeApple = Kit.Obj("JaugeTubeApple", gui).transform;
			opponent.windsurfEvent = windsurfEvent;
		}

		// The tips under CameraGUI: pump up and down, tilt the device, turn back.
		static void BuildTips(Camera cameraGUI)
		{
			// the pump is on the GUI: its point is read through the GUI camera
			EventKit.BackForthTip(cameraGUI).useCameraGUIForRotatingPoint = true;
			EventKit.ShakeTip(cameraGUI);
			Kit.Comp<UTurnManager>("UTurn", cameraGUI.transform);
		}

		static UVAnimation WindAnim(string name)
		{
			UVAnimation anim = new UVAnimation();
			anim.name = name;
			anim.frames = new Rect[4];
			return anim;
		}

		// A wall of the corridor, 2 m thick, its length set along the path by the path manager.
		static Transform Limit(string name, float x)
		{
			GameObject go = Kit.Obj(name, null, new Vector3(x, 0f, 340f));
			go.transform.localScale = new Vector3(2f, 10f, 1f);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			go.AddComponent<WindsurfLimit>();
			return go.transform;
		}

		// A buoy passed on the side `side` (-1 left, +1 right): a 1 m ball, and a thin trigger across
		// each side of the course, the right way on that side and the wrong way on the other.
		static void Buoy(GameObject go, float side)
		{
			go.AddComponent<SphereCollider>().radius = 1f;
			WindsurfBuoy buoy = go.AddComponent<WindsurfBuoy>();
			WayTrigger(go, buoy, "RightWay", WindsurfBuoyWayTrigger.WAY.right, side);
			WayTrigger(go, buoy, "WrongWay", WindsurfBuoyWayTrigger.WAY.wrong, -side);
		}

		static void WayTrigger(GameObject go, WindsurfBuoy buoy, string name, WindsurfBuoyWayTrigger.WAY way, float side)
		{
			GameObject triggerGO = Kit.Obj(name, go.transform, new Vector3(side * 8f, 2f, 0f));
			BoxCollider box = triggerGO.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(14f, 10f, 1f);
			WindsurfBuoyWayTrigger trigger = triggerGO.AddComponent<WindsurfBuoyWayTrigger>();
			trigger.buoy = buoy;
			trigger.way = way;
		}

		// WINDSURF_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "WINDSURF", go =>
			{
				Clips(go.AddComponent<Animation>());
				Kit.Obj("Trail", go.transform).AddComponent<TrailRenderer>();
			});
			EventKit.Media(media, "SURFER", go =>
			{
				Clips(go.AddComponent<Animation>());
				Kit.Obj("Spine", go.transform, new Vector3(0f, 1.2f, 0f));
			});
			foreach (string name in new string[] { "BOOSTER", "ARRIVAL", "WRONG_DOOR", "RIGHT_DOOR", "BOOSTER_BULLES" })
				EventKit.Media(media, name, go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "WINDSURF_TIP");

			EventKit.Sounds(media, "MUSIC", "SURF", "FAULT", "RIGHT_DOOR", "JUMP", "HIT");
		}

		// The board's and the surfer's clips: the start lasts 3 s.
		static void Clips(Animation anim)
		{
			EventKit.Clip(anim, "start", 3f, WrapMode.Once);
			foreach (string name in new string[] { "low", "normal", "high" })
				EventKit.Clip(anim, name, 1f, WrapMode.Loop);
			EventKit.Clip(anim, "jump", 1f, WrapMode.Once);
			EventKit.Clip(anim, "victory", 2f, WrapMode.Loop);
			EventKit.Clip(anim, "fail", 2f, WrapMode.Loop);
		}
	}
}
