// Stand-in for the Unity scene "Boxing" (the boxing event) and its media prefab BOXE_MEDIA (the asset
// bundle that EventLoadingScreen loads by the event's media name, here from Resources).
// The player sees the opponent from 1.8 m; his gloves are 1 m in front of the camera. The tuning numbers
// (zone and glove sizes, attack lengths, idle times, points) come from src/Resources/BoxeVariables.xml;
// the attacks' wind-up and hit windows and the clip lengths are the scene's and the media's.
using UnityEngine;

namespace Host
{
	public static class BoxingScene
	{
		public const string SceneName = "Boxing";   // the sceneName of BOXE in BootScene
		public const string MediaName = "BOXE_MEDIA";   // MediaConfig.xml: BOXE_MEDIA.unity3d

		public static void Register()
		{
			EventKit.Register(SceneName, Build, MediaName, BuildMedia);
		}

		public static void Build()
		{
			Camera cameraGUI = EventKit.Start();
			Transform gui = cameraGUI.transform;
			EventKit.TapTip(cameraGUI);
			EventKit.SlideTip(cameraGUI, new Vector2(0f, 2f));
			EventKit.Variables<BoxeVariables>("BOXE");

			// The photographers' flashes: a recycler of "FLASH" media.
			ObjectRecyclerManagement recyclers = Kit.Comp<ObjectRecyclerManagement>("ObjectRecyclerManagement", null);
			ObjectRecycler flashes = Kit.Comp<ObjectRecycler>("FlashRecycler", recyclers.transform);
			flashes.prefabName = "FLASH";
			flashes.ntotalObjectsAtStart = 5;
			recyclers.recyclers = new ObjectRecycler[] { flashes };

			// Main camera: the player's eyes, facing the opponent; its image effect is taken off on mobiles.
			GameObject cameraGO = Kit.Obj("Main Camera", null, new Vector3(0f, 1.6f, -1.8f));
			cameraGO.tag = "MainCamera";
			cameraGO.AddComponent<Camera>();
			cameraGO.AddComponent<AntialiasingAsPostEffect>();
			cameraGO.AddComponent<CameraManageImageEffects>();

			// The player: his own body (seen from behind at the start) and his two gloves.
			Boxer boxer = Kit.Comp<Boxer>("Boxer", null);
			boxer.transform.position = new Vector3(0f, 0f, -1.3f);
			boxer.leftGlove = Glove("LeftGlove", Boxer.SIDE.left);
			boxer.rightGlove = Glove("RightGlove", Boxer.SIDE.right);
			boxer.distCameraGloves = 1f;
			boxer.clipAnimIdle = "idle";
			boxer.clipAnimHit = "hit";
			boxer.clipAnimFailKO = "ko";
			boxer.clipAnimLeftHook = "lefthook";
			boxer.clipAnimRightHook = "righthook";
			boxer.clipAnimVictory = "victory";
			boxer.hitMaterialParentName = "BoxerBody";
			boxer.boxerGfxLeftGloveGOName = "BoxerLeftGlove";
			boxer.boxerGfxRightGloveGOName = "BoxerRightGlove";
			// Where the opponent's punches land (screen-relative): 0 left of the face, 1 right, 2 face, 3 chin.
			foreach (Vector2 pos in new Vector2[] { new Vector2(0.35f, 0.55f), new Vector2(0.65f, 0.55f), new Vector2(0.5f, 0.55f), new Vector2(0.5f, 0.3f) })
			{
				Boxer.HIT_ZONE zone = new Boxer.HIT_ZONE();
				zone.refRelPos = pos;
				boxer.hitZones.Add(zone);
			}

			// The opponent: his attacks (clip, wind-up before the hit, zone, camera move when it lands).
			BoxerOpponent opponent = Kit.Comp<BoxerOpponent>("BoxerOpponent", null);
			opponent.listAttacks.Add(Attack("BoxingDirect", 0.6f, 2, "CameraMoveBack"));
			opponent.listAttacks.Add(Attack("BoxingLeftHook", 0.7f, 1, "CameraMoveLeft"));
			opponent.listAttacks.Add(Attack("BoxingRightHook", 0.7f, 0, "CameraMoveRight"));
			BoxerOpponent.ATTACK_ANIM uppercut = Attack("BoxingUppercut", 0.9f, 3, "CameraMoveUp");
			uppercut.canBeBoxedWhileAttacking = true;   // open from 0.2 to 0.7 s of its wind-up
			uppercut.hitStart = 0.2f;
			uppercut.hitLength = 0.5f;
			opponent.listAttacks.Add(uppercut);
			opponent.boxerHeadSphereColliderName = "Head";
			opponent.headName = "Head";
			opponent.refTapPointName = "RefTapPoint";
			opponent.clipAnimIdle = "Idle";
			opponent.clipAnimHitFromRight = "HitFromRight";
			opponent.clipAnimHitFromLeft = "HitFromLeft";
			opponent.clipAnimHitBreathlessFromRight = "HitBreathlessFromRight";
			opponent.clipAnimHitBreathlessFromLeft = "HitBreathlessFromLeft";
			opponent.clipAnimBreathlessIdle = "BreathlessIdle";
			opponent.clipAnimStunIdle = "StunIdle";
			opponent.clipAnimStunHitFromRight = "StunHitFromRight";
			opponent.clipAnimStunHitFromLeft = "StunHitFromLeft";
			opponent.clipAnimKO = "KO";
			opponent.clipAnimVictory = "Victory";
			opponent.rightGloveName = "OpponentRightGlove";
			opponent.leftGloveName = "OpponentLeftGlove";
			opponent.gloveMaterials = new Material[] { Material("GloveBronze"), Material("GloveSilver"), Material("GloveGold") };
			opponent.boxerOppGfxLocalEuler = new Vector3(0f, 180f, 0f);
			opponent.hitMaterialParentName = "OpponentBody";
			opponent.birdRefPosName1 = "BirdsRef1";
			opponent.birdRefPosName2 = "BirdsRef2";
			opponent.birdRadius = 0.2f;
			opponent.birdN = 3;
			opponent.birdRotSpeed = 180f;

			// The close-up view, that goes to the opponent's head once his graphics are there.
			GameObject closeUpGO = Kit.Obj("CameraCloseUp", opponent.transform);
			CameraCloseUp closeUp = closeUpGO.AddComponent<CameraCloseUp>();
			closeUp.bckgRenderer = Kit.Obj("CloseUpBackground", closeUpGO.transform).AddComponent<MeshRenderer>();
			closeUp.bckgRenderer.material = Material("CloseUpBackground");
			closeUp.bckgColor = Color.black;
			closeUp.parentName = "Head";
			closeUp.localPos = new Vector3(0f, 0f, 0.5f);
			closeUp.localEuler = new Vector3(0f, 180f, 0f);

			BoxeManager manager = Kit.Comp<BoxeManager>("BoxeManager", null);
			manager.boxer = boxer;
			manager.opponent = opponent;
			manager.sprTxtScorePlayer = Score("ScorePlayer", gui, -6f);
			manager.sprTxtScoreOpponent = Score("ScoreOpponent", gui, 6f);
			manager.eulerAngleMoveWhenHitLeft = new Vector3(0f, -10f, 0f);
			manager.eulerAngleMoveWhenHitRight = new Vector3(0f, 10f, 0f);
			manager.eulerAngleMoveWhenHitUp = new Vector3(-10f, 0f, 0f);
			manager.eulerAngleMoveWhenHitDown = new Vector3(10f, 0f, 0f);

			// The crowd behind the opponent, where the flashes go off.
			FlashManager flash = Kit.Comp<FlashManager>("FlashManager", null);
			flash.transform.position = new Vector3(0f, 3f, 6f);
			flash.flashSpots = new Transform[] {
				Kit.Obj("FlashSpot1", flash.transform, new Vector3(-4f, 0f, 0f)).transform,
				Kit.Obj("FlashSpot2", flash.transform, new Vector3(0f, 1f, 0f)).transform,
				Kit.Obj("FlashSpot3", flash.transform, new Vector3(4f, 0f, 0f)).transform,
			};
			flash.targetName = "Main Camera";
			flash.distancePlayFlash = 20f;

			BoxeEvent boxeEvent = EventKit.Event<BoxeEvent>("BoxeEvent", "BoxerBody");
			boxeEvent.boxeManager = manager;
			boxeEvent.sprTxtTimer = Kit.Label("Timer", gui, null, new Vector3(0f, 8.5f, 5f));
			boxeEvent.flashManager = flash;
			boxeEvent.minNoFlashDuration = 0.5f;
			boxeEvent.maxNoFlashDuration = 2f;
		}

		// A glove of the player: a sphere that a finger grabs; its graphics come from the "GLOVE" media.
		static BoxeGlove Glove(string name, Boxer.SIDE side)
		{
			GameObject go = Kit.Obj(name, null);
			BoxeGlove glove = go.AddComponent<BoxeGlove>();
			glove.side = side;
			glove.sphCollider = go.AddComponent<SphereCollider>();
			glove.sphCollider.radius = 0.1f;
			glove.gloveGfxLocalScale = Vector3.one;
			glove.gloveGfxLocalEulerDefending = new Vector3(-90f, 0f, 0f);
			return glove;
		}

		static BoxerOpponent.ATTACK_ANIM Attack(string animName, float coldLength, int hitZoneIndex, string cameraMoveWhenHit)
		{
			BoxerOpponent.ATTACK_ANIM attack = new BoxerOpponent.ATTACK_ANIM();
			attack.animName = animName;
			attack.coldLength = coldLength;
			attack.hitZoneIndex = hitZoneIndex;
			attack.cameraMoveWhenHit = cameraMoveWhenHit;
			return attack;
		}

		// A score under CameraGUI that swings once when it changes.
		static SpriteText Score(string name, Transform gui, float x)
		{
			SpriteText text = Kit.Label(name, gui, null, new Vector3(x, 7f, 5f));
			SpriteRescaleLoop swing = text.gameObject.AddComponent<SpriteRescaleLoop>();
			swing.durationAnimLoop = 0.3f;
			swing.targetScaleCoef = 1.3f;
			swing.disableAfterAnimation = true;
			swing.enabled = false;
			return text;
		}

		static Material Material(string name)
		{
			Material material = new Material(Shader.Find("Diffuse"));
			material.name = name;
			return material;
		}

		// BOXE_MEDIA: the event's MediaManager with the graphics and sounds it hands out by name.
		static void BuildMedia(MediaManager media)
		{
			EventKit.Media(media, "BOXER", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "idle", 1f, WrapMode.Loop);
				EventKit.Clip(anim, "hit", 0.5f, WrapMode.Once);
				EventKit.Clip(anim, "ko", 1.5f, WrapMode.ClampForever);
				EventKit.Clip(anim, "lefthook", 0.4f, WrapMode.Once);
				EventKit.Clip(anim, "righthook", 0.4f, WrapMode.Once);
				EventKit.Clip(anim, "victory", 2f, WrapMode.Loop);
				Kit.Obj("BoxerBody", go.transform, new Vector3(0f, 1f, 0f)).AddComponent<SkinnedMeshRenderer>().material = Material("BoxerSkin");
				Kit.Obj("BoxerLeftGlove", go.transform, new Vector3(-0.3f, 1.3f, 0.3f));
				Kit.Obj("BoxerRightGlove", go.transform, new Vector3(0.3f, 1.3f, 0.3f));
			});
			EventKit.Media(media, "BOXER_OPPONENT", go =>
			{
				Animation anim = go.AddComponent<Animation>();
				EventKit.Clip(anim, "Idle", 1f, WrapMode.Loop);
				foreach (string hit in new string[] { "HitFromRight", "HitFromLeft", "HitBreathlessFromRight", "HitBreathlessFromLeft" })
					EventKit.Clip(anim, hit, 0.8f, WrapMode.Once);
				EventKit.Clip(anim, "StunHitFromRight", 0.6f, WrapMode.Once);
				EventKit.Clip(anim, "StunHitFromLeft", 0.6f, WrapMode.Once);
				EventKit.Clip(anim, "BreathlessIdle", 1.5f, WrapMode.Loop);
				EventKit.Clip(anim, "StunIdle", 1.5f, WrapMode.Loop);
				EventKit.Clip(anim, "KO", 1.5f, WrapMode.ClampForever);
				EventKit.Clip(anim, "Victory", 2f, WrapMode.Loop);
				EventKit.Clip(anim, "BoxingDirect", 1f, WrapMode.Once);
				EventKit.Clip(anim, "BoxingLeftHook", 1.2f, WrapMode.Once);
				EventKit.Clip(anim, "BoxingRightHook", 1.2f, WrapMode.Once);
				EventKit.Clip(anim, "BoxingUppercut", 1.5f, WrapMode.Once);
				// the skin that reddens: a mesh and the skinned body wearing the same material
				GameObject body = Kit.Obj("OpponentBody", go.transform, new Vector3(0f, 1f, 0f));
				body.AddComponent<MeshRenderer>().material = Material("OpponentSkin");
				Kit.Obj("OpponentBodySkin", body.transform).AddComponent<SkinnedMeshRenderer>().material = Material("OpponentSkin");
				GameObject head = Kit.Obj("Head", go.transform, new Vector3(0f, 1.6f, 0f));
				head.AddComponent<SphereCollider>().radius = 0.15f;
				Kit.Obj("RefTapPoint", head.transform);
				Kit.Obj("BirdsRef1", head.transform, new Vector3(0f, 0.25f, 0f));
				Kit.Obj("BirdsRef2", head.transform, new Vector3(0f, 0.3f, 0f));
				Kit.Obj("OpponentLeftGlove", go.transform, new Vector3(0.3f, 1.3f, 0.3f)).AddComponent<MeshRenderer>();
				Kit.Obj("OpponentRightGlove", go.transform, new Vector3(-0.3f, 1.3f, 0.3f)).AddComponent<MeshRenderer>();
			});
			EventKit.Media(media, "HIT_PARTICLES", go => go.AddComponent<ParticleEmitter>());
			foreach (string name in new string[] { "RING", "GLOVE", "BOOSTER", "BIRD", "FLASH", "BOOSTER_BULLES" })
				EventKit.Media(media, name, go => go.AddComponent<MeshRenderer>());
			EventKit.LoadingScreenMedia(media, "BOXE_TIP");

			EventKit.Sounds(media, "MUSIC", "GONG", "HIT1", "HIT2", "GUARD1", "GUARD2", "FALL2", "STUN", "STUN_NECKSTRETCHED1",
				"STUN_NECKSTRETCHED2", "HEADOUT_UPPERCUT", "STARTUP_HIT1", "STARTUP_HIT2");
		}
	}
}
