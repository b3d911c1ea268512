// Stand-in for the Unity scene "PingPong" (table tennis) and its media prefab PINGPONG_MEDIA (the asset
// bundle that EventLoadingScreen loads by the event's media name, here from Resources).
// A 2.74 x 1.525 m table at the origin, its surface at 0.76 m; the player stands behind its near end
// (z -1.9), the opponent behind the far end (z 2 to 3, src/Resources/PingPongVariables.xml); the main
// camera looks over the player's shoulder. The ball flies on the manager's parabolas (no rigidbody);
// a return happens where its collider's bounds meet the racket's box.
using UnityEngine;

namespace Host
{
	public static class PingPongScene
	{
		public const string SceneName = "PingPong";   // the sceneName of PINGPONG in BootScene
		public const string MediaName = "PINGPONG_MEDIA";   // MediaConfig.xml: PINGPONG_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			EventKit.SlideTip(cameraGUI, new Vector2(0f, 2f));
			GameObject lateralGO = Kit.Obj("SlidingLateralContinuousFingerTip", cameraGUI.transform, new Vector3(0f, -4f, 5f));
			SlidingLateralContinuousFingerTip lateral = lateralGO.AddComponent<SlidingLateralContinuousFingerTip>();
			lateral.cameraGUI = cameraGUI;
			lateral.finger = Kit.Obj("LateralFinger", lateralGO.transform).transform;
			lateral.radius = 2f;
			lateral.speed = 4f;
			EventKit.Variables<PingPongVariables>("PINGPONG");

			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(0f, 1.6f, -3.8f));
			cameraGO.tag = "MainCamera";
			cameraGO.transform.localEulerAngles = new Vector3(12f, 0f, 0f);
			cameraGO.AddComponent<Camera>().fieldOfView = 50f;

			// The player: its racket ("Racket" in PONGISTE) is held 0.3 m to its right; the box follows it.
			GameObject playerGO = Kit.Obj("RacketPlayer", null, new Vector3(0f, 0f, -1.9f));
			BoxCollider box = playerGO.AddComponent<BoxCollider>();
			box.center = new Vector3(0.3f, 1.1f, 0f);
			box.size = new Vector3(0.6f, 1f, 0.6f);
			PingPongRacket player = playerGO.AddComponent<PingPongRacket>();
			player.boxCollider = box;
			player.rotationPoint = Kit.Obj("RotationPoint", playerGO.transform, new Vector3(0f, 1f, 0f)).transform;
			player.ampMoveX = 1f;
			player.ampMoveXService = 0.5f;
			player.coefTimeAnimShot = 1f;
			player.racketName = "Racket";
			player.clipAnimLeftIdle = "idle_left";
			player.clipAnimLeftMove = "move_left";
			player.clipAnimLeftServe = "serve_left";
			player.clipAnimLeftShot01 = "shot01_left";
			player.clipAnimLeftShot02 = "shot02_left";
			player.clipAnimRightIdle = "idle_right";
			player.clipAnimRightMove = "move_right";
			player.clipAnimRightServe = "serve_right";
			player.clipAnimRightShot01 = "shot01_right";
			player.clipAnimRightShot02 = "shot02_right";

			// The ball waits for the serve over the racket; its height there is the height of the returns.
			GameObject ballGO = Kit.Obj("Ball", null, new Vector3(0.3f, 1f, -1.75f));
			ballGO.AddComponent<SphereCollider>().radius = 0.02f;
			ballGO.AddComponent<MeshRenderer>();
			PingPongBall ball = ballGO.AddComponent<PingPongBall>();
			ball.localServicePos = new Vector3(0.3f, 1f, 0.15f);
			ball.offsetYWaitingForService = 0.2f;
			ball.trail = Kit.Obj("Trail", ballGO.transform).AddComponent<TrailRenderer>();
			ball.trailMaterialLow = new Material((Shader)null);
			ball.trailMaterialHigh = new Material((Shader)null);
			player.ball = ball;

			GameObject enemyGO = Kit.Obj("RacketEnemy", null, new Vector3(0f, 0f, 2f));
			PingPongRacketEnemy enemy = enemyGO.AddComponent<PingPongRacketEnemy>();
			enemy.ball = ball;
			enemy.racketName = "RacketEnemyGFX";
			enemy.clipAnimIdle = "idle";
			enemy.clipAnimShotFail = "fail";
			enemy.listShootAnims.Add(ShootAnim("forehand", 0.3f));
			enemy.listShootAnims.Add(ShootAnim("backhand", -0.3f));

			// Where the bounces land: the middle of each half of the table, +-0.5 m across, +-0.4 m along.
			PingPongManager manager = Kit.Comp<PingPongManager>("PingPongManager", null);
			manager.targetPlayerSide = Kit.Obj("TargetPlayerSide", null, new Vector3(0f, 0.78f, -0.7f)).transform;
			manager.targetEnemySide = Kit.Obj("TargetEnemySide", null, new Vector3(0f, 0.78f, 0.7f)).transform;
			manager.zoneTarget = new Vector3(0.5f, 0f, 0.4f);
			manager.ball = ball;
			manager.racketPlayer = player;
			manager.racketEnemy = enemy;
			manager.sprTxtScore = Kit.Text("Score", cameraGUI.transform, null);
			manager.coefSpeedServiceAnim = 1f;
			manager.relTimeEffectiveService = 0.5f;

			GameObject eventGO = Kit.Obj("PingPongEvent", null);
			eventGO.AddComponent<AudioSource>();
			PingPongEvent pingPong = eventGO.AddComponent<PingPongEvent>();
			pingPong.racketPlayer = player;
			pingPong.racketEnemy = enemy;
			pingPong.pingPongManager = manager;
			pingPong.sprTxtTimer = Kit.Text("Timer", cameraGUI.transform, null);
			pingPong.bullesParentName = "Spine";
			pingPong.musicManageLoop = true;
			pingPong.musicTimeFadeInOut = 1f;
			pingPong.musicMaxVolume = 1f;
		}

		// An opponent's stroke: its clip, and the ball 1 m high, 0.3 m to the side it is played on.
		static PingPongRacketEnemy.SHOOTANIM ShootAnim(string clip, float x)
		{
			PingPongRacketEnemy.SHOOTANIM shot = new PingPongRacketEnemy.SHOOTANIM();
			shot.clipAnimShotName = clip;
			shot.worldShootBallOffset = new Vector3(x, 1f, 0f);
			shot.relativeAnimTimeEffectiveShot = 0.6f;
			return shot;
		}

		// PINGPONG_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "TABLE", go => go.AddComponent<MeshRenderer>());
			EventKit.Media(media, "ENVIRONMENT", go => { });
			EventKit.Media(media, "PONGISTE", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				foreach (string side in new string[] { "_left", "_right" })
				{
					EventKit.Clip(anim, "idle" + side, 1f, WrapMode.Loop);
					EventKit.Clip(anim, "move" + side, 0.5f, WrapMode.Loop);
					EventKit.Clip(anim, "serve" + side, 1f, WrapMode.Once);
					EventKit.Clip(anim, "shot01" + side, 0.5f, WrapMode.Once);
					EventKit.Clip(anim, "shot02" + side, 0.5f, WrapMode.Once);
				}
				Kit.Obj("Racket", go.transform, new Vector3(0.3f, 1f, 0.1f));
				Kit.Obj("Spine", go.transform, new Vector3(0f, 1.2f, 0f));
			});
			EventKit.Media(media, "PONGISTE_ENEMY", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "idle", 1f, WrapMode.Loop);
				EventKit.Clip(anim, "forehand", 0.8f, WrapMode.Once);
				EventKit.Clip(anim, "backhand", 0.8f, WrapMode.Once);
				EventKit.Clip(anim, "fail", 1f, WrapMode.Once);
				Kit.Obj("RacketEnemyGFX", go.transform, new Vector3(0.3f, 1f, -0.1f));
			});
			// the booster racket: a frying pan
			EventKit.Media(media, "BOOSTER", go => go.AddComponent<MeshRenderer>());
			EventKit.Media(media, "BOOSTER_BULLES", go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "PINGPONG_TIP");

			EventKit.Sounds(media, "MUSIC", "SHOT1", "SHOT2", "BOOSTER_SHOT1", "BOOSTER_SHOT2", "IMPACT", "OPPONENT_SHOT", "OPPONENT_JUMP1", "OPPONENT_JUMP2");
		}
	}
}
