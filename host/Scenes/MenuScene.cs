// Stand-in for the Unity scene file of scene "Menu" and its prefabs (main menu, country chooser).
using UnityEngine;

namespace Host
{
	public static class MenuScene
	{
		public const string WorldChallengeFrench = "WORLD_CHALLENGE_BUTTON_FR";
		public const string WorldChallengeEnglish = "WORLD_CHALLENGE_BUTTON_EN";

		public static void Build()
		{
			// GUI camera: orthographic, one world unit per pixel.
			Kit.GuiCamera(320f, 1000f);

			Kit.Comp<UIManager>("UIManager", null);

			GameObject worldChallengePrefab = Engine.Prefab("WorldChallengeButton", go => go.AddComponent<UIButton>());
			Engine.RegisterResource(WorldChallengeFrench, worldChallengePrefab);
			Engine.RegisterResource(WorldChallengeEnglish, worldChallengePrefab);

			GameObject menuGO = Kit.Obj("Menu", null);
			AudioSource music = menuGO.AddComponent<AudioSource>();
			music.clip = Kit.Clip("MUSIC_MENU", 60f);
			music.loop = true;
			Menu menu = menuGO.AddComponent<Menu>();
			menu.transfPosWorldChallenge = Kit.Obj("PosWorldChallenge", menuGO.transform, new Vector3(380f, 250f, 0f)).transform;
			menu.buttonWorldChallengeFrenchPrefabName = WorldChallengeFrench;
			menu.buttonWorldChallengeEnglishPrefabName = WorldChallengeEnglish;

			menu.buttonPlay = MenuButton("PlayButton", menu, "PlayButtonHasBeenHit", new Vector3(0f, 60f, 0f));
			MenuButton("OptionsButton", menu, "OptionsButtonHasBeenHit", new Vector3(-300f, -200f, 0f));
			MenuButton("MarketButton", menu, "MarketButtonHasBeenHit", new Vector3(-100f, -200f, 0f));
			MenuButton("StatsButton", menu, "StatsButtonHasBeenHit", new Vector3(100f, -200f, 0f));
			menu.moreGamesButtonGO = MenuButton("MoreGamesButton", menu, "MoreGamesButtonHasBeenHit", new Vector3(300f, -200f, 0f)).gameObject;
			menu.destroyMoreGamesButtonGO = false;
			UIButton missions = MenuButton("MissionsButton", menu, "MissionsButtonHasBeenHit", new Vector3(400f, -60f, 0f));
			menu.missionButtonGO = missions.gameObject;
			menu.missionButtonYPosIfPub = 0f;
			menu.missionButtonYPosIfNoPub = -60f;
			menu.missionsNewLabelGO = Kit.Text("MissionsNewLabel", missions.transform, "NEW").gameObject;

			menu.menuChooseCountryGOPrefab = Engine.Prefab("MenuChooseCountry", BuildChooseCountry);
			menu.menuStatsGOPrefab = Engine.Prefab("MenuStatistiques", MenuStatsPrefabs.BuildStats);
			menu.menuMissionsGOPrefab = Engine.Prefab("MenuMissions", MenuStatsPrefabs.BuildMissions);
			menu.menuGameModesGOPrefab = Engine.Prefab("MenuGameModes", MenuGameModesPrefabs.Build);
			menu.menuSingleEventGOPrefab = Engine.Prefab("MenuSingleEvent", MenuGameModesPrefabs.BuildSingleEvent);
			menu.menuOptionsGOPrefab = Engine.Prefab("MenuOptions", MenuOptionsPrefabs.BuildOptions);
			menu.menuHelpGOPrefab = Engine.Prefab("MenuHelp", MenuOptionsPrefabs.BuildHelp);
			menu.menuMarketGOPrefab = Engine.Prefab("MenuMarket", MenuOptionsPrefabs.BuildMarket);
			menu.menuBuyCreditsANDROIDHORIZ_GOPrefab = Engine.Prefab("MenuBuyCreditsANDROID", MenuOptionsPrefabs.BuildBuyCreditsANDROID);
		}

		static UIButton MenuButton(string name, Menu menu, string method, Vector3 position)
		{
			UIButton button = Kit.Button(name, null, menu, method);
			button.transform.position = position;
			return button;
		}

		// The country chooser popup: 23 letter buttons made at Start, a list of the countries of
		// the letter, the chosen country's name and flag, OK and Cancel.
		static void BuildChooseCountry(GameObject root)
		{
			root.transform.position = new Vector3(0f, 0f, -2f);
			MenuChooseCountry chooser = root.AddComponent<MenuChooseCountry>();

			chooser.scrollListCountries = Kit.Comp<UIScrollList>("ScrollListCountries", root.transform);
			chooser.scrollListCountries.transform.localPosition = new Vector3(-40f, 20f, 0f);
			chooser.listCountriesItemPrefab = Engine.Prefab("CountryItem", item =>
			{
				item.AddComponent<UIListItemContainer>();
				Kit.Obj("button", item.transform).AddComponent<UIButton>();
				Kit.Text("label", item.transform, null);
				Kit.Obj("flag", item.transform, new Vector3(-150f, 0f, 0f)).AddComponent<PackedSprite>();
			});

			chooser.positionFirstGroupOfLetters = Kit.Obj("PosFirstGroupOfLetters", root.transform, new Vector3(-430f, 200f, 0f)).transform;
			chooser.positionSecondGroupOfLetters = Kit.Obj("PosSecondGroupOfLetters", root.transform, new Vector3(-330f, 200f, 0f)).transform;
			chooser.deltaPosLetters = new Vector2(45f, 55f);
			chooser.letterPrefab = Engine.Prefab("Letter", letter =>
			{
				letter.AddComponent<UIButton>();
				Kit.Text("label", letter.transform, null);
			});

			chooser.sprTxtChooseYourCountry = Kit.Text("ChooseYourCountryText", root.transform, "CHOOSE_COUNTRY");
			chooser.sprTxtChooseYourCountry.transform.localPosition = new Vector3(300f, 150f, 0f);
			chooser.sprTxtYourCountryLabel = Kit.Text("YourCountryLabel", root.transform, "COUNTRY");
			chooser.sprTxtYourCountryLabel.transform.localPosition = new Vector3(300f, 150f, 0f);
			chooser.sprTxtYourCountryName = Kit.Text("YourCountryName", root.transform, null);
			chooser.sprTxtYourCountryName.transform.localPosition = new Vector3(300f, 100f, 0f);
			chooser.sprYourCountryFlag = Kit.Obj("YourCountryFlag", root.transform, new Vector3(300f, 20f, 0f)).AddComponent<PackedSprite>();

			// OK and Cancel sit in a group of their own, away from the texts.
			Transform buttons = Kit.Obj("Buttons", root.transform).transform;
			chooser.buttonOK = Kit.Button("OkButton", buttons, chooser, "OkButtonHasBeenHit").gameObject;
			chooser.buttonOK.transform.localPosition = new Vector3(380f, -250f, 0f);
			chooser.buttonCANCEL = Kit.Button("CancelButton", buttons, chooser, "CancelButtonHasBeenHit").gameObject;
			chooser.buttonCANCEL.transform.localPosition = new Vector3(200f, -250f, 0f);

			chooser.msgGOPrefab = Engine.Prefab("CountryMessage", msg => msg.AddComponent<SpriteText>());
		}
	}
}
