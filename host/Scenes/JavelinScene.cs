// Stand-in for the Unity scene "Javelin" (the javelin throw) and its media prefab JAVELIN_MEDIA
// (the asset bundle that EventLoadingScreen loads by the event's media name: not in Resources, the bundle
// downloaded from the game server, stubs/Servers/Media/JAVELIN_MEDIA.unity3d, names it).
// The thrower starts at x = 0 and runs along +x to the foul line at x = 30; the ground is the
// trigger "GROUND" whose top is y = 0. The tuning numbers come from src/Resources/JavelinVariables.xml.
using UnityEngine;

namespace Host
{
	public static class JavelinScene
	{
		public const string SceneName = "Javelin";   // the sceneName of JAVELIN in BootScene
		public const string MediaName = "JAVELIN_MEDIA";   // MediaConfig.xml: JAVELIN_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia, true);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			EventKit.SlideTip(cameraGUI, new Vector2(2f, 2f));
			EventKit.Variables<JavelinVariables>("JAVELIN");

			// Main camera beside the run-up, following the thrower, then the javelin.
			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(0f, 2f, -10f));
			cameraGO.tag = "MainCamera";
			cameraGO.AddComponent<Camera>().fieldOfView = 40f;
			JavelinCameraFollowsTarget follow = cameraGO.AddComponent<JavelinCameraFollowsTarget>();
			follow.distanceAhead = 3f;
			follow.distanceAwayFromJavelin = 20f;
			follow.maxPosY = 15f;

			// The ground: the javelin's trigger meets it, the ray from its trail finds the impact on it.
			BoxCollider ground = Kit.Obj("GROUND", null, new Vector3(100f, -0.5f, 0f)).AddComponent<BoxCollider>();
			ground.isTrigger = true;
			ground.size = new Vector3(300f, 1f, 60f);

			// The javelin, carried in the thrower's hand until the throw: kinematic, its collider a trigger.
			GameObject javelinGO = Kit.Obj("Javelin", null);
			Rigidbody body = javelinGO.AddComponent<Rigidbody>();
			body.isKinematic = true;
			CapsuleCollider shaft = javelinGO.AddComponent<CapsuleCollider>();
			shaft.isTrigger = true;
			shaft.direction = 2;
			shaft.radius = 0.05f;
			shaft.height = 2.6f;
			Javelin javelin = javelinGO.AddComponent<Javelin>();
			javelin.trailRenderer = Kit.Obj("Trail", javelinGO.transform, new Vector3(0f, 0f, -1.2f)).AddComponent<TrailRenderer>();

			GameObject throwerGO = Kit.Obj("Thrower", null);
			JavelinThrower thrower = throwerGO.AddComponent<JavelinThrower>();
			thrower.cameraFollowsTarget = follow;
			thrower.javelin = javelin;
			thrower.clipAnimIdle = "idle";
			thrower.clipAnimStart = "start";
			thrower.refVelocityAnimStart = 3f;
			thrower.clipAnimRun = "run";
			thrower.refVelocityAnimRun = 7f;
			thrower.clipAnimThrow = "throw";
			thrower.clipAnimReaction = "reaction";
			thrower.javelinParentName = "RightHand";
			thrower.distToRunStart = 4f;
			thrower.minDurationCameraStaysOnJavelin = 2f;
			Transform rotatingPoint = Kit.Obj("RotatingPoint", throwerGO.transform, new Vector3(0f, 1.5f, 0f)).transform;

			// The chicken that runs off at the start and waits where the javelin will fall.
			GameObject chickenGO = Kit.Obj("Chicken", null, new Vector3(2f, 0f, 2f));
			JavelinChicken chicken = chickenGO.AddComponent<JavelinChicken>();
			chicken.clipAnimRun = "run";
			chicken.refVelocityAnimRun = 4f;
			chicken.clipAnimJump = "jump";
			chicken.clipAnimEnd = "end";
			chicken.refVelocityAnimEnd = 6f;
			chicken.distToRunStart = 6f;
			chicken.plumes = Kit.Obj("Plumes", chickenGO.transform).AddComponent<ParticleEmitter>();

			// The field: the foul line where the manager stands, arcs every 10 m from 10 m to 100 m,
			// and the objective's arc.
			JavelinThrowerFieldManager field = Kit.Comp<JavelinThrowerFieldManager>("Field", null);
			field.transform.position = new Vector3(30f, 0.01f, 0f);
			field.nQuadsPerSegment = 4;
			field.minNSegments = 6;
			field.maxNSegments = 20;
			field.offsetGlobalPos = 20f;
			field.startRadius = 30f;
			field.deltaRadius = 10f;
			field.nCircles = 10f;
			field.lineThickness = 0.1f;
			field.borderLineElmtLength = 2f;
			field.lineMaterial = new Material(Shader.Find("Diffuse"));
			field.lineMaterialRecord = new Material(Shader.Find("Diffuse"));
			field.finalRotationAroundY = 90f;
			field.fieldNumberPrefab = Engine.Prefab("FIELD_NUMBER", go => Kit.Text("Number", go.transform, null));

			// The stands and fences along the field, recycled ahead of the camera.
			JavelinEnvironmentManager environment = Kit.Comp<JavelinEnvironmentManager>("Environment", null);
			environment.transform.position = new Vector3(0f, 0f, 30f);
			environment.elementWidth = 20f;
			environment.nElementsToDisplay = 8;
			ObjectRecycler recycler = Kit.Comp<ObjectRecycler>("EnvironmentRecycler", null);
			recycler.prefabName = "ENVIRONMENT_ELEMENT";
			recycler.ntotalObjectsAtStart = 8;
			ObjectRecyclerManagement recyclers = Kit.Comp<ObjectRecyclerManagement>("ObjectsRecycler", null);
			recyclers.recyclers = new ObjectRecycler[] { recycler };

			// The sky behind, seen by its own camera, kept at the horizon; a shadow kept above the javelin.
			Kit.Obj("CameraBckg", null, new Vector3(0f, 0f, -10f)).AddComponent<Camera>().orthographic = true;
			Kit.Comp<JavelinBackgroundControler>("Background", null).transform.position = new Vector3(0f, 0f, 300f);
			KeepAboveObject shadow = Kit.Comp<KeepAboveObject>("JavelinShadow", null);
			shadow.transform.position = new Vector3(0f, 5f, 0f);
			shadow.targetName = "Javelin";

			JavelinThrowEvent javelinEvent = EventKit.Event<JavelinThrowEvent>("JavelinThrowEvent", "Spine");
			javelinEvent.thrower = thrower;
			javelinEvent.javelin = javelin;
			javelinEvent.chicken = chicken;
			javelinEvent.field = field;
			javelinEvent.environment = environment;
			javelinEvent.objectsRecyclerManager = recyclers;
			javelinEvent.rotatingPoint = rotatingPoint;
		}

		// JAVELIN_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "THROWER", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "idle", 1f, WrapMode.Loop);
				EventKit.Clip(anim, "start", 1f, WrapMode.Loop);
				EventKit.Clip(anim, "run", 0.7f, WrapMode.Loop);
				EventKit.Clip(anim, "throw", 0.8f, WrapMode.Once);
				EventKit.Clip(anim, "reaction", 1.5f, WrapMode.Once);
				Kit.Obj("Spine", go.transform, new Vector3(0f, 1.3f, 0f));
				// the javelin points forward and 30 degrees up
				Kit.Obj("RightHand", go.transform, new Vector3(0f, 1.8f, 0.3f)).transform.localEulerAngles = new Vector3(-30f, 90f, 0f);
			});
			EventKit.Media(media, "CHICKEN", go =>
			{
				go.AddComponent<MeshRenderer>();
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "run", 0.5f, WrapMode.Loop);
				EventKit.Clip(anim, "jump", 0.6f, WrapMode.Once);
				EventKit.Clip(anim, "end", 0.5f, WrapMode.Loop);
			});
			EventKit.Media(media, "BOOSTER", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "booster", 1f, WrapMode.Loop);
				anim.clip = anim.GetClip("booster");
			});
			EventKit.Media(media, "THROWN_TRAIL", go => go.AddComponent<PackedSprite>());
			foreach (string name in new string[] { "JAVELIN", "ENVIRONMENT_ELEMENT", "BOOSTER_BULLES" })
				EventKit.Media(media, name, go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "JAVELIN_TIP");

			EventKit.Sounds(media, "MUSIC", "IMPACT1", "IMPACT2", "FELINE_ROAR_THROW", "THROWING", "CHICKEN_RUN_AWAY", "CHICKEN_JUMP", "BOOSTER_BEEP");
		}
	}
}
