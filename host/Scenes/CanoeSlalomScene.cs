// Stand-in for the Unity scene "CanoeSlalom" (the canoe slalom) and its media prefab CANOE_MEDIA
// (the asset bundle that EventLoadingScreen loads by the event's media name, here from Resources).
// The river is the iTweenPath "WaterPath", 350 m down +z with gentle bends; the path manager lines it
// with two rows of buoys 16 m apart (one buoy every 8 m), puts diving obstacles and chicken stands on it
// and the arrival 10 m before its end.
// The tuning numbers come from src/Resources/CanoeVariables.xml: a stroke pushes 6 m/s² and turns the
// canoe for the row clip's second, up to 8 m/s; out of the buoys +2 s a second, put back after 5 s.
using UnityEngine;

namespace Host
{
	public static class CanoeSlalomScene
	{
		public const string SceneName = "CanoeSlalom";   // the sceneName of CANOE in BootScene
		public const string MediaName = "CANOE_MEDIA";   // MediaConfig.xml: CANOE_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			EventKit.SlideTip(cameraGUI, new Vector2(0f, -2f));
			// the off-path cross and the wrong-way sign, hidden at their Awake
			Kit.Comp<RedCrossManager>("RedCross", cameraGUI.transform).transform.localPosition = new Vector3(0f, 3f, 5f);
			Kit.Comp<UTurnManager>("UTurn", cameraGUI.transform).transform.localPosition = new Vector3(0f, 0f, 5f);
			EventKit.Variables<CanoeVariables>("CANOE");

			// The canoe: a rigidbody on the water (no gravity) and its hull, whose name holds "CANOE"
			// for the arrival's trigger.
			GameObject canoeGO = Kit.Obj("CANOE", null, new Vector3(0f, 0f, 3f));
			Rigidbody body = canoeGO.AddComponent<Rigidbody>();
			body.useGravity = false;
			canoeGO.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.6f, 3.6f);
			Canoe canoe = canoeGO.AddComponent<Canoe>();
			canoe.rotationPoint = Kit.Obj("RotationPoint", canoeGO.transform, new Vector3(0f, 0.5f, 0f)).transform;
			canoe.clipAnimRowingLeft = "rowleft";
			canoe.clipAnimRowingRight = "rowright";
			canoe.clipAnimIdle = "idle";
			canoe.clipAnimFail = "fail";
			canoe.timeRowEntersWaterAnimRow = 0.4f;
			canoe.rowParentName = "RowHand";

			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(0f, 4f, -5f));
			cameraGO.tag = "MainCamera";
			cameraGO.AddComponent<Camera>().fieldOfView = 60f;
			CanoeCameraFollowTarget follow = cameraGO.AddComponent<CanoeCameraFollowTarget>();
			follow.target = canoeGO.transform;
			follow.height = 4f;
			follow.distance = 8f;
			follow.lerpSpeedPos = 3f;
			follow.lerpSpeedLookAt = 5f;
			canoe.cameraFollow = follow;

			iTweenPath water = Kit.Comp<iTweenPath>("WaterPath", null);
			water.pathName = "WaterPath";
			water.nodes.AddRange(new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 40f), new Vector3(10f, 0f, 90f),
				new Vector3(10f, 0f, 130f), new Vector3(-5f, 0f, 190f), new Vector3(-10f, 0f, 240f), new Vector3(0f, 0f, 290f), new Vector3(0f, 0f, 350f) });

			GameObject arrivalGO = Kit.Obj("Arrival", null);
			CanoeArrival arrival = arrivalGO.AddComponent<CanoeArrival>();
			BoxCollider line = arrivalGO.AddComponent<BoxCollider>();
			line.isTrigger = true;
			line.size = new Vector3(40f, 4f, 1f);

			CanoeSlalomPathManager path = Kit.Comp<CanoeSlalomPathManager>("PathManager", null);
			path.curveWidthPath = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
			path.arrival = arrivalGO.transform;
			path.depart = Kit.Obj("Depart", null).transform;
			path.canoe = canoe;
			path.waterPath = water;
			path.distanceBetweenTwoBuoys = 8f;
			path.pathWidth = 16f;
			path.distanceBetweenTwoObstacles = 60f;
			path.distanceBetweenTwoChickenStands = 100f;
			path.divingObstacleGOPrefab = Engine.Prefab("DIVING_OBSTACLE", go =>
			{
				ObstacleCanoeSlalom obstacle = go.AddComponent<ObstacleCanoeSlalom>();
				go.AddComponent<BoxCollider>().size = new Vector3(1.5f, 2f, 3f);
				obstacle.sprWaterWave = Kit.Obj("WaterWave", go.transform).AddComponent<PackedSprite>();
				obstacle.randomRange = 0.3f;
				obstacle.wavePosY = 0.05f;
				obstacle.upY = 0f;
				obstacle.downY = -3f;
			});
			// islands on the banks, out of the path
			path.ilotsSpawningPoints = Kit.Obj("IlotsSpawningPoints", null).transform;
			Kit.Obj("Ilot1", path.ilotsSpawningPoints, new Vector3(-16f, 0f, 60f));
			Kit.Obj("Ilot2", path.ilotsSpawningPoints, new Vector3(14f, 0f, 210f));
			canoe.pathManager = path;

			CanoeChickenPath chicken = Kit.Comp<CanoeChickenPath>("Chicken", null);
			chicken.transform.position = new Vector3(4f, 1f, 8f);
			chicken.enemyTarget = canoeGO.transform;
			chicken.radiusEscape = 15f;
			chicken.flySpeedRotate = 180f;
			chicken.flyHeight = 4f;
			chicken.durationBetweenWhistles = 2f;
			chicken.clipAnimChickenFly = "fly";
			chicken.clipAnimChickenIdle = "idle";
			chicken.clipAnimChickenFoul = "foul";

			// The opponent follows the path at the objective's pace; it shows the level's medal.
			GameObject opponentGO = Kit.Obj("Opponent", null, new Vector3(2f, 0f, 0f));
			CanoeOpponent opponent = opponentGO.AddComponent<CanoeOpponent>();
			opponent.pathManager = path;
			opponent.medalsGO = EventKit.Medals(opponentGO.transform);
			opponent.speedRotMedal = 3f;

			// the splashes of the paddles
			ObjectRecyclerManagement recyclers = Kit.Comp<ObjectRecyclerManagement>("ObjectRecyclers", null);
			recyclers.recyclers = new ObjectRecycler[] { Recycler("ROWSPLASH_RIGHT", recyclers.transform), Recycler("ROWSPLASH_LEFT", recyclers.transform) };

			CanoeSlalomEvent canoeEvent = EventKit.Event<CanoeSlalomEvent>("CanoeSlalomEvent", "Spine");
			canoeEvent.canoe = canoe;
			canoeEvent.pathManager = path;
			canoeEvent.canoeChickenPath = chicken;
			canoeEvent.canoeArrival = arrival;
			canoeEvent.opponent = opponent;
		}

		static ObjectRecycler Recycler(string name, Transform parent)
		{
			ObjectRecycler recycler = Kit.Comp<ObjectRecycler>(name, parent);
			recycler.prefabName = name;
			recycler.ntotalObjectsAtStart = 2;
			return recycler;
		}

		// CANOE_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "ROWER", go =>
			{
				// the row events reach the relay on this object
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "idle", 1f, WrapMode.Loop);
				EventKit.Clip(anim, "rowleft", 1f, WrapMode.Once);
				EventKit.Clip(anim, "rowright", 1f, WrapMode.Once);
				EventKit.Clip(anim, "fail", 1.5f, WrapMode.Once);
				Kit.Obj("RowHand", go.transform, new Vector3(0.3f, 0.8f, 0f));
				Kit.Obj("Spine", go.transform, new Vector3(0f, 0.9f, 0f));
			});
			EventKit.Media(media, "CHICKEN", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "fly", 0.5f, WrapMode.Loop);
				EventKit.Clip(anim, "idle", 1f, WrapMode.Loop);
				EventKit.Clip(anim, "foul", 1f, WrapMode.Once);
				Kit.Obj("Plumes", go.transform).AddComponent<ParticleEmitter>();
			});
			// the chicken lands on the stand's "stand"; the rock's collider holds "STAND" in its name
			EventKit.Media(media, "CHICKEN_STAND", go =>
			{
				go.AddComponent<BoxCollider>().size = new Vector3(1.5f, 2f, 1.5f);
				Kit.Obj("stand", go.transform, new Vector3(0f, 1f, 0f));
			});
			for (int i = 1; i <= 6; i++)
				EventKit.Media(media, "ILE" + i, go => Kit.Obj("ILOT", go.transform).AddComponent<BoxCollider>().size = new Vector3(6f, 2f, 10f));
			EventKit.Media(media, "BUOY", go =>
			{
				go.AddComponent<Rigidbody>().useGravity = false;
				go.rigidbody.drag = 2f;
				go.AddComponent<SphereCollider>().radius = 0.4f;
			});
			EventKit.Media(media, "THROWN_TRAIL", go => go.AddComponent<PackedSprite>());
			foreach (string name in new string[] { "ROWSPLASH_RIGHT", "ROWSPLASH_LEFT" })
				EventKit.Media(media, name, go =>
				{
					UVAnimation splash = new UVAnimation();
					splash.name = "splash";
					go.AddComponent<PackedSprite>().animations = new UVAnimation[] { splash };
				});
			foreach (string name in new string[] { "CANOE", "ROW", "BOOSTER", "ARRIVAL", "SUBMARINE", "BOOSTER_BULLES" })
				EventKit.Media(media, name, go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "CANOE_TIP");

			EventKit.Sounds(media, "MUSIC", "ROW_RIGHT", "ROW_LEFT", "IMPACT2", "CHICKEN_WHISTLE", "CHICKEN_JUMP", "CHICKEN_FLYING2", "SUBMARINE1", "SUBMARINE2");
		}
	}
}
