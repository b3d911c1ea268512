// Stand-in for the Unity scene "Skeet" (skeet shooting) and its media prefab SKEET_MEDIA (the asset
// bundle that EventLoadingScreen loads by the event's media name, here from Resources).
// The clays fly in CameraGUI's plane z = 0 (orthographic, 10 units half-height: 32 pixels a unit on
// 960x640, the origin at the screen's centre): one every 2 s from 18 units left or right, 3 units at
// most above or below the middle, at 14 to 17 units/s and 30 to 50 degrees, under gravity; a tap
// shoots at its point and breaks the clays within 1.5 units. 25 cartridges a round.
using UnityEngine;

namespace Host
{
	public static class SkeetScene
	{
		public const string SceneName = "Skeet";   // the sceneName of SKEET in BootScene
		public const string MediaName = "SKEET_MEDIA";   // MediaConfig.xml: SKEET_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			EventKit.Start();
			EventKit.Variables<SkeetVariables>("SKEET");

			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(0f, 1.6f, -3f));
			cameraGO.tag = "MainCamera";
			cameraGO.AddComponent<Camera>();

			// The shooter: his graphics ("SHOOTER", the rifle in its hands) come from the media.
			SkeetShooter shooter = Kit.Comp<SkeetShooter>("SkeetShooter", null);
			shooter.nStartAmmos = 25;
			shooter.viseurGOPrefab = Engine.Prefab("Viseur", go => go.AddComponent<MeshRenderer>());
			shooter.rifleParentName = "RightHand";

			// The clay: a rigidbody that the thrower launches.
			SkeetThrower thrower = Kit.Comp<SkeetThrower>("SkeetThrower", null);
			thrower.skeetGOPrefab = Engine.Prefab("Skeet", go =>
			{
				go.AddComponent<MeshRenderer>();
				go.AddComponent<Rigidbody>();
			});
			thrower.minSkeetSpeed = 14f;
			thrower.maxSkeetSpeed = 17f;
			thrower.minSkeetSpeedAngle = 30f;
			thrower.maxSkeetSpeedAngle = 50f;
			thrower.skeetStartPosRelAmpY = 0.3f;
			thrower.timeBetweenTwoSkeets = 2f;
			thrower.distanceShot = 1.5f;

			SkeetEvent skeetEvent = EventKit.Event<SkeetEvent>("SkeetEvent", "Spine");
			skeetEvent.shooter = shooter;
			skeetEvent.thrower = thrower;
		}

		// SKEET_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "SHOOTER", go =>
			{
				Kit.Obj("Spine", go.transform, new Vector3(0f, 1.2f, 0f));
				Kit.Obj("RightHand", go.transform, new Vector3(0.3f, 1.4f, 0.3f));
			});
			EventKit.Media(media, "RIFLE", go => go.AddComponent<MeshRenderer>());
			// the booster rifle
			EventKit.Media(media, "BOOSTER", go => go.AddComponent<MeshRenderer>());
			EventKit.Media(media, "BOOSTER_BULLES", go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "SKEET_TIP");
			EventKit.Sounds(media, "MUSIC");
		}
	}
}
