// Stand-in for the Unity scene "Swimming" (the swimming race) and its media prefab SWIMMING_MEDIA
// (the asset bundle that EventLoadingScreen loads by the event's media name, here from Resources).
// The pool runs along +x from its left wall (x = 0) to x = poolLength (50 m, from
// src/Resources/SwimmingVariables.xml); the walls are the colliders "LIMIT_LEFT" and "LIMIT_RIGHT",
// 1 m thick, the swimmer's lane is z = 0, the ghost's z = 2.5. The stand-in's animations move no
// bones, so the dive leaves the swimmer where it ends in the water, 1.5 m from the left wall.
// The finger's rotation points are fixed on screen, children of the main camera: at (720, 200)
// towards the right wall, at (240, 200) towards the left wall.
using UnityEngine;

namespace Host
{
	public static class SwimmingScene
	{
		public const string SceneName = "Swimming";   // the sceneName of SWIMMING in BootScene
		public const string MediaName = "SWIMMING_MEDIA";   // MediaConfig.xml: SWIMMING_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			// The tips: a finger circling the rotation point, a device shaken at the wall.
			EventKit.RotatingTip(cameraGUI);
			EventKit.ShakeTip(cameraGUI);
			EventKit.Variables<SwimmingVariables>("SWIMMING");

			// The splashes at the arms, behind the feet and at the dive.
			ObjectRecyclerManagement recyclers = Kit.Comp<ObjectRecyclerManagement>("ObjectRecyclerManagement", null);
			ObjectRecycler front = Kit.Comp<ObjectRecycler>("SplashFrontRecycler", recyclers.transform);
			front.prefabName = "WATERSPLASH_FRONT";
			front.ntotalObjectsAtStart = 8;
			ObjectRecycler back = Kit.Comp<ObjectRecycler>("SplashBackRecycler", recyclers.transform);
			back.prefabName = "WATERSPLASH_BACK";
			back.ntotalObjectsAtStart = 8;
			recyclers.recyclers = new ObjectRecycler[] { front, back };

			// The walls: the right one is placed by the pool at poolLength + 0.5.
			Kit.Obj("LIMIT_LEFT", null, new Vector3(-0.5f, 0f, 0f)).AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 10f);
			GameObject limitRight = Kit.Obj("LIMIT_RIGHT", null);
			limitRight.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 10f);

			// The swimmer: moved by its transform; a rigidbody without gravity and a capsule along x
			// (head to feet, 2 m) meet the walls. Its own animation is the dive.
			GameObject swimmerGO = Kit.Obj("Swimmer", null, new Vector3(1.5f, 0f, 0f));
			swimmerGO.AddComponent<Rigidbody>().useGravity = false;
			CapsuleCollider capsule = swimmerGO.AddComponent<CapsuleCollider>();
			capsule.direction = 0;
			capsule.radius = 0.3f;
			capsule.height = 2f;
			Animation dive = swimmerGO.AddComponent<Animation>();
			EventKit.Clip(dive, "dive", 1.5f, WrapMode.Once);
			Swimmer swimmer = swimmerGO.AddComponent<Swimmer>();
			swimmer.animationGlobal = dive;
			swimmer.clipAnimSwim = "swim";
			swimmer.clipAnimSwimJump = "jump";
			swimmer.clipAnimSwimHit = "hit";
			swimmer.clipAnimSwimRetract = "retract";
			swimmer.clipAnimSwimVictory = "victory";
			swimmer.offsetSplashFront = new Vector3(1f, 0f, 0.3f);
			swimmer.offsetSplashBack = new Vector3(-1f, 0f, 0f);
			swimmer.timeRightArmEntersWater = new float[] { 0.2f };
			swimmer.timeLeftArmEntersWater = new float[] { 0.7f };
			swimmer.timeRightArmEntersWaterAnimHit = 0.2f;
			swimmer.timeLeftArmEntersWaterAnimHit = 0.5f;
			swimmer.timeTurtleEntersWater = 1f;
			swimmer.clipAnimChickenFall = "fall";
			swimmer.boosterParentName = "Spine";

			// Main camera beside the pool, looking across the lanes, ahead of the swimmer; the water
			// follows it.
			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(5f, 2.5f, -12f));
			cameraGO.tag = "MainCamera";
			cameraGO.AddComponent<Camera>().fieldOfView = 40f;
			Kit.Obj("PointRotationFingerRight", cameraGO.transform, new Vector3(2.73f, -1.365f, 10f));
			Kit.Obj("PointRotationFingerLeft", cameraGO.transform, new Vector3(-2.73f, -1.365f, 10f));
			SwimmingCameraFollowsTarget follow = cameraGO.AddComponent<SwimmingCameraFollowsTarget>();
			follow.swimmer = swimmer;
			follow.target = swimmerGO.transform;
			follow.distanceAhead = 3f;
			follow.distanceFromLimitLeft = 5f;
			follow.distanceFromLimitRight = 5f;
			swimmer.cameraFollowsTarget = follow;
			SwimmingWaterManager water = cameraGO.AddComponent<SwimmingWaterManager>();
			water.waterCycleSpeed = 0.01f;

			// The pool: its starting blocks 2.5 m apart, buoys of the first colour 5 m from each wall.
			SwimmingPoolManager pool = Kit.Comp<SwimmingPoolManager>("Pool", null);
			pool.spectatorPrefabNames = new string[] { "SPECTATOR1", "SPECTATOR2" };
			pool.spectatorsInitPosX = 2f;
			pool.poolLimitRight = limitRight.transform;
			pool.distanceBetweenPlots = 2.5f;
			pool.distanceBetweenFlags = 5f;
			pool.distanceBuoyColor1 = 5f;
			pool.buoyColor1 = new Material(Shader.Find("Diffuse"));
			pool.buoyColor2 = new Material(Shader.Find("Diffuse"));
			pool.distanceBetweenOriflammes = 10f;

			// The ghost in the next lane, the medal of the level above its head.
			GameObject ghostGO = Kit.Obj("SwimmingOpponent", null, new Vector3(1.5f, 0f, 2.5f));
			SwimmingOpponent ghost = ghostGO.AddComponent<SwimmingOpponent>();
			ghost.medalsGO = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				ghost.medalsGO[i] = Kit.Obj("Medal" + i, ghostGO.transform, new Vector3(0f, 1.5f, 0f));
				ghost.medalsGO[i].AddComponent<MeshRenderer>();
			}
			ghost.speedRotMedal = 3f;

			SwimmingEvent swimmingEvent = EventKit.Event<SwimmingEvent>("SwimmingEvent", "Spine");
			swimmingEvent.swimmer = swimmer;
			swimmingEvent.pool = pool;
			swimmingEvent.waterBckg = water;
			swimmingEvent.swimmingOpponent = ghost;
			swimmingEvent.cameraFollow = follow;
		}

		// SWIMMING_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "SWIMMER", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "swim", 1f, WrapMode.Loop);
				EventKit.Clip(anim, "jump", 1.5f, WrapMode.Once);
				EventKit.Clip(anim, "hit", 1f, WrapMode.Loop);
				EventKit.Clip(anim, "retract", 1f, WrapMode.Once);
				EventKit.Clip(anim, "victory", 2f, WrapMode.Loop);
				Kit.Obj("Spine", go.transform);
			});
			EventKit.Media(media, "CHICKEN", go => EventKit.Clip(go.AddComponent<Animation>(), "fall", 1f, WrapMode.Once));
			EventKit.Media(media, "WATERSPLASH_DIVE_PARTICLES", go => Kit.Obj("Drops", go.transform).AddComponent<ParticleEmitter>());
			EventKit.Media(media, "POOL_MIDDLE", go =>
			{
				Kit.Obj("BuoyNear", go.transform, new Vector3(0f, 0f, -1.25f)).AddComponent<MeshRenderer>();
				Kit.Obj("BuoyFar", go.transform, new Vector3(0f, 0f, 1.25f)).AddComponent<MeshRenderer>();
			});
			foreach (string name in new string[] { "WATERSPLASH_FRONT", "WATERSPLASH_BACK" })
				EventKit.Media(media, name, go => go.AddComponent<PackedSprite>().animations = new UVAnimation[] { new UVAnimation() });
			foreach (string name in new string[] { "SPECTATOR1", "SPECTATOR2" })
				EventKit.Media(media, name, go => go.AddComponent<PackedSprite>().width = 4f);
			foreach (string name in new string[] { "WATER", "PLOT", "POOL_LEFT", "POOL_RIGHT", "FLAGS", "ORIFLAMME", "PHOTOGRAPHERS", "BOOSTER", "BOOSTER_BULLES" })
				EventKit.Media(media, name, go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "SWIMMING_TIP");

			EventKit.Sounds(media, "MUSIC", "SND_SWIMMING_RIGHTARM", "SND_SWIMMING_LEFTARM", "SND_SWIMMING_DIVE", "SND_SWIMMING_HIT", "CHICKEN_HIT");
		}
	}
}
