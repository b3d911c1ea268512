// Stand-in for the Unity scene "HammerThrow" (the hammer throw) and its media prefab HAMMERTHROW_MEDIA
// (the asset bundle that EventLoadingScreen loads by the event's media name, here from Resources).
// The throwing circle's centre is the world origin and the sector opens along +x, as
// HammerThrowerFieldManager.ContainsPoint and the thrower's drift along +x take them. The thrower starts
// 1 m behind the centre, back to the field, and holds the hammer 1.5 m in front of him, 1 m high.
// The tuning numbers come from src/Resources/HammerThrowVariables.xml.
using UnityEngine;

namespace Host
{
	public static class HammerThrowScene
	{
		public const string SceneName = "HammerThrow";   // the sceneName of HAMMERTHROW in BootScene
		public const string MediaName = "HAMMERTHROW_MEDIA";   // MediaConfig.xml: HAMMERTHROW_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			// The tip drawing circles around the thrower while he hardly turns.
			EventKit.RotatingTip(cameraGUI);
			EventKit.Variables<HammerThrowVariables>("HAMMERTHROW");

			// The field: its top at y = 0; the hammer's landing ends the throw.
			BoxCollider ground = Kit.Obj("GROUND", null, new Vector3(50f, -1f, 0f)).AddComponent<BoxCollider>();
			ground.size = new Vector3(300f, 2f, 300f);

			GameObject throwerGO = Kit.Obj("Thrower", null, new Vector3(-1f, 0f, 0f));
			throwerGO.transform.eulerAngles = new Vector3(0f, 270f, 0f);
			HammerThrower thrower = throwerGO.AddComponent<HammerThrower>();
			thrower.startPosTransf = Kit.Obj("ThrowerStart", null, new Vector3(-1f, 0f, 0f)).transform;
			thrower.endPosTransf = Kit.Obj("ThrowerEnd", null, new Vector3(1f, 0f, 0f)).transform;
			thrower.rotationPoint = Kit.Obj("RotationPoint", throwerGO.transform, new Vector3(0f, 1f, 0f)).transform;
			thrower.clipAnimStart = "start";
			thrower.clipAnimTurn1 = "turn1";
			thrower.clipAnimTurn2 = "turn2";
			thrower.clipAnimThrow = "throw";
			thrower.clipAnimSleep = "sleep";
			thrower.sweatParticlesParentName = "Head";
			// The halo at his feet turns the way the finger must go; its arrow floats above it.
			GameObject haloGO = Kit.Obj("Halo", throwerGO.transform, new Vector3(0f, 0.05f, 0f));
			HaloRotateAroundAxis halo = haloGO.AddComponent<HaloRotateAroundAxis>();
			halo.axis = Vector3.up;
			halo.rotSpeed = Mathf.PI;
			halo.arrow = Kit.Obj("HaloArrow", haloGO.transform).transform;
			halo.arrowLocalPos = new Vector3(0f, 2.2f, 0f);
			halo.arrowLocalEuler = new Vector3(90f, 0f, 0f);

			// The hammer (its ball at its origin): held by the thrower's hand, then a rigidbody in flight.
			GameObject hammerGO = Kit.Obj("Hammer", null);
			Rigidbody body = hammerGO.AddComponent<Rigidbody>();
			body.isKinematic = true;
			hammerGO.AddComponent<SphereCollider>().radius = 0.1f;
			HammerThrowerHammer hammer = hammerGO.AddComponent<HammerThrowerHammer>();
			hammer.clipAnimOscillate = "oscillate";
			hammer.clipAnimHit = "hit";
			hammer.hammerParentName = "HAMMER_HAND";
			hammer.BouletName = "Boulet";
			Kit.Obj("Boulet", hammerGO.transform);
			hammer.trail = Kit.Obj("Trail", hammerGO.transform).AddComponent<TrailRenderer>();
			hammer.refPosForPerformance = Vector3.zero;
			thrower.hammer = hammer;

			// Main camera behind the circle, looking down the field; it follows the hammer in flight.
			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(-9f, 4f, 0f));
			cameraGO.tag = "MainCamera";
			cameraGO.transform.LookAt(new Vector3(0f, 1f, 0f));
			cameraGO.AddComponent<Camera>().fieldOfView = 40f;
			HammerThrowCameraFollowsTarget follow = cameraGO.AddComponent<HammerThrowCameraFollowsTarget>();
			follow.targetName = "Hammer";
			thrower.cameraFollow = follow;

			// The sector's lines: arcs every 10 m from 10 m to 90 m, dashed border lines.
			HammerThrowerFieldManager field = Kit.Comp<HammerThrowerFieldManager>("Field", null);
			field.nQuadsPerSegment = 4;
			field.minNSegments = 8;
			field.maxNSegments = 24;
			field.startRadius = 10f;
			field.deltaRadius = 10f;
			field.nCircles = 9;
			field.lineThickness = 0.1f;
			field.borderLineElmtLength = 2f;
			field.lineMaterial = new Material(Shader.Find("Diffuse"));

			GameObject eventGO = Kit.Obj("HammerThrowEvent", null);
			eventGO.AddComponent<AudioSource>();
			HammerThrowEvent hammerEvent = eventGO.AddComponent<HammerThrowEvent>();
			hammerEvent.field = field;
			hammerEvent.hammerThrower = thrower;
			hammerEvent.hammer = hammer;
			hammerEvent.bullesParentName = "Spine";
			hammerEvent.musicManageLoop = true;
			hammerEvent.musicTimeFadeInOut = 1f;
			hammerEvent.musicMaxVolume = 1f;
		}

		// HAMMERTHROW_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "THROWER", go =>
			{
				GameObject body = Kit.Obj("ThrowerBody", go.transform);
				Animation anim = body.AddComponent<Animation>();
				EventKit.Clip(anim, "start", 2f, WrapMode.Once);
				EventKit.Clip(anim, "turn1", 1f, WrapMode.Once);
				EventKit.Clip(anim, "turn2", 0.5f, WrapMode.Once);
				EventKit.Clip(anim, "throw", 1f, WrapMode.Once);
				EventKit.Clip(anim, "sleep", 2f, WrapMode.Loop);
				Kit.Obj("HAMMER_HAND", body.transform, new Vector3(0f, 1f, 1.5f));
				Kit.Obj("Spine", body.transform, new Vector3(0f, 1.3f, 0f));
				Kit.Obj("Head", body.transform, new Vector3(0f, 1.7f, 0f));
			});
			EventKit.Media(media, "SWEAT_PARTICLES", go => go.AddComponent<ParticleEmitter>().maxEmission = 10f);
			EventKit.Media(media, "HAMMER", go => HammerClips(go.AddComponent<Animation>()));
			EventKit.Media(media, "BOOSTER", go => HammerClips(go.AddComponent<Animation>()));
			EventKit.Media(media, "MOLE_AND_HOLE", go =>
			{
				Animation anim = Kit.Obj("Mole", go.transform).AddComponent<Animation>();
				EventKit.Clip(anim, "mole", 1f, WrapMode.Once);
				anim.clip = anim["mole"].clip;
			});
			EventKit.Media(media, "DUST", go => go.AddComponent<ParticleEmitter>());
			foreach (string name in new string[] { "DEFLATED_FROG", "MOLE_HOLE", "FIELD_NET", "BOOSTER_BULLES" })
				EventKit.Media(media, name, go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "HAMMERTHROW_TIP");

			EventKit.Sounds(media, "MUSIC", "START_EARS", "ROTATING_SPEED1", "ROTATING_SPEED2", "ROTATING_SPEED3", "ROTATING_END",
				"ROTATING_CYCLE", "THROWING", "FROG_IMPACT", "WEIGHT_IMPACT");
		}

		static void HammerClips(Animation anim)
		{
			EventKit.Clip(anim, "oscillate", 1f, WrapMode.Loop);
			EventKit.Clip(anim, "hit", 0.5f, WrapMode.Once);
		}
	}
}
