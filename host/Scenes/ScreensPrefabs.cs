// Stand-in for the Unity prefabs around an event, given to the Boot scene's persistent objects:
// GameManager's loading / result / session screens (horizontal and vertical), the pause popup and
// the GlobalMediaManager media the event flow asks for by name.
//
// Names (for the event scenes and the scripts that drive them):
//   loading screen  "EventLoadingScreenH" / "EventLoadingScreenV" (EventLoadingScreen + AudioSource, DontDestroyOnLoad)
//                   buttons "PlayButton", "PauseButton", "BoostButton"; texts "LoadingEventName",
//                   "LoadingPersoRecord", "LoadingWorldRecord", "LoadingEventProgress", "LoadingObjective" ...
//   pause popup     "MenuPause" (MenuPause), a child of the loading screen: toggles "PauseMusicButton",
//                   "PauseSoundButton"; buttons "PauseHomeButton", "PauseBackButton", "PauseCreditsButton";
//                   texts "PauseTip", "PauseCredits"; buy credits: MenuOptionsPrefabs.BuildBuyCreditsANDROID
//   result screen   "EventResultScreenH" / "EventResultScreenV" (EventResultsScreen + AudioSource);
//                   goes on with a tap in the bottom-right corner (e.g. "tap 950 10")
//   session screen  "EventSessionScreenH" / "EventSessionScreenV" (EventSessionScreen + AudioSource):
//                   buttons "SessionHomeButton", "SessionReplayButton"
//   global media    LIMITED_TIME_COUNTDOWN (CountDown, startTime 5), LEVEL_NOTIFICATION (LevelNotification),
//                   POTION_ANIM_MANAGER (DrinkPotionManager + AudioSource + Animation with a clip +
//                   child Camera + "FondPotion"); already in BootScene: TEXT, BIG/SMALL_RESCALING_MESSAGE,
//                   TEXT_NOTIFICATION, HIT1/2/4, ACTION_FX1, SUCCESS_FX1, BRONZE/SILVER/GOLD_MEDAL(_ICON),
//                   OBJECTIVE_REACHED_PARTICLES, COTILLONS, POTION_BOOSTER_FIOLE, POTION_BOOSTER_BULLES, BLACK_BCKG
//
// What an event scene must give these screens: "CameraGUI" (orthographic Camera; the screens are laid out
// for orthographicSize 10, as the code's own offsets are), a UIManager, the AthleticEvent with its
// EventVariables (MenuPause reads AthleticEvent.manager.eventSetup). The event's media prefab (Resources
// name <EVENT>_MEDIA) must hold the MediaManager media BOOSTER_LOADING_SCREEN (Boost tap 1) and
// POTION_ANIM (Boost tap 2), and may hold INSTRUCTIONS. No semaphore object is needed: the loading
// screen goes on as soon as Application.loadedLevelName is the event's sceneName.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class ScreensPrefabs
	{
		// GameManager's six screen prefabs. A portrait screen (x within -6.7..6.7) is the landscape
		// one (x within -15..15) with its x pulled in.
		public static void Build(GameManager gameManager)
		{
			gameManager.eventLoadingScreenHorizontalGOPrefab = Engine.Prefab("EventLoadingScreenH", go => BuildLoadingScreen(go, 1f));
			gameManager.eventLoadingScreenVerticalGOPrefab = Engine.Prefab("EventLoadingScreenV", go => BuildLoadingScreen(go, 0.45f));
			gameManager.eventResultScreenHorizontalGOPrefab = Engine.Prefab("EventResultScreenH", go => BuildResultScreen(go, 1f));
			gameManager.eventResultScreenVerticalGOPrefab = Engine.Prefab("EventResultScreenV", go => BuildResultScreen(go, 0.45f));
			gameManager.eventResultSessionScreenHorizontalGOPrefab = Engine.Prefab("EventSessionScreenH", go => BuildSessionScreen(go, 1f));
			gameManager.eventResultSessionScreenVerticalGOPrefab = Engine.Prefab("EventSessionScreenV", go => BuildSessionScreen(go, 0.45f));
		}

		// Loading screen: banner (logo, event name), records, progress, medal or level icon, objective,
		// "loading" text, Play, Pause, Boost (three texts), two halos, the pause popup; music.
		static void BuildLoadingScreen(GameObject root, float kx)
		{
			AudioSource music = root.AddComponent<AudioSource>();
			music.clip = Kit.Clip("MUSIC_LOADING", 30f);
			music.loop = true;
			music.playOnAwake = false;
			EventLoadingScreen screen = root.AddComponent<EventLoadingScreen>();
			Transform t = root.transform;

			screen.bannerEventGO = Kit.Obj("LoadingBanner", t, new Vector3(0f, 7.5f, 0f));
			screen.logoPosTransf = Kit.Obj("LoadingLogoPos", screen.bannerEventGO.transform, new Vector3(-11f * kx, 0f, -0.1f)).transform;
			screen.logoSizeCoef = 1f;
			screen.sprTxtEventName = Kit.Label("LoadingEventName", screen.bannerEventGO.transform, null, new Vector3(0f, 0f, -0.1f));

			Kit.Label("LoadingPersoRecordLabel", t, "PERSONAL_RECORD", new Vector3(-9f * kx, 4f, 0f));
			screen.sprTxtPersoRecord = Kit.Label("LoadingPersoRecord", t, null, new Vector3(-9f * kx, 3f, 0f));
			Kit.Label("LoadingWorldRecordLabel", t, "WORLD_RECORD", new Vector3(9f * kx, 4f, 0f));
			screen.sprTxtWorldRecord = Kit.Label("LoadingWorldRecord", t, null, new Vector3(9f * kx, 3f, 0f));

			screen.sprTxtEventProgress = Kit.Label("LoadingEventProgress", t, null, new Vector3(0f, 4f, 0f));
			screen.sprTxtEventsStock = Kit.Label("LoadingEventsStock", t, null, new Vector3(0f, 3f, 0f));
			screen.medalsGO = Medals("Loading", t, new Vector3(0f, 0.5f, -0.5f));
			screen.iconLevelGO = Kit.Obj("LoadingIconLevel", t, new Vector3(0f, 0.5f, -0.5f));
			screen.iconLevelGO.AddComponent<PackedSprite>();
			screen.sprTxtIconLevel = Kit.Label("LoadingIconLevelText", screen.iconLevelGO.transform, null, new Vector3(0f, 0f, -0.1f));
			screen.sprTxtObjective = Kit.Label("LoadingObjective", t, null, new Vector3(0f, -2f, 0f));
			screen.sprTxtLoading = Kit.Label("LoadingText", t, null, new Vector3(0f, -6f, 0f));
			screen.sprTxtLoading.text = "...";

			screen.buttonPlay = Kit.Button("PlayButton", t, screen, "PlayButtonHasBeenHit", "PLAY", new Vector3(11f * kx, -7.5f, -1f));
			screen.buttonPause = Kit.Button("PauseButton", t, screen, "PauseButtonHasBeenHit", "PAUSE", new Vector3(-13f * kx, 8.5f, -1f));
			screen.sprBoost = Kit.Button("BoostButton", t, screen, "BoostButtonHasBeenHit", null, new Vector3(-11f * kx, -7f, -1f));
			screen.sprBoost.gameObject.AddComponent<PackedSprite>();
			screen.sprTxtBoost1 = Kit.Label("BoostText1", screen.sprBoost.transform, null, new Vector3(0f, 0.8f, -0.1f));
			screen.sprTxtBoost2 = Kit.Label("BoostText2", screen.sprBoost.transform, null, new Vector3(0f, 0f, -0.1f));
			screen.sprTxtBoost3 = Kit.Label("BoostText3", screen.sprBoost.transform, null, new Vector3(0f, -0.8f, -0.1f));

			screen.halo1 = Kit.Obj("LoadingHalo1", t, new Vector3(0f, 0f, -3.5f)).transform;
			screen.halo1.gameObject.AddComponent<PackedSprite>();
			screen.halo2 = Kit.Obj("LoadingHalo2", t, new Vector3(0f, 0f, -3.5f)).transform;
			screen.halo2.gameObject.AddComponent<PackedSprite>();
			screen.coefScaleSwing = 1.2f;

			// booster: grows in 0.5 s, spins 1 s, then shrinks to its corner in 0.5 s
			screen.durationBoosterAnimIn = 0.5f;
			screen.durationBoosterAnimRotate = 1f;
			screen.durationBoosterAnimOut = 0.5f;
			screen.rotSpeedBooster = 90f;
			screen.boosterTargetEndLocalPos = new Vector3(-7f * kx, -7f, -4f);
			screen.fioleTargetEndLocalPos = new Vector3(-4f * kx, -7f, -4f);
			screen.boosterTargetEndLocalScale = 0.5f;

			screen.pausePopupGOPrefab = Engine.Prefab("MenuPause", BuildPause);
			screen.pausePopupOffset = new Vector3(0f, 0f, -6f);
		}

		// Pause: tip, credits, music and sound toggles, home, back, buy credits (Android, landscape or portrait).
		static void BuildPause(GameObject root)
		{
			MenuPause pause = root.AddComponent<MenuPause>();
			Transform t = root.transform;
			Kit.Label("PauseTitle", t, "PAUSE", new Vector3(0f, 8f, 0f));
			Kit.Label("PauseTipLabel", t, "TIP", new Vector3(-6f, 5f, 0f));
			pause.sprTxtTip = Kit.Label("PauseTip", t, null, new Vector3(0f, 3.5f, 0f));
			Kit.Label("PauseCreditsLabel", t, "CREDITS", new Vector3(3f, -1f, 0f));
			pause.sprTxtCredits = Kit.Label("PauseCredits", t, null, new Vector3(0f, -1f, 0f));
			pause.musicToggleButton = Kit.Toggle("PauseMusicButton", t, pause, "MusicButtonHasBeenHit", "MUSIC", new Vector3(-5f, -4f, 0f));
			pause.soundToggleButton = Kit.Toggle("PauseSoundButton", t, pause, "SoundButtonHasBeenHit", "SOUNDS", new Vector3(5f, -4f, 0f));
			Kit.Button("PauseCreditsButton", t, pause, "CreditsButtonHasBeenHit", "BUY_CREDITS", new Vector3(6f, -1f, 0f));
			pause.homeButtonGO = Kit.Button("PauseHomeButton", t, pause, "HomeButtonHasBeenHit", "HOME", new Vector3(-11f, -8f, 0f)).gameObject;
			Kit.Button("PauseBackButton", t, pause, "BackButtonHasBeenHit", "BACK", new Vector3(11f, -8f, 0f));
			pause.menuBuyCreditsANDROIDHORIZ_GOPrefab = Engine.Prefab("MenuBuyCreditsANDROIDH", MenuOptionsPrefabs.BuildBuyCreditsANDROID);
			pause.menuBuyCreditsANDROIDVERT_GOPrefab = Engine.Prefab("MenuBuyCreditsANDROIDV", MenuOptionsPrefabs.BuildBuyCreditsANDROID);
		}

		// Result screen: success or fail, result, record, objective, bonus, credits, event and mode
		// points (counted up by the animation messages), banner, records, progress, medals, "new".
		static void BuildResultScreen(GameObject root, float kx)
		{
			root.AddComponent<AudioSource>().playOnAwake = false;
			EventResultsScreen screen = root.AddComponent<EventResultsScreen>();
			Transform t = root.transform;

			screen.bannerEventGO = Kit.Obj("ResultBanner", t, new Vector3(0f, 7.5f, 0f));
			screen.logoPosTransf = Kit.Obj("ResultLogoPos", screen.bannerEventGO.transform, new Vector3(-11f * kx, 0f, -0.1f)).transform;
			screen.sprTxtEventName = Kit.Label("ResultEventName", screen.bannerEventGO.transform, null, new Vector3(0f, 0f, -0.1f));
			Kit.Label("ResultPersoRecordLabel", t, "PERSONAL_RECORD", new Vector3(-9f * kx, 5f, 0f));
			screen.sprTxtPersoRecord = Kit.Label("ResultPersoRecord", t, null, new Vector3(-9f * kx, 4.2f, 0f));
			Kit.Label("ResultWorldRecordLabel", t, "WORLD_RECORD", new Vector3(9f * kx, 5f, 0f));
			screen.sprTxtWorldRecord = Kit.Label("ResultWorldRecord", t, null, new Vector3(9f * kx, 4.2f, 0f));
			screen.sprTxtEventProgress = Kit.Label("ResultEventProgress", t, null, new Vector3(0f, 5f, 0f));
			screen.sprTxtEventsStock = Kit.Label("ResultEventsStock", t, null, new Vector3(0f, 4.2f, 0f));
			screen.medalsGO = Medals("Result", t, new Vector3(9f * kx, 0f, -0.5f));
			screen.iconLevelGO = Kit.Obj("ResultIconLevel", t, new Vector3(9f * kx, 0f, -0.5f));
			screen.iconLevelGO.AddComponent<PackedSprite>();
			screen.sprTxtIconLevel = Kit.Label("ResultIconLevelText", screen.iconLevelGO.transform, null, new Vector3(0f, 0f, -0.1f));
			screen.newMsgGO = Kit.Label("ResultNew", t, "NEW", new Vector3(11f * kx, 1.5f, -1f)).gameObject;

			screen.sprTxtSuccessFail = Kit.Label("ResultSuccessFail", t, null, new Vector3(-3f * kx, 2.5f, 0f));
			screen.sprTxtResult = Kit.Label("ResultResult", t, null, new Vector3(-3f * kx, 1.2f, 0f));
			screen.sprTxtRecord = Kit.Label("ResultRecord", t, null, new Vector3(3f * kx, 1.2f, 0f));
			screen.sprTxtReachedObjective = Kit.Label("ResultObjective", t, null, new Vector3(-3f * kx, 0f, 0f));
			screen.sprTxtBonus = Kit.Label("ResultBonus", t, null, new Vector3(-3f * kx, -1.2f, 0f));
			screen.coin = Kit.Obj("ResultCoin", t, new Vector3(-8f * kx, -2.4f, 0f));
			screen.coin.AddComponent<PackedSprite>();
			screen.sprTxtCredits = Kit.Label("ResultCredits", t, null, new Vector3(-3f * kx, -2.4f, 0f));
			screen.sprTxtTotalPts = Kit.Label("ResultTotalPts", t, null, new Vector3(-3f * kx, -4.5f, 0f));
			screen.sprTxtGlobalScoreLabel = Kit.Label("ResultModeScoreLabel", t, null, new Vector3(-3f * kx, -5.7f, 0f));
			screen.sprTxtGlobalScore = Kit.Label("ResultModeScore", t, null, new Vector3(3f * kx, -5.7f, 0f));
			Kit.Label("ResultTapToContinue", t, "TAP_TO_CONTINUE", new Vector3(11f * kx, -9f, 0f));

			screen.durationSwing = 0.3f;
			screen.durationPauseBetweenSwings = 0.2f;
			screen.durationPauseEnd = 0.5f;
			screen.coefScaleSwing = 1.2f;
			screen.logoSizeCoef = 1f;
			screen.listGUIAnimsSuccess = new List<EventResultsScreen.GUIAnimationEvent> {
				ResultAnim("", screen.sprTxtSuccessFail, screen.sprTxtResult),
				ResultAnim("CountRecordBeatenPoints", screen.sprTxtRecord),
				ResultAnim("CountObjectivePoints", screen.sprTxtReachedObjective, screen.sprTxtCredits),
				ResultAnim("CountBonusPoints", screen.sprTxtBonus),
			};
			screen.listGUIAnimsFail = new List<EventResultsScreen.GUIAnimationEvent> {
				ResultAnim("", screen.sprTxtSuccessFail, screen.sprTxtResult),
				ResultAnim("CountRecordBeatenPoints", screen.sprTxtRecord),
				ResultAnim("CountObjectivePoints", screen.sprTxtReachedObjective, screen.sprTxtCredits),
				ResultAnim("CountBonusPoints", screen.sprTxtTotalPts),
			};
		}

		// Session screen: success or fail, record, mode (or event) name and logo, points or level,
		// victories, medal counts, max combo, session records, the team toons, Home and Replay.
		static void BuildSessionScreen(GameObject root, float kx)
		{
			root.AddComponent<AudioSource>().playOnAwake = false;
			EventSessionScreen screen = root.AddComponent<EventSessionScreen>();
			Transform t = root.transform;

			screen.bannerEventGO = Kit.Obj("SessionBanner", t, new Vector3(0f, 7.5f, 0f));
			screen.logoPosTransf = Kit.Obj("SessionLogoPos", screen.bannerEventGO.transform, new Vector3(-11f * kx, 0f, -0.1f)).transform;
			screen.sprTxtGameModeName = Kit.Label("SessionModeName", screen.bannerEventGO.transform, null, new Vector3(0f, 0f, -0.1f));
			screen.sprTxtSuccessFail = Kit.Label("SessionSuccessFail", t, null, new Vector3(0f, 4.5f, 0f));
			screen.sprTxtRecord = Kit.Label("SessionRecord", t, null, new Vector3(6f * kx, 4.5f, 0f));
			screen.sprTxtTotalPts = Kit.Label("SessionTotalPts", t, null, new Vector3(0f, 2.5f, 0f));
			screen.sprTxtVictories = Kit.Label("SessionVictories", t, null, new Vector3(0f, 1f, 0f));
			screen.sprTxtMaxVictoriesInArow = Kit.Label("SessionMaxCombo", t, null, new Vector3(0f, -0.5f, 0f));
			screen.medalsGO = Medals("Session", t, new Vector3(-2f * kx, -2.5f, -0.5f));
			for (int i = 0; i < 3; i++)
				screen.medalsGO[i].transform.localPosition = new Vector3((-3f + 3f * i) * kx, -2.5f, -0.5f);
			screen.nMedalsBronze = Kit.Label("SessionNBronze", screen.medalsGO[0].transform, null, new Vector3(1f, 0f, 0f));
			screen.nMedalsSilver = Kit.Label("SessionNSilver", screen.medalsGO[1].transform, null, new Vector3(1f, 0f, 0f));
			screen.nMedalsGold = Kit.Label("SessionNGold", screen.medalsGO[2].transform, null, new Vector3(1f, 0f, 0f));
			Kit.Label("SessionPersoRecordLabel", t, "PERSONAL_RECORD", new Vector3(-9f * kx, -5f, 0f));
			screen.sprTxtPersoSessionRecord = Kit.Label("SessionPersoRecord", t, null, new Vector3(-9f * kx, -5.8f, 0f));
			Kit.Label("SessionWorldRecordLabel", t, "WORLD_RECORD", new Vector3(9f * kx, -5f, 0f));
			screen.sprTxtWorldSessionRecord = Kit.Label("SessionWorldRecord", t, null, new Vector3(9f * kx, -5.8f, 0f));
			screen.teamToonVictory = Kit.Obj("SessionTeamToonVictory", t, new Vector3(10f * kx, 1f, 0f));
			screen.teamToonVictory.AddComponent<PackedSprite>();
			screen.teamToonDefeat = Kit.Obj("SessionTeamToonDefeat", t, new Vector3(10f * kx, 1f, 0f));
			screen.teamToonDefeat.AddComponent<PackedSprite>();
			Kit.Button("SessionHomeButton", t, screen, "HomeButtonHasBeenHit", "HOME", new Vector3(-11f * kx, -8.5f, -1f));
			Kit.Button("SessionReplayButton", t, screen, "ReplayButtonHasBeenHit", "REPLAY", new Vector3(11f * kx, -8.5f, -1f));

			screen.durationSwing = 0.3f;
			screen.durationPauseBetweenSwings = 0.2f;
			screen.durationPauseEnd = 0.5f;
			screen.coefScaleSwing = 1.2f;
			screen.logoSizeCoef = 1f;
			screen.listGUIAnimsSuccess = new List<EventSessionScreen.GUIAnimationEvent> {
				SessionAnim(screen.sprTxtSuccessFail, screen.sprTxtRecord),
				SessionAnim(screen.sprTxtTotalPts, screen.sprTxtVictories, screen.sprTxtMaxVictoriesInArow),
				SessionAnim(screen.sprTxtPersoSessionRecord, screen.sprTxtWorldSessionRecord),
			};
			screen.listGUIAnimsFail = new List<EventSessionScreen.GUIAnimationEvent> {
				SessionAnim(screen.sprTxtSuccessFail),
				SessionAnim(screen.sprTxtTotalPts, screen.sprTxtVictories, screen.sprTxtMaxVictoriesInArow),
				SessionAnim(screen.sprTxtPersoSessionRecord, screen.sprTxtWorldSessionRecord),
			};
		}

		// GlobalMediaManager media of the event flow that the Boot scene did not have yet.
		public static void BuildMedia(List<GlobalMediaManager.MEDIA> medias)
		{
			// the last 5 s before the event's limited time; CountDown.Update shows the seconds left
			Media(medias, "LIMITED_TIME_COUNTDOWN", go =>
			{
				CountDown countDown = go.AddComponent<CountDown>();
				countDown.sprTxt = Kit.Text("CountDownText", go.transform, null);
				countDown.startTime = 5f;
				countDown.distanceFromBorder = new Vector2(2f, 2f);
				countDown.coefSizeLandscape = 1f;
				countDown.coefSizePortrait = 1f;
				countDown.throwTimeOut = true;
			});

			// medals 0..2 and the level icon (3) come in from the left, the text from the right
			Media(medias, "LEVEL_NOTIFICATION", go =>
			{
				LevelNotification notif = go.AddComponent<LevelNotification>();
				notif.durationAnimateIn = 0.5f;
				notif.durationAnimateStay = 1.5f;
				notif.durationAnimateOut = 0.5f;
				notif.speedRotMedal = 90f;
				notif.background = Kit.Obj("LevelNotificationBackground", go.transform).transform;
				notif.backgroundTargetHeight = 1f;
				GameObject[] medals = Medals("LevelNotification", go.transform, Vector3.zero);
				GameObject icon = Kit.Obj("LevelNotificationIcon", go.transform);
				icon.AddComponent<PackedSprite>();
				notif.medalsGO = new GameObject[] { medals[0], medals[1], medals[2], icon };
				notif.sprTxtLevel = Kit.Text("LevelNotificationLevel", icon.transform, null);
				notif.text = Kit.Text("LevelNotificationText", go.transform, null);
			});

			// the magic potion: its music and its animation (4 s), a camera of its own, the turning backdrop
			Media(medias, "POTION_ANIM_MANAGER", go =>
			{
				AudioSource music = go.AddComponent<AudioSource>();
				music.clip = Kit.Clip("MUSIC_POTION", 4f);
				music.playOnAwake = false;
				DrinkPotionManager potion = go.AddComponent<DrinkPotionManager>();
				potion.bckgRotSpeed = 90f;
				potion.bckgRotAcc = 90f;
				potion.durationToReachBckgEndScale = 1f;
				potion.musicExplosionTime = 2.25f;
				Camera camera = Kit.Comp<Camera>("PotionCamera", go.transform);
				camera.transform.localPosition = new Vector3(0f, 0f, -10f);
				camera.nearClipPlane = 0.3f;
				camera.farClipPlane = 100f;
				Kit.Obj("FondPotion", go.transform, new Vector3(0f, 0f, 5f)).transform.localScale = new Vector3(10f, 10f, 1f);
				Animation animation = Kit.Comp<Animation>("PotionAnimation", go.transform);
				AnimationClip clip = new AnimationClip();
				clip.name = "POTION_DRINK";
				clip.length = 4f;
				animation.AddClip(clip, clip.name);
			});
		}

		static void Media(List<GlobalMediaManager.MEDIA> medias, string name, System.Action<GameObject> build)
		{
			GlobalMediaManager.MEDIA m = new GlobalMediaManager.MEDIA();
			m.name = name;
			m.prefab = Engine.Prefab(name, build);
			medias.Add(m);
		}

		static GameObject[] Medals(string prefix, Transform parent, Vector3 position)
		{
			GameObject[] medals = new GameObject[3];
			string[] names = { "Bronze", "Silver", "Gold" };
			for (int i = 0; i < 3; i++)
			{
				medals[i] = Kit.Obj(prefix + names[i] + "Medal", parent, position);
				medals[i].AddComponent<PackedSprite>();
			}
			return medals;
		}

		static EventResultsScreen.GUIAnimationEvent ResultAnim(string msgName, params SpriteText[] texts)
		{
			EventResultsScreen.GUIAnimationEvent anim = new EventResultsScreen.GUIAnimationEvent();
			anim.msgName = msgName;
			foreach (SpriteText text in texts)
				anim.transforms.Add(text.transform);
			return anim;
		}

		static EventSessionScreen.GUIAnimationEvent SessionAnim(params SpriteText[] texts)
		{
			EventSessionScreen.GUIAnimationEvent anim = new EventSessionScreen.GUIAnimationEvent();
			anim.msgName = "";
			foreach (SpriteText text in texts)
				anim.transforms.Add(text.transform);
			return anim;
		}
	}
}
