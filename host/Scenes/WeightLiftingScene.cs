// Stand-in for the Unity scene "WeightLifting" (weightlifting) and its media prefab WEIGHTLIFTING_MEDIA
// (the asset bundle that EventLoadingScreen loads by the event's media name, here from Resources).
// The lifter stands at the origin facing the main camera, the bar 1.2 m high in front of him, at the
// screen's centre. The balance is read from "LifterPhysics", a rigidbody without gravity turned by the
// torques WeightLifter adds about its z axis. The tuning numbers come from src/Resources/WeightLiftingVariables.xml.
using UnityEngine;

namespace Host
{
	public static class WeightLiftingScene
	{
		public const string SceneName = "WeightLifting";   // the sceneName of WEIGHTLIFTING in BootScene
		public const string MediaName = "WEIGHTLIFTING_MEDIA";   // MediaConfig.xml: WEIGHTLIFTING_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			// The tips: a finger going up and down over the bar, a device tilting to and fro.
			EventKit.BackForthTip(cameraGUI);
			TiltDeviceTip tiltTip = Kit.Comp<TiltDeviceTip>("TiltDeviceTip", cameraGUI.transform);
			tiltTip.cameraGUI = cameraGUI;
			tiltTip.toBeTilt = Kit.Obj("Device", tiltTip.transform).transform;
			tiltTip.ampRotTilt = 20f;
			tiltTip.speedRotTilt = 4f;
			// The finger's trail while the bar is lifted: a ribbon mesh.
			GameObject trailGO = Kit.Obj("FingerTrail", null);
			trailGO.AddComponent<MeshFilter>();
			trailGO.AddComponent<MeshRenderer>().material = new Material((Shader)null);
			FingerTrail trail = trailGO.AddComponent<FingerTrail>();
			trail.type = FingerTrail.TYPE.continuous;
			trail.minDistBetween2Points = 0.1f;
			trail.nSegments = 20;
			trail.startWidth = 0.1f;
			trail.lowMaterial = new Material((Shader)null);
			trail.highMaterial = new Material((Shader)null);
			EventKit.Variables<WeightLiftingVariables>("WEIGHTLIFTING");

			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(0f, 1.2f, -6f));
			cameraGO.tag = "MainCamera";
			cameraGO.AddComponent<Camera>().fieldOfView = 40f;

			// The lifter: the finger's height is read against the rotation point, which goes to the bar.
			GameObject lifterGO = Kit.Obj("WeightLifter", null);
			WeightLifter lifter = lifterGO.AddComponent<WeightLifter>();
			lifter.rotationPoint = Kit.Obj("RotationPoint", lifterGO.transform).transform;
			GameObject physicsGO = Kit.Obj("LifterPhysics", lifterGO.transform);
			physicsGO.AddComponent<Rigidbody>().useGravity = false;
			lifter.lifterPhysics = physicsGO.transform;
			lifter.clipAnimStart = "start";
			lifter.clipAnimLift1 = "lift1";
			lifter.clipAnimLift2 = "lift2";
			lifter.clipAnimLift3 = "lift3";
			lifter.clipAnimBalance = "balance";
			lifter.clipAnimBalanceFailLeft = "fail_left";
			lifter.clipAnimBalanceFailRight = "fail_right";
			lifter.clipAnimBalanceVictory = "victory";
			lifter.timeVictoryWeightTouchesGround = 1f;
			lifter.clipAnimSourceForFacialExpressions = "effort";
			lifter.clipAnimFacialMixing = "effort_face";
			lifter.tansformFacialMixing = "Face";
			lifter.sweatParticlesParentName = "Head";
			lifter.rightKneeName = "RightKnee";
			lifter.leftKneeName = "LeftKnee";
			lifter.weightName = "Barbell";
			lifter.bronzeWeightName = "BronzePlates";
			lifter.silverWeightName = "SilverPlates";
			lifter.goldWeightName = "GoldPlates";
			lifter.clipAnimWeightBend = "bend";
			lifter.lifterMaterialParentName = "Body";
			lifter.neckTransfNames.Add("Neck");
			lifter.neckTransfNames.Add("Head");

			WeightLiftingEvent weightLifting = EventKit.Event<WeightLiftingEvent>("WeightLiftingEvent", "Spine");
			weightLifting.lifter = lifter;
			weightLifting.arena = Kit.Comp<WeightLiftingArena>("WeightLiftingArena", null);
		}

		// WEIGHTLIFTING_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "LIFTER", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "start", 2f, WrapMode.Once);
				// the lifts and the balance are poses set by their normalizedTime
				foreach (string pose in new string[] { "lift1", "lift3", "balance" })
					EventKit.Clip(anim, pose, 1f, WrapMode.ClampForever);
				EventKit.Clip(anim, "lift2", 1f, WrapMode.Once);
				EventKit.Clip(anim, "fail_left", 1.5f, WrapMode.ClampForever);
				EventKit.Clip(anim, "fail_right", 1.5f, WrapMode.ClampForever);
				EventKit.Clip(anim, "victory", 2f, WrapMode.ClampForever);
				EventKit.Clip(anim, "effort", 1f, WrapMode.Loop);
				Kit.Obj("Face", go.transform, new Vector3(0f, 1.7f, 0.1f));
				Kit.Obj("Spine", go.transform, new Vector3(0f, 1.2f, 0f));
				Kit.Obj("Neck", go.transform, new Vector3(0f, 1.5f, 0f));
				Kit.Obj("Head", go.transform, new Vector3(0f, 1.65f, 0f));
				Kit.Obj("RightKnee", go.transform, new Vector3(-0.2f, 0.5f, 0f));
				Kit.Obj("LeftKnee", go.transform, new Vector3(0.2f, 0.5f, 0f));
				Kit.Obj("Body", go.transform).AddComponent<MeshRenderer>().material = new Material((Shader)null);
				GameObject bar = Kit.Obj("Barbell", go.transform, new Vector3(0f, 1.2f, 0f));
				Animation bend = bar.AddComponent<Animation>();
				EventKit.Clip(bend, "bend", 1f, WrapMode.Loop);
				bend.playAutomatically = false;
				foreach (string plates in new string[] { "BronzePlates", "SilverPlates", "GoldPlates" })
					Kit.Obj(plates, bar.transform);
			});
			EventKit.Media(media, "SWEAT_PARTICLES", go => go.AddComponent<ParticleEmitter>().maxEmission = 10f);
			foreach (string name in new string[] { "DUST_PARTICLES", "DUST_PARTICLES_LOSE_LEFT", "DUST_PARTICLES_LOSE_RIGHT" })
				EventKit.Media(media, name, go => go.AddComponent<ParticleEmitter>());
			// the balance's timer: a dial of 16 frames
			EventKit.Media(media, "TIMER", go =>
			{
				UVAnimation dial = new UVAnimation();
				dial.name = "timer";
				dial.frames = new Rect[16];
				dial.framerate = 0f;
				go.AddComponent<PackedSprite>().animations = new UVAnimation[] { dial };
			});
			foreach (string name in new string[] { "ARENA", "SPECTATORS", "TRIBUNE_AND_OBJECTS", "BOOSTER", "BOOSTER_BULLES" })
				EventKit.Media(media, name, go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "WEIGHTLIFTING_TIP");

			EventKit.Sounds(media, "MUSIC", "EFFORT1", "EFFORT2", "EFFORT3", "CRIC1", "CRIC2", "BALANCE_UP", "BALANCE_DOWN", "FALL", "WEIGHT_IMPACT");
		}
	}
}
