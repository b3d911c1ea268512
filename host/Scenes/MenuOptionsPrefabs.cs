// Stand-in for the Unity prefabs of the menu's options, help, market and buy-credits (Android) popups.
using UnityEngine;

namespace Host
{
	public static class MenuOptionsPrefabs
	{
		public const int HelpPages = 3;

		// Options: pseudo, version, music and sound toggles, country, help, modify pseudo, about, back.
		public static void BuildOptions(GameObject root)
		{
			root.transform.position = new Vector3(0f, 0f, -1f);
			MenuOptions options = root.AddComponent<MenuOptions>();
			Kit.Animated(options);

			Kit.Label("OptionsTitle", root.transform, "OPTIONS", new Vector3(0f, 260f, 0f));
			Kit.Label("OptionsPseudoLabel", root.transform, "PSEUDO", new Vector3(-200f, 180f, 0f));
			options.sprTxtPseudo = Kit.Label("OptionsPseudo", root.transform, null, new Vector3(0f, 180f, 0f));
			Kit.Label("OptionsVersionLabel", root.transform, "VERSION", new Vector3(-200f, -260f, 0f));
			options.sprTxtGameVersion = Kit.Label("OptionsVersion", root.transform, null, new Vector3(-100f, -260f, 0f));

			options.musicToggleButton = Kit.Toggle("OptionsMusicButton", root.transform, options, "MusicButtonHasBeenHit", "MUSIC", new Vector3(-150f, 80f, 0f));
			options.soundToggleButton = Kit.Toggle("OptionsSoundButton", root.transform, options, "SoundButtonHasBeenHit", "SOUNDS", new Vector3(150f, 80f, 0f));

			Kit.Button("OptionsCountryButton", root.transform, options, "CountryButtonHasBeenHit", "COUNTRY", new Vector3(-150f, -40f, 0f));
			Kit.Button("OptionsHelpButton", root.transform, options, "HelpButtonHasBeenHit", "HELP", new Vector3(150f, -40f, 0f));
			Kit.Button("OptionsModifyPseudoButton", root.transform, options, "ModifyPseudoButtonHasBeenHit", "MODIFY_PSEUDO", new Vector3(250f, 180f, 0f));
			Kit.Button("OptionsAboutButton", root.transform, options, "AboutButtonHasBeenHit", "ABOUT", new Vector3(0f, -150f, 0f));
			options.backButtonGO = Kit.Button("OptionsBackButton", root.transform, options, "BackButtonHasBeenHit", "BACK", new Vector3(380f, -260f, 0f)).gameObject;
		}

		// Help: pages HelpPage1..3 (one text each), left, right, back. The Android set is the one shown;
		// both sets have the same length (MenuHelp wraps with the first set's length).
		public static void BuildHelp(GameObject root)
		{
			root.transform.position = new Vector3(0f, 0f, -3f);
			MenuHelp help = root.AddComponent<MenuHelp>();
			Kit.Animated(help);
			help.localOffset = new Vector3(0f, 0f, -0.5f);
			help.helpGOPrefabs = new GameObject[HelpPages];
			help.helpGOPrefabsANDROID = new GameObject[HelpPages];
			for (int i = 0; i < HelpPages; i++)
			{
				string id = "HELP_PAGE" + (i + 1);
				GameObject page = Engine.Prefab("HelpPage" + (i + 1), go => Kit.Text("HelpPageText", go.transform, id));
				help.helpGOPrefabs[i] = page;
				help.helpGOPrefabsANDROID[i] = page;
			}

			Kit.Label("HelpTitle", root.transform, "HELP", new Vector3(0f, 260f, 0f));
			Kit.Button("HelpLeftButton", root.transform, help, "LeftButtonHasBeenHit", null, new Vector3(-420f, 0f, 0f));
			Kit.Button("HelpRightButton", root.transform, help, "RightButtonHasBeenHit", null, new Vector3(420f, 0f, 0f));
			Kit.Button("HelpBackButton", root.transform, help, "BackButtonHasBeenHit", "BACK", new Vector3(380f, -260f, 0f));
		}

		// Market: credits, the booster instructions, buy credits, back. No in-app item: MenuMarket hides
		// them all at Start and never binds their handler.
		public static void BuildMarket(GameObject root)
		{
			root.transform.position = new Vector3(0f, 0f, -1f);
			MenuMarket market = root.AddComponent<MenuMarket>();
			Kit.Animated(market);

			Kit.Label("MarketTitle", root.transform, "MARKET", new Vector3(0f, 260f, 0f));
			Kit.Label("MarketCreditsLabel", root.transform, "CREDITS", new Vector3(100f, 180f, 0f));
			market.sprTxtCredits = Kit.Label("MarketCredits", root.transform, null, new Vector3(0f, 180f, 0f));
			market.sprTxtInstructionsBoosterCredits = Kit.Label("MarketBoosterInstructions", root.transform, null, new Vector3(0f, 0f, 0f));
			market.halo = Kit.Obj("MarketHalo", root.transform).transform;
			market.halo.gameObject.AddComponent<PackedSprite>();
			market.haloOffsetY = 40f;
			market.itemDescriptionsEmptyGO = Kit.Obj("MarketItemDescriptions", root.transform, new Vector3(0f, -120f, 0f));
			market.descriptionLocalPos = new Vector3(0f, -120f, -0.5f);

			Kit.Button("MarketCreditsButton", root.transform, market, "CreditsButtonHasBeenHit", "BUY_CREDITS", new Vector3(0f, 120f, 0f));
			market.backButton = Kit.Button("MarketBackButton", root.transform, market, "BackButtonHasBeenHit", "BACK", new Vector3(380f, -260f, 0f)).gameObject;
		}

		// Buy credits (Android, landscape): credits, six packs, the purchase message, back.
		public static void BuildBuyCreditsANDROID(GameObject root)
		{
			root.transform.position = new Vector3(0f, 0f, -5f);
			MenuBuyCreditsANDROID buy = root.AddComponent<MenuBuyCreditsANDROID>();

			Kit.Label("BuyCreditsTitle", root.transform, "BUY_CREDITS", new Vector3(0f, 260f, 0f));
			Kit.Label("BuyCreditsCreditsLabel", root.transform, "CREDITS", new Vector3(100f, 200f, 0f));
			buy.sprTxtCredits = Kit.Label("BuyCreditsCredits", root.transform, null, new Vector3(0f, 200f, 0f));
			for (int i = 1; i <= 6; i++)
				Kit.Button("BuyCredits" + i + "Button", root.transform, buy, "Credits" + i + "HasBeenHit", null,
					new Vector3(-300f + 300f * ((i - 1) % 3), i <= 3 ? 60f : -100f, 0f));
			buy.messagePrefab = Engine.Prefab("BuyCreditsMessage", go => go.AddComponent<SpriteText>());
			buy.backButton = Kit.Button("BuyCreditsBackButton", root.transform, buy, "BackButtonHasBeenHit", "BACK", new Vector3(380f, -260f, 0f)).gameObject;
		}
	}
}
