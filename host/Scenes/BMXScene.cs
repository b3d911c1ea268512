// Stand-in for the Unity scene "BMX" and its media prefab BMX_MEDIA (the asset bundle that
// EventLoadingScreen loads by the event's media name, here from Resources).
// The rider is a rigidbody resting on two wheel spheres on the RageSpline landscape "LANDSCAPE",
// which ProceduralLandscapeBMX makes: flat at the start and around the arrival, hills of up to 8 m
// every 15 m between. The tuning numbers come from src/Resources/BMXVariables.xml (650 m to ride).
using UnityEngine;

namespace Host
{
	public static class BMXScene
	{
		public const string SceneName = "BMX";   // the sceneName of BMX in BootScene
		public const string MediaName = "BMX_MEDIA";   // MediaConfig.xml: BMX_MEDIA.unity3d
		static readonly string[] dinosaures = { "DINOSAURE1", "DINOSAURE2" };

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			EventKit.Variables<BMXVariables>("BMX");

			// The tilt tip, shown while the bike flies high in the first 20 s.
			EventKit.ShakeTip(cameraGUI);

			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(5f, 1f, -20f));
			cameraGO.tag = "MainCamera";
			Camera camera = cameraGO.AddComponent<Camera>();

			// The landscape: its mesh and collider mesh from the RageSpline, its name holds "LANDSCAPE".
			GameObject landscapeGO = Kit.Obj("LANDSCAPE", null);
			landscapeGO.AddComponent<RageSpline>();
			Slippery(landscapeGO.AddComponent<MeshCollider>());
			ProceduralLandscapeBMX procedural = landscapeGO.AddComponent<ProceduralLandscapeBMX>();
			procedural.departFlag = Kit.Obj("DepartFlag", null).transform;
			procedural.cam = camera;
			procedural.pointCount = 11;
			procedural.startX = -40f;
			procedural.startX2 = 110f;
			procedural.minY = 0f;
			procedural.maxY = 8f;
			// no overall slope: the points near the arrival are put back at minY
			procedural.curSteepness = 0f;
			procedural.deltaTextureOffsetX = 0.1f;

			GameObject arrivalGO = Kit.Obj("ArrivalFlag", null);
			arrivalGO.AddComponent<BMXArrival>();
			BoxCollider arrival = arrivalGO.AddComponent<BoxCollider>();
			arrival.isTrigger = true;
			arrival.center = new Vector3(0f, 5f, 0f);
			arrival.size = new Vector3(1f, 10f, 4f);
			procedural.arrivalFlag = arrivalGO.transform;

			// The rider: a rigidbody kept in the xy plane, with the frame's box (its name holds "BMXRIDER")
			// and two wheels that slide on the landscape; the biker's body spheres come with the BIKER media.
			GameObject riderGO = Kit.Obj("BMXRider", null, new Vector3(0f, 0.66f, 0f));
			riderGO.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			BoxCollider frame = riderGO.AddComponent<BoxCollider>();
			frame.center = new Vector3(0f, 0.05f, 0f);
			frame.size = new Vector3(1.2f, 0.3f, 0.3f);
			BMXRider rider = riderGO.AddComponent<BMXRider>();
			rider.wheelFront = Wheel("WheelFront", riderGO.transform, 0.55f);
			rider.wheelRear = Wheel("WheelRear", riderGO.transform, -0.55f);
			rider.arrivalFlag = arrivalGO.transform;
			rider.landscape = landscapeGO;
			rider.offsetPosBiker = new Vector3(0f, 0.2f, 0f);
			rider.offsetPosBooster = new Vector3(-0.5f, 0.3f, 0f);
			rider.clipAnimBikerRideFast = "ridefast";
			rider.clipAnimBikerRideSlow = "rideslow";
			rider.clipAnimBikerTrick1 = "trick1";
			rider.clipAnimBikerTrick2 = "trick2";
			rider.clipAnimBikerTrick3 = "trick3";
			rider.clipAnimBikerVictory = "victory";
			rider.clipAnimBikeRide = "ride";

			BMXCameraFollow follow = cameraGO.AddComponent<BMXCameraFollow>();
			follow.target = riderGO.transform;
			follow.refOffsetPosX = 5f;
			follow.lerpOffsetSpeed = 2f;
			follow.maxZPosAmp = 10f;
			rider.cameraFollow = follow;

			// The ghost rides the objective's pace just behind; it shows the level's medal.
			GameObject opponentGO = Kit.Obj("BmxOpponent", null, new Vector3(0f, 0.25f, 1f));
			BmxOpponent opponent = opponentGO.AddComponent<BmxOpponent>();
			opponent.landscape = landscapeGO;
			opponent.medalsGO = new GameObject[] {
				Kit.Obj("OpponentBronze", opponentGO.transform, new Vector3(0f, 2f, 0f)),
				Kit.Obj("OpponentSilver", opponentGO.transform, new Vector3(0f, 2f, 0f)),
				Kit.Obj("OpponentGold", opponentGO.transform, new Vector3(0f, 2f, 0f)),
			};
			opponent.speedRotMedal = 90f;

			// The scenery: fences every 20 m and dinosaur bones under the ground, recycled ahead.
			GameObject recyclersGO = Kit.Obj("ObjectsRecycler", null);
			ObjectRecyclerManagement recyclers = recyclersGO.AddComponent<ObjectRecyclerManagement>();
			recyclers.recyclers = new ObjectRecycler[] { Recycler(recyclersGO, "ENVIRONMENT_ELEMENT", 5), Recycler(recyclersGO, dinosaures[0], 3), Recycler(recyclersGO, dinosaures[1], 3) };
			BMXEnvironmentManager environment = Kit.Comp<BMXEnvironmentManager>("Environment", null);
			environment.elementWidth = 20f;
			environment.nElementsToDisplay = 5;
			BMXDinosaureManager dinos = Kit.Comp<BMXDinosaureManager>("Dinosaures", null);
			dinos.dinosaurePrefabNames = dinosaures;
			dinos.nDinosaures = 5;
			dinos.landscape = landscapeGO;

			BMXEvent bmx = EventKit.Event<BMXEvent>("BMXEvent", "Spine");
			bmx.rider = rider;
			bmx.environment = environment;
			bmx.dinosaureManager = dinos;
			bmx.objectsRecyclerManager = recyclers;
			bmx.bmxOpponent = opponent;
			opponent.bmxEvent = bmx;
		}

		// A wheel: a sphere of 0.35 m.
		static SphereCollider Wheel(string name, Transform rider, float x)
		{
			SphereCollider wheel = Kit.Comp<SphereCollider>(name, rider);
			wheel.transform.localPosition = new Vector3(x, -0.3f, 0f);
			wheel.radius = 0.35f;
			Slippery(wheel);
			return wheel;
		}

		// The wheels slide on the landscape without friction: the bike's speed is BMXRider's force alone.
		static void Slippery(Collider collider)
		{
			collider.material.dynamicFriction = 0f;
			collider.material.staticFriction = 0f;
		}

		static ObjectRecycler Recycler(GameObject go, string prefabName, int count)
		{
			ObjectRecycler recycler = go.AddComponent<ObjectRecycler>();
			recycler.prefabName = prefabName;
			recycler.ntotalObjectsAtStart = count;
			return recycler;
		}

		// BMX_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "BIKER", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "ridefast", 0.5f, WrapMode.Loop);
				EventKit.Clip(anim, "rideslow", 0.8f, WrapMode.Loop);
				EventKit.Clip(anim, "trick1", 1f, WrapMode.Once);
				EventKit.Clip(anim, "trick2", 1f, WrapMode.Once);
				EventKit.Clip(anim, "trick3", 1f, WrapMode.Once);
				EventKit.Clip(anim, "victory", 2f, WrapMode.Once);
				go.AddComponent<SkinnedMeshRenderer>();
				go.AddComponent<ParticleEmitter>();
				Kit.Obj("Spine", go.transform, new Vector3(0f, 0.8f, 0f));
				// the body: the torso and the head touching the landscape are a fall
				SphereCollider torso = Kit.Comp<SphereCollider>("Torso", go.transform);
				torso.transform.localPosition = new Vector3(0f, 0.7f, 0f);
				torso.radius = 0.3f;
				SphereCollider head = Kit.Comp<SphereCollider>("Head", go.transform);
				head.transform.localPosition = new Vector3(0f, 1.3f, 0f);
				head.radius = 0.25f;
			});
			EventKit.Media(media, "BIKE", go =>
			{
				EventKit.Clip(go.AddComponent<Animation>(), "ride", 0.5f, WrapMode.Loop);
				go.AddComponent<SkinnedMeshRenderer>();
			});
			EventKit.Media(media, "BOOSTER", go => { go.AddComponent<MeshRenderer>(); go.AddComponent<AudioSource>(); });
			EventKit.Media(media, "DUST_PARTICLES", go =>
			{
				go.AddComponent<ParticleEmitter>();
				Kit.Obj("Dust", go.transform).AddComponent<ParticleEmitter>();
			});
			foreach (string name in new string[] { "BIKE_SMOKE", "ENVIRONMENT_ELEMENT", "BOOSTER_BULLES", dinosaures[0], dinosaures[1] })
				EventKit.Media(media, name, go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "BMX_TIP");

			EventKit.Sounds(media, "MUSIC", "MOTORBIKE", "CROWD", "JUMP_WIND", "FALLING");
		}
	}
}
