// Stand-in for the Unity scene "PoleVault" (the pole vault) and its media prefab POLEVAULT_MEDIA (the
// asset bundle that EventLoadingScreen loads by the event's media name, here from Resources).
// The jumper runs along +x from x = -16 to 0 carrying the pole, whose tip goes 3.5 m ahead of him at the
// ground; the pole (4.5 m, along its local y) then turns about its tip, the jumper hanging 1.2 m under
// its top. The bar lies along z on two pegs between the pillars at distanceBar; the pit's mat
// ("PitCollider", 0.8 m high) and the ground ("PlaneCollider", top y = 0) end the jump. The main camera
// looks along +z. The jumper's body is a ball of 0.4 m (70 kg), the bar a rod of 2 kg that he can knock
// off. The tuning numbers come from src/Resources/PoleVaultVariables.xml.
using UnityEngine;

namespace Host
{
	public static class PoleVaultScene
	{
		public const string SceneName = "PoleVault";   // the sceneName of POLEVAULT in BootScene
		public const string MediaName = "POLEVAULT_MEDIA";   // MediaConfig.xml: POLEVAULT_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			EventKit.SlideTip(cameraGUI, new Vector2(-2f, -2f));
			EventKit.Variables<PoleVaultVariables>("POLEVAULT");

			// The ground; the pit's mat comes with the pit (media PIT).
			BoxCollider ground = Kit.Obj("PlaneCollider", null, new Vector3(0f, -0.5f, 0f)).AddComponent<BoxCollider>();
			ground.size = new Vector3(200f, 1f, 20f);

			// The jumper: his body (the collider the finger grabs and the success trigger knows by name) and a
			// rigidbody, kinematic until he leaves the pole. The pole's tip is held at the pivot ahead of him.
			GameObject jumperGO = Kit.Obj("JumperCollider", null, new Vector3(-16f, 1f, 0f));
			jumperGO.AddComponent<SphereCollider>().radius = 0.4f;
			Rigidbody body = jumperGO.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.mass = 70f;
			PoleVaultJumper jumper = jumperGO.AddComponent<PoleVaultJumper>();
			jumper.cameraGUI = cameraGUI;
			jumper.centerPoint = Kit.Obj("CenterPoint", jumperGO.transform, Vector3.zero).transform;
			jumper.rotationPoint = jumper.centerPoint;
			jumper.clipAnimRun = "run";
			jumper.refVelocityAnimRun = 8f;
			jumper.clipAnimBend = "bend";
			jumper.clipAnimFly = "fly";
			jumper.clipAnimReception = "reception";
			jumper.shadow = Kit.Obj("JumperShadow", null, new Vector3(-16f, 0.01f, 0f)).transform;
			jumper.trail = Kit.Obj("Trail", jumperGO.transform, Vector3.zero).AddComponent<TrailRenderer>();
			jumper.fingerWave = Kit.Obj("FingerWave", cameraGUI.transform);
			jumper.boneLegLeftName = "LegLeft";
			jumper.boneLegRightName = "LegRight";
			jumper.boneTibiaLeftName = "TibiaLeft";
			jumper.boneTibiaRightName = "TibiaRight";
			jumper.boneArmsName = "Arms";
			Kit.Obj("PivotPoleOnJumper", jumperGO.transform, new Vector3(3.5f, -1f, 0f));

			// The pole: kinematic, its collider a trigger until it falls; the jumper hangs at its top.
			GameObject poleGO = Kit.Obj("Pole", null, new Vector3(-12.5f, 0f, 0f));
			poleGO.transform.localEulerAngles = new Vector3(0f, 0f, 60f);
			poleGO.AddComponent<Rigidbody>().isKinematic = true;
			CapsuleCollider shaft = poleGO.AddComponent<CapsuleCollider>();
			shaft.isTrigger = true;
			shaft.center = new Vector3(0f, 2.25f, 0f);
			shaft.height = 4.5f;
			shaft.radius = 0.03f;
			PoleVaultPole pole = poleGO.AddComponent<PoleVaultPole>();
			pole.clipAnimBend = "bend";
			pole.clipAnimOscillate = "oscillate";
			pole.boosterAtomParent = "AtomParent";
			pole.boosterMaterialCyclingSpeed = 0.5f;
			pole.boosterAtomGOPrefab = Engine.Prefab("POLE_BOOSTER_ATOM", go =>
			{
				PoleVaultPoleBoosterAtom atom = go.AddComponent<PoleVaultPoleBoosterAtom>();
				atom.amplitude = 0.1f;
				atom.speed = 4f;
			});
			Kit.Obj("PivotJumperOnPole", poleGO.transform, new Vector3(0f, 4.5f, 0f));

			// Main camera beside the runway, still until the jump, then following the jumper.
			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(2f, 3f, -15f));
			cameraGO.tag = "MainCamera";
			cameraGO.AddComponent<Camera>().fieldOfView = 40f;
			PolevaultCameraFollowsTarget follow = cameraGO.AddComponent<PolevaultCameraFollowsTarget>();
			follow.target = jumperGO.transform;
			follow.maxPos = new Vector2(8f, 6f);

			PoleVaultManager manager = Kit.Comp<PoleVaultManager>("PoleVaultManager", null);
			manager.music = manager.gameObject.AddComponent<AudioSource>();
			manager.pole = pole;
			manager.jumper = jumper;
			manager.cameraFollow = follow;
			manager.pivotPoleOnJumperName = "PivotPoleOnJumper";
			manager.poleLocalRot = new Vector3(0f, 0f, 60f);
			manager.pivotJumperOnPoleName = "PivotJumperOnPole";
			manager.jumperStartLocalPosOnPole = new Vector3(0f, -1.2f, 0f);
			manager.durationLeftToShowTimer = 3f;

			// The bar (4.6 m along z) on its pegs, the pillars (scaled to the bar's height) and, above the
			// bar, the trigger that a jump over it crosses.
			PoleVaultBarManager bars = Kit.Comp<PoleVaultBarManager>("PoleVaultBarManager", null);
			GameObject barGO = Kit.Obj("Bar", null, new Vector3(4.3f, 4.525f, 0f));
			Rigidbody barBody = barGO.AddComponent<Rigidbody>();
			barBody.isKinematic = true;
			barBody.mass = 2f;
			CapsuleCollider barShape = barGO.AddComponent<CapsuleCollider>();
			barShape.direction = 2;
			barShape.radius = 0.025f;
			barShape.height = 4.6f;
			barGO.AddComponent<PoleVaultBar>();
			bars.bar = barGO.transform;
			bars.virtualBar = Kit.Obj("VirtualBar", null).transform;
			bars.barSupports = Kit.Obj("BarSupports", null, new Vector3(4.3f, 4.5f, 0f)).transform;
			foreach (float z in new float[] { -2.2f, 2.2f })
				Kit.Obj("Peg", bars.barSupports, new Vector3(0f, -0.05f, z)).AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.3f);
			bars.pillars = Kit.Obj("Pillars", null, new Vector3(4.3f, 0f, 0f)).transform;
			foreach (float z in new float[] { -2.6f, 2.6f })
				Kit.Obj("PillarCollider", bars.pillars, new Vector3(0f, 0.5f, z)).AddComponent<BoxCollider>().size = new Vector3(0.1f, 1f, 0.1f);
			bars.offsetPosBarOnSupports = new Vector3(0f, 0.025f, 0f);
			bars.offsetPosPit = new Vector3(3f, 0f, 0f);
			bars.offsetPosColliderSuccess = new Vector3(0f, 3.05f, 0f);
			GameObject successGO = Kit.Obj("SuccessTrigger", null, new Vector3(4.3f, 7.575f, 0f));
			BoxCollider success = successGO.AddComponent<BoxCollider>();
			success.isTrigger = true;
			success.size = new Vector3(0.1f, 6f, 6f);
			successGO.AddComponent<PoleVaultSuccessCollider>();
			bars.colliderSuccess = successGO.transform;

			PoleVaultEvent poleVaultEvent = EventKit.Event<PoleVaultEvent>("PoleVaultEvent", "Spine");
			poleVaultEvent.poleVaultManager = manager;
			poleVaultEvent.barManager = bars;
		}

		// POLEVAULT_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "JUMPER", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "run", 2f, WrapMode.Once);
				EventKit.Clip(anim, "bend", 1f, WrapMode.ClampForever);
				EventKit.Clip(anim, "fly", 1f, WrapMode.Loop);
				EventKit.Clip(anim, "reception", 1f, WrapMode.Once);
				Kit.Obj("Spine", go.transform, new Vector3(0f, 0.3f, 0f));
				Kit.Obj("Arms", go.transform, new Vector3(0f, 0.8f, 0f));
				foreach (float x in new float[] { -0.15f, 0.15f })
				{
					string side = x < 0f ? "Left" : "Right";
					Kit.Obj("Leg" + side, go.transform, new Vector3(x, -0.2f, 0f));
					Kit.Obj("Tibia" + side, go.transform, new Vector3(x, -0.6f, 0f));
				}
			});
			EventKit.Media(media, "POLE", PoleClips);
			EventKit.Media(media, "BOOSTER", go =>
			{
				PoleClips(go);
				go.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
				Kit.Obj("AtomParent", go.transform, new Vector3(0f, 4.4f, 0f));
			});
			EventKit.Media(media, "PIT", go =>
			{
				go.AddComponent<MeshRenderer>();
				BoxCollider mat = Kit.Obj("PitCollider", go.transform, new Vector3(0f, 0.4f, 0f)).AddComponent<BoxCollider>();
				mat.size = new Vector3(6f, 0.8f, 6f);
			});
			EventKit.Media(media, "DUST_PARTICLES", go =>
			{
				go.AddComponent<ParticleEmitter>();
				Kit.Obj("Dust", go.transform).AddComponent<ParticleEmitter>();
			});
			foreach (string name in new string[] { "ATOM", "PILLAR", "IMPACT_HOLE", "BOOSTER_BULLES" })
				EventKit.Media(media, name, go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "POLEVAULT_TIP");

			EventKit.Sounds(media, "MUSIC", "MUSIC_START", "MUSIC_LOOP", "RISING", "THROWING", "STRETCHING", "IMPACT1", "IMPACT2");
		}

		// the pole's bend, a pose set by its normalizedTime, and its swing once straight
		static void PoleClips(GameObject go)
		{
			Animation anim = go.AddComponent<Animation>();
			EventKit.Clip(anim, "bend", 1f, WrapMode.ClampForever);
			EventKit.Clip(anim, "oscillate", 1f, WrapMode.Once);
		}
	}
}
