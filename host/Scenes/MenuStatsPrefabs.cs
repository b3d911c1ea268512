// Stand-in for the Unity prefabs of the menu's statistics popup (general, countries, events panels) and missions popup.
using UnityEngine;

namespace Host
{
	public static class MenuStatsPrefabs
	{
		// Statistics: three tabs, the halo on the chosen tab, the world challenge button's place, back.
		// MenuStatistiques makes the panel of the chosen tab from one of the three panel prefabs.
		public static void BuildStats(GameObject root)
		{
			root.transform.position = new Vector3(0f, 0f, -1f);
			MenuStatistiques stats = root.AddComponent<MenuStatistiques>();
			Kit.Animated(stats);

			Kit.Label("StatsTitle", root.transform, "STATISTICS", new Vector3(0f, 280f, 0f));
			stats.buttonGeneral = Kit.Button("StatsGeneralButton", root.transform, stats, "GeneralButtonHasBeenHit", "GENERAL", new Vector3(-300f, 220f, 0f)).transform;
			stats.buttonCountries = Kit.Button("StatsCountriesButton", root.transform, stats, "CountriesButtonHasBeenHit", "COUNTRIES", new Vector3(-100f, 220f, 0f)).transform;
			stats.buttonEvents = Kit.Button("StatsEventsButton", root.transform, stats, "EventsButtonHasBeenHit", "EVENTS", new Vector3(100f, 220f, 0f)).transform;
			stats.buttonWorldChallenge = Kit.Obj("StatsPosWorldChallenge", root.transform, new Vector3(330f, 220f, 0f)).transform;
			stats.halo = Kit.Obj("StatsHalo", root.transform).transform;
			stats.halo.gameObject.AddComponent<PackedSprite>();
			stats.backButton = Kit.Button("StatsBackButton", root.transform, stats, "BackButtonHasBeenHit", "BACK", new Vector3(380f, -270f, 0f)).gameObject;

			stats.statsGeneralPanelGOPrefab = Engine.Prefab("StatsGeneralPanel", BuildGeneralPanel);
			stats.statsCountriesPanelGOPrefab = Engine.Prefab("StatsCountriesPanel", BuildCountriesPanel);
			stats.statsEventsPanelGOPrefab = Engine.Prefab("StatsEventsPanel", BuildEventsPanel);
		}

		// General: world rank, pseudo (modify pseudo), score, medals per level and total, country flag (opens the chooser).
		static void BuildGeneralPanel(GameObject root)
		{
			root.transform.position = new Vector3(0f, -20f, -1f);
			StatsGeneralPanel panel = root.AddComponent<StatsGeneralPanel>();

			Kit.Label("StatsWorldRankLabel", root.transform, "WORLD_RANK", new Vector3(-300f, 150f, 0f));
			panel.sprTxtWorldRank = Kit.Label("StatsWorldRank", root.transform, null, new Vector3(-100f, 150f, 0f));
			Kit.Label("StatsPseudoLabel", root.transform, "PSEUDO", new Vector3(-300f, 100f, 0f));
			panel.sprTxtPseudo = Kit.Label("StatsPseudo", root.transform, null, new Vector3(-100f, 100f, 0f));
			Kit.Button("StatsModifyPseudoButton", root.transform, panel, "ModifyPseudoButtonHasBeenHit", "MODIFY_PSEUDO", new Vector3(150f, 100f, 0f));
			Kit.Label("StatsScoreLabel", root.transform, "GLOBAL_SCORE", new Vector3(-300f, 50f, 0f));
			panel.sprTxtScoreTotal = Kit.Label("StatsScore", root.transform, null, new Vector3(-100f, 50f, 0f));

			panel.sprTxtNMedalsBronze = Kit.Label("StatsBronzeMedals", root.transform, null, new Vector3(-300f, -30f, 0f));
			panel.sprTxtNMedalsSilver = Kit.Label("StatsSilverMedals", root.transform, null, new Vector3(-200f, -30f, 0f));
			panel.sprTxtNMedalsGold = Kit.Label("StatsGoldMedals", root.transform, null, new Vector3(-100f, -30f, 0f));
			panel.sprTxtNTotalMedals = Kit.Label("StatsTotalMedals", root.transform, null, new Vector3(0f, -30f, 0f));

			panel.sprCurrentCtryFlagButton = Kit.Button("StatsCountryFlagButton", root.transform, panel, "CountryFlagButtonHasBeenHit", null, new Vector3(250f, -30f, 0f));
			Kit.Label("StatsCountryName", panel.sprCurrentCtryFlagButton.transform, null, new Vector3(0f, -50f, 0f));
		}

		// Countries: a list of the supported countries; the current one is the orange item, a button to the chooser.
		static void BuildCountriesPanel(GameObject root)
		{
			root.transform.position = new Vector3(0f, -20f, -1f);
			StatsCountriesPanel panel = root.AddComponent<StatsCountriesPanel>();
			panel.scrollListCountriesStats = Kit.Comp<UIScrollList>("StatsCountriesList", root.transform);
			panel.scrollListCountriesStats.viewableArea = new Vector2(800f, 400f);
			panel.listCountriesStatsItemPrefab = Engine.Prefab("CountryStatsItem", item => CountryItem(item));
			panel.listCountriesStatsItemOrangePrefab = Engine.Prefab("CountryStatsItemOrange", item =>
			{
				CountryItem(item);
				Kit.Obj("StatsCurrentCountryButton", item.transform).AddComponent<UIButton>();
			});
		}

		static void CountryItem(GameObject item)
		{
			item.AddComponent<UIListItemContainer>();
			Kit.Obj("flag", item.transform, new Vector3(-350f, 0f, 0f)).AddComponent<PackedSprite>();
			Kit.Label("countryName", item.transform, null, new Vector3(-250f, 0f, 0f));
			Kit.Label("nBronze", item.transform, null, new Vector3(0f, 0f, 0f));
			Kit.Label("nSilver", item.transform, null, new Vector3(80f, 0f, 0f));
			Kit.Label("nGold", item.transform, null, new Vector3(160f, 0f, 0f));
			Kit.Label("points", item.transform, null, new Vector3(300f, 0f, 0f));
		}

		// Events: a list of the available events between two empty items.
		static void BuildEventsPanel(GameObject root)
		{
			root.transform.position = new Vector3(0f, -20f, -1f);
			StatsEventsPanel panel = root.AddComponent<StatsEventsPanel>();
			panel.scrollListEventsStats = Kit.Comp<UIScrollList>("StatsEventsList", root.transform);
			panel.scrollListEventsStats.viewableArea = new Vector2(800f, 400f);
			panel.listEventsStatsEMPTYItemPrefab = Engine.Prefab("EventStatsEmptyItem", item => item.AddComponent<UIListItemContainer>());
			panel.listEventsStatsItemPrefab = Engine.Prefab("EventStatsItem", item =>
			{
				item.AddComponent<UIListItemContainer>();
				Kit.Obj("eventIconPos", item.transform, new Vector3(-350f, 0f, 0f));
				Kit.Obj("bronzeMedal", item.transform, new Vector3(-250f, 0f, 0f)).AddComponent<PackedSprite>();
				Kit.Obj("silverMedal", item.transform, new Vector3(-210f, 0f, 0f)).AddComponent<PackedSprite>();
				Kit.Obj("goldMedal", item.transform, new Vector3(-170f, 0f, 0f)).AddComponent<PackedSprite>();
				Kit.Label("eventName", item.transform, null, new Vector3(-100f, 0f, 0f));
				Kit.Label("eventRecordPerso", item.transform, null, new Vector3(100f, 0f, 0f));
				Kit.Label("eventRecordWorld", item.transform, null, new Vector3(220f, 0f, 0f));
				Kit.Label("eventSingleEventLevel", item.transform, null, new Vector3(340f, 0f, 0f));
			});
		}

		// Missions: the accomplished count, the world challenge button's place, the list of missions, back.
		public static void BuildMissions(GameObject root)
		{
			root.transform.position = new Vector3(0f, 0f, -1f);
			MenuMissions missions = root.AddComponent<MenuMissions>();
			Kit.Animated(missions);

			Kit.Label("MissionsTitle", root.transform, "MISSIONS", new Vector3(0f, 280f, 0f));
			Kit.Label("MissionsAccomplishedLabel", root.transform, "MISSIONS_ACCOMPLISHED", new Vector3(-300f, 220f, 0f));
			missions.sprTxtAccomplished = Kit.Label("MissionsAccomplished", root.transform, null, new Vector3(-100f, 220f, 0f));
			missions.buttonWorldChallenge = Kit.Obj("MissionsPosWorldChallenge", root.transform, new Vector3(330f, 220f, 0f)).transform;
			Kit.Button("MissionsBackButton", root.transform, missions, "BackButtonHasBeenHit", "BACK", new Vector3(380f, -270f, 0f));

			StatsMissionsPanel panel = Kit.Comp<StatsMissionsPanel>("MissionsPanel", root.transform);
			panel.transform.localPosition = new Vector3(0f, -20f, 0f);
			panel.scrollListMissionsStats = Kit.Comp<UIScrollList>("MissionsList", panel.transform);
			panel.scrollListMissionsStats.viewableArea = new Vector2(800f, 400f);
			panel.listEventsStatsEMPTYItemPrefab = Engine.Prefab("MissionEmptyItem", item => item.AddComponent<UIListItemContainer>());
			panel.listMissionsStatsItemPrefab = Engine.Prefab("MissionItem", item =>
			{
				item.AddComponent<UIListItemContainer>();
				Kit.Label("missionName", item.transform, null, new Vector3(-300f, 15f, 0f));
				Kit.Label("missionDescription", item.transform, null, new Vector3(-300f, -15f, 0f));
				Kit.Label("progress", item.transform, null, new Vector3(250f, 0f, 0f));
				Kit.Obj("stateOK", item.transform, new Vector3(350f, 0f, 0f)).AddComponent<PackedSprite>();
				Kit.Obj("stateNOK", item.transform, new Vector3(350f, 0f, 0f)).AddComponent<PackedSprite>();
			});
		}
	}
}
