// Stand-in for the Unity scene file of scene 0 "Boot": the persistent managers and their inspector values.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class BootScene
	{
		// eventName, sceneName, record type, screen orientation (the event setup XML gives the numbers)
		static readonly object[,] events = {
			{ "BMX", "BMX", AthleticEventsSetup.RECORD.time, ScreenOrientation.LandscapeLeft },
			{ "BOXE", "Boxing", AthleticEventsSetup.RECORD.cardinal, ScreenOrientation.LandscapeLeft },
			{ "CANOE", "CanoeSlalom", AthleticEventsSetup.RECORD.time, ScreenOrientation.LandscapeLeft },
			{ "HAMMERTHROW", "HammerThrow", AthleticEventsSetup.RECORD.distance, ScreenOrientation.LandscapeLeft },
			{ "HURDLES", "Hurdles", AthleticEventsSetup.RECORD.time, ScreenOrientation.LandscapeLeft },
			{ "JAVELIN", "Javelin", AthleticEventsSetup.RECORD.distance, ScreenOrientation.LandscapeLeft },
			{ "POLEVAULT", "PoleVault", AthleticEventsSetup.RECORD.distance, ScreenOrientation.LandscapeLeft },
			{ "PINGPONG", "PingPong", AthleticEventsSetup.RECORD.cardinal, ScreenOrientation.LandscapeLeft },
			{ "SKEET", "Skeet", AthleticEventsSetup.RECORD.cardinal, ScreenOrientation.LandscapeLeft },
			{ "SWIMMING", "Swimming", AthleticEventsSetup.RECORD.time, ScreenOrientation.LandscapeLeft },
			{ "WEIGHTLIFTING", "WeightLifting", AthleticEventsSetup.RECORD.time, ScreenOrientation.LandscapeLeft },
			{ "WINDSURF", "Windsurf", AthleticEventsSetup.RECORD.time, ScreenOrientation.Portrait },
		};

		// the events whose media the game server's bundles bring (mediaIsInResources false)
		static readonly string[] downloaded = { "JAVELIN" };

		public const string HmacKey = "KLOOB";   // AppSettings.hmacMd5Key, that the game server shares

		public static void Build()
		{
			// LANG first: CountryManager.Awake reads LANG.manager.lang.
			Kit.Comp<LANG>("LANG", null);

			AppSettings appSettings = Kit.Comp<AppSettings>("AppSettings", null);
			appSettings.appName = "JO2012";
			appSettings.appVersion = "1.0";
			appSettings.hmacMd5Key = HmacKey;
			appSettings.commonParametersFormatString = "?id={0}&id2={1}";
			appSettings.moreGamesParametersFormatString = "?pf={0}&g={1}&v={2}&lg={3}&id={4}&id2={5}&h={6}";
			appSettings.urlWorldChallenge = "http://localhost/worldchallenge.php";
			appSettings.urlOtherGames = "http://localhost/moregames.php";
			appSettings.targetFrameRate = 30;

			// ResetFlagsShortcutsMenu has no DontDestroyOnLoad of its own: it rides on GameManager's object.
			GameObject gameManagerGO = Kit.Obj("GameManager", null);
			GameManager gameManager = gameManagerGO.AddComponent<GameManager>();
			gameManager.nEventsPerColumn = 6;
			ScreensPrefabs.Build(gameManager);
			gameManagerGO.AddComponent<ResetFlagsShortcutsMenu>();

			GameModesManager gameModes = Kit.Comp<GameModesManager>("GameModesManager", null);
			gameModes.listGameModes = new List<GameModesManager.GameMode> {
				Mode(GameModesManager.GAME_MODES.challenge, "CHALLENGE", new int[] { 2, 2, 2 }, 1000, 4),
				Mode(GameModesManager.GAME_MODES.survival, "SURVIVAL", new int[] { 3 }, 0, 0),
				Mode(GameModesManager.GAME_MODES.singleEvent, "SINGLE_EVENT", new int[] { 1 }, 0, 0),
			};

			BuildGlobalMedia();

			AthleticEventsSetup setup = Kit.Comp<AthleticEventsSetup>("AthleticEventsSetup", null);
			setup.nRefPoints = 100;
			setup.xmlAthleticEventsSetup = Kit.TextFile("AthleticEventsSetup");
			setup.listEventSetups = new List<AthleticEventsSetup.EventSetup>();
			for (int i = 0; i < events.GetLength(0); i++)
				setup.listEventSetups.Add(Event((string)events[i, 0], (string)events[i, 1], (AthleticEventsSetup.RECORD)events[i, 2], (ScreenOrientation)events[i, 3]));

			CountryManager countries = Kit.Comp<CountryManager>("CountryManager", null);
			countries.countriesXML = Kit.TextFile("Countries");

			CreditsManager credits = Kit.Comp<CreditsManager>("CreditsManager", null);
			credits.initCredits = 100;
			credits.coefPointsToCredits = 0.1f;

			PlayerManager player = Kit.Comp<PlayerManager>("PlayerManager", null);
			player.loadNextScene = false;

			GameObject soundsGO = Kit.Obj("SoundsManager", null);
			AudioSource soundsSource = soundsGO.AddComponent<AudioSource>();
			SoundsManager sounds = soundsGO.AddComponent<SoundsManager>();
			sounds.audioMusic = soundsSource;
			sounds.musicMenu = Kit.Clip("MUSIC_MENU", 60f);
			sounds.musicsInGame = new AudioClip[] { Kit.Clip("MUSIC_INGAME1", 60f), Kit.Clip("MUSIC_INGAME2", 60f) };

			BuildAchievementManager();

			// The game server the host started (Servers): the config, then the bundles, then Finish loads the
			// next level; none started: the config request fails and Finish loads the next level.
			MediaAssetBundleManagement media = Kit.Comp<MediaAssetBundleManagement>("MediaAssetBundleManagement", null);
			media.mediaConfigBaseName = "MediaConfig";
			media.urlMediaRequest = Servers.MediaURL;
			media.formatStringParametersMediaRequest = "?pf={0}&g={1}&v={2}&lg={6}&id={7}&id2={8}&h={9}";
			media.timeOutFetchMediaConfig = 10f;
			media.defaultMediaConfigFile = Kit.TextFile("MediaConfig");
			media.useDefault = false;

			StoreKitANDROIDCustomManager storeAndroid = Kit.Comp<StoreKitANDROIDCustomManager>("StoreKitANDROIDCustomManager", null);
			storeAndroid.key = "";
			storeAndroid.boostCostDefaultValue = 50;
			storeAndroid.chipsLevels = new List<StoreKitANDROIDCustomManager.CHIPSLEVEL>();
			StoreKitIPHONECustomManager storeIPhone = Kit.Comp<StoreKitIPHONECustomManager>("StoreKitIPHONECustomManager", null);
			storeIPhone.boostCostDefaultValue = 50;
			storeIPhone.chipsLevels = new List<StoreKitIPHONECustomManager.CHIPSLEVEL>();
			int[] chips = { 200, 500, 1200, 2500, 6500, 14000 };
			for (int i = 0; i < chips.Length; i++)
			{
				StoreKitANDROIDCustomManager.CHIPSLEVEL a = new StoreKitANDROIDCustomManager.CHIPSLEVEL();
				a.prodName = "jo2012.credits" + (i + 1);
				a.nChips = chips[i];
				storeAndroid.chipsLevels.Add(a);
				StoreKitIPHONECustomManager.CHIPSLEVEL b = new StoreKitIPHONECustomManager.CHIPSLEVEL();
				b.prodName = "jo2012.credits" + (i + 1);
				b.nChips = chips[i];
				storeIPhone.chipsLevels.Add(b);
			}

			GameCenterCustomManager gameCenter = Kit.Comp<GameCenterCustomManager>("GameCenterCustomManager", null);
			gameCenter.gameCenterButtonPrefab = Engine.Prefab("GameCenterButton", go => go.AddComponent<UIButton>());

			Kit.Comp<InAppPurchaseTracking>("InAppPurchaseTracking", null);
			Kit.Comp<ScreenRatioManager>("ScreenRatioManager", null);

			// The splash picture shown while the boot runs.
			DisplayGUITexture splash = Kit.Comp<DisplayGUITexture>("Splash", null);
			splash.waitTextureIPhone = Kit.Texture("WAIT_IPHONE", 960, 640);
			splash.waitTextureIPad = Kit.Texture("WAIT_IPAD", 1024, 768);
		}

		static GameModesManager.GameMode Mode(GameModesManager.GAME_MODES mode, string id, int[] nEvents, int objectivePts, int objectiveVictories)
		{
			GameModesManager.GameMode gm = new GameModesManager.GameMode();
			gm.gameMode = mode;
			gm.modeTitleLANG = id + "_TITLE";
			gm.modeDescrLANG = id + "_DESCR";
			gm.nEvents = nEvents;
			gm.objectivePts = objectivePts;
			gm.objectiveVictories = objectiveVictories;
			return gm;
		}

		static AthleticEventsSetup.EventSetup Event(string eventName, string sceneName, AthleticEventsSetup.RECORD recordType, ScreenOrientation orientation)
		{
			AthleticEventsSetup.EventSetup es = new AthleticEventsSetup.EventSetup();
			es.eventName = eventName;
			es.friendlyNameLANGID = eventName + "_NAME";
			es.descriptionLANGID = eventName + "_DESCR";
			es.sceneName = sceneName;
			es.mediaIsInResources = System.Array.IndexOf(downloaded, eventName) < 0;
			es.screenOrientation = orientation;
			es.recordType = recordType;
			es.logoPrefab = Engine.Prefab("LOGO_" + eventName, go => go.AddComponent<PackedSprite>());
			es.cameraStartAnimGOPrefab = Engine.Prefab("CAMERA_START_ANIM_" + eventName, go => go.AddComponent<CameraStartAnimation>().duration = 2f);
			// bronze, silver, gold: filled from the event setup XML
			for (int level = 0; level < 3; level++)
				es.listObjectiveSetups.Add(new AthleticEventsSetup.ObjectiveSetup());
			return es;
		}

		static void BuildGlobalMedia()
		{
			GlobalMediaManager gmm = Kit.Comp<GlobalMediaManager>("GlobalMediaManager", null);
			gmm.listMedias = new List<GlobalMediaManager.MEDIA>();
			gmm.listMediasAudio = new List<GlobalMediaManager.MEDIA_AUDIO>();

			Media(gmm, "BLACK_BCKG", go => go.AddComponent<PackedSprite>());
			Media(gmm, "TEXT", go => go.AddComponent<SpriteText>());
			Media(gmm, "BIG_RESCALING_MESSAGE", RescalingMessage);
			Media(gmm, "SMALL_RESCALING_MESSAGE", RescalingMessage);
			Media(gmm, "TEXT_NOTIFICATION", go =>
			{
				TextNotification notif = go.AddComponent<TextNotification>();
				notif.durationAnimateIn = 0.5f;
				notif.durationAnimateStay = 2f;
				notif.durationAnimateOut = 0.5f;
				notif.background = Kit.Obj("NotificationBackground", go.transform).transform;
				notif.backgroundTargetHeight = 1f;
				notif.text = Kit.Text("NotificationText", go.transform, null);
			});
			foreach (int n in new int[] { 1, 2, 3, 4, 5, 6 })
				Media(gmm, "HIT" + n, go =>
				{
					ScaleAndFadeOut fade = go.AddComponent<ScaleAndFadeOut>();
					fade.sprite = go.AddComponent<PackedSprite>();
					fade.targetScaleCoef = 2f;
					fade.duration = 1f;
				});
			Media(gmm, "ACTION_FX1", go => { });
			Media(gmm, "SUCCESS_FX1", go => { });
			foreach (string medal in new string[] { "BRONZE", "SILVER", "GOLD" })
			{
				Media(gmm, medal + "_MEDAL_ICON", go => go.AddComponent<PackedSprite>());
				Media(gmm, medal + "_MEDAL", go => go.AddComponent<PackedSprite>());
			}
			Media(gmm, "OBJECTIVE_REACHED_PARTICLES", go => { });
			Media(gmm, "COTILLONS", go => { });
			Media(gmm, "POTION_BOOSTER_FIOLE", go => go.AddComponent<PackedSprite>());
			Media(gmm, "POTION_BOOSTER_BULLES", go => { });
			ScreensPrefabs.BuildMedia(gmm.listMedias);

			foreach (string clip in new string[] { "CROWD", "MUSIC_BOOSTER", "EVENT_VICTORY", "EVENT_FAIL", "SESSION_VICTORY", "SESSION_FAIL" })
			{
				GlobalMediaManager.MEDIA_AUDIO m = new GlobalMediaManager.MEDIA_AUDIO();
				m.name = clip;
				m.clip = Kit.Clip(clip, 3f);
				gmm.listMediasAudio.Add(m);
			}
		}

		static void RescalingMessage(GameObject go)
		{
			go.AddComponent<SpriteText>();
			TextScaleFadeOut fade = go.AddComponent<TextScaleFadeOut>();
			fade.duration = 1f;
			fade.targetScaleCoef = 2f;
		}

		static void Media(GlobalMediaManager gmm, string name, System.Action<GameObject> build)
		{
			GlobalMediaManager.MEDIA m = new GlobalMediaManager.MEDIA();
			m.name = name;
			m.prefab = Engine.Prefab(name, build);
			gmm.listMedias.Add(m);
		}

		static void BuildAchievementManager()
		{
			AchievementManager achievements = Kit.Comp<AchievementManager>("AchievementManager", null);
			achievements.popupAchievementPrefab = Engine.Prefab("POPUP_ACHIEVEMENT", go =>
			{
				PopupAchievement popup = go.AddComponent<PopupAchievement>();
				popup.durationInOut = 0.5f;
				popup.durationStay = 2f;
				popup.offsetStartPos = new Vector3(0f, 100f, 0f);
				popup.sprTxtText1 = Kit.Text("PopupText1", go.transform, null);
				popup.sprTxtText2 = Kit.Text("PopupText2", go.transform, null);
			});
		}
	}
}
