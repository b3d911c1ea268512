/*
 * Main menu controller that opens each sub-menu as a prefab instance, remembers the live instance
 * in a field, and starts game sessions through GameManager. Popups call back into its public
 * methods, such as GameModeHasBeenChosen or ChooseCountryHasBeenHit, through the static manager
 * field. Start forces landscape, syncs music with the sound setting, and opens the country chooser
 * when no country is saved. Other scripts read its flags to decide where ads may be shown.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake; later instances leave it unchanged.
	/// </summary>
	public static Menu manager;
	
	public Transform transfPosWorldChallenge;
	[HideInInspector]
	public GameObject buttonWorldChallengeGOPrefab;
	public string buttonWorldChallengeFrenchPrefabName;
	public string buttonWorldChallengeEnglishPrefabName;
	
	public UIButton buttonPlay;
	/// <summary>
	/// Each popup field holds the live instance or null. Unity's overloaded null test also treats a
	/// destroyed instance as null, and the display flags below rely on that.
	/// </summary>
	public GameObject menuGameModesGOPrefab;
	GameObject menuGameModesGO;
	public GameObject menuSingleEventGOPrefab;
	GameObject menuSingleEventGO;
	public GameObject menuOptionsGOPrefab;
	GameObject menuOptionsGO;
	public GameObject menuHelpGOPrefab;
	GameObject menuHelpGO;
	public GameObject menuMarketGOPrefab;
	GameObject menuMarketGO;
	public GameObject menuStatsGOPrefab;
	GameObject menuStatsGO;
	public GameObject menuMissionsGOPrefab;
	GameObject menuMissionsGO;
	public GameObject menuChooseCountryGOPrefab;
	GameObject menuChooseCountryGO;
	public GameObject menuBuyCreditsIPHONEHORIZ_GOPrefab;
	public GameObject menuBuyCreditsANDROIDHORIZ_GOPrefab;
	GameObject menuBuyCreditsGO;
	
	public GameObject moreGamesButtonGO;
	public bool destroyMoreGamesButtonGO = true;
	
	public GameObject missionsNewLabelGO;
	/// <summary>
	/// Stored only as the presence of a PlayerPrefs key. The setter ignores its value and writes 1,
	/// so assigning false still marks the button as clicked.
	/// </summary>
	bool missionButtonHasBeenClickedAtLeastOnce
	{
		get{ return PlayerPrefs.HasKey("MISSION_BUTTON_CLICKED"); }
		set{ PlayerPrefs.SetInt("MISSION_BUTTON_CLICKED", 1); }
	}
	public GameObject missionButtonGO;
	public float missionButtonYPosIfPub;
	public float missionButtonYPosIfNoPub;
	
	public bool menuBuyCreditsIsDisplayed{ get{ return menuBuyCreditsGO != null; } }
	public bool chooseCountryPopupIsDisplayed{ get{ return menuChooseCountryGO != null; } }
	
	/// <summary>
	/// True only while none of the seven listed popups exists and no event loading screen is up.
	/// </summary>
	public bool canDisplayMainMenuAd
	{
		get{ return !menuGameModesGO && !menuOptionsGO && !menuMarketGO && !menuStatsGO && !menuChooseCountryGO && !menuHelpGO && !menuMissionsGO && !GameManager.manager.eventLoadingScreenIsDisplayed; }
	}
	/// <summary>
	/// True when at least one listed popup is open, no MenuBuyCreditsIPHONE has registered as
	/// manager, and no event loading screen is showing.
	/// </summary>
	public bool canDisplayOtherMenusAd
	{
		get{ return (menuGameModesGO || menuOptionsGO || menuMarketGO || menuStatsGO || menuChooseCountryGO || menuHelpGO || menuMissionsGO ) && !MenuBuyCreditsIPHONE.manager && !GameManager.manager.eventLoadingScreenIsDisplayed; }
	}
	
	void Awake()
	{
		if(manager == null)
			manager = this;
	}

	// Use this for initialization
	void Start ()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		if(destroyMoreGamesButtonGO)
			Destroy(moreGamesButtonGO);
		if(missionButtonHasBeenClickedAtLeastOnce)
			Destroy(missionsNewLabelGO);
		
		// The prefab must be resolved before InstantiateWorldChallengeButton runs. French loads
		// the French prefab name from Resources, and every other language falls back to the
		// English one.
		if(buttonWorldChallengeGOPrefab == null)
		{
			switch(LANG.manager.lang)
			{
			case LANG.LANGUAGE.FRENCH:
				buttonWorldChallengeGOPrefab = Resources.Load(buttonWorldChallengeFrenchPrefabName) as GameObject;
				break;
				
			default:
				buttonWorldChallengeGOPrefab = Resources.Load(buttonWorldChallengeEnglishPrefabName) as GameObject;
				break;
			}
		}
		
		InstantiateWorldChallengeButton();
		
		ResetMusic();
		
		
		// With no saved country, the chooser opens at once.
		if(string.IsNullOrEmpty(PlayerManager.manager.currentCountry))
			Menu.manager.ChooseCountryHasBeenHit();

		if(ResetFlagsShortcutsMenu.manager.isOPENCHOOSEEVENT)
		{
			PlayButtonHasBeenHit();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Re-applied every frame, so the mission button moves to the other height as soon as the
		// first ad arrives. Only y changes; x and z are kept.
		if(AdManager.manager.atLeastOneAdHasBeenReceived)
		{
			missionButtonGO.transform.position = new Vector3(missionButtonGO.transform.position.x, missionButtonYPosIfPub, missionButtonGO.transform.position.z);
		}
		else
		{
			missionButtonGO.transform.position = new Vector3(missionButtonGO.transform.position.x, missionButtonYPosIfNoPub, missionButtonGO.transform.position.z);
		}
	}
	
	void InstantiateWorldChallengeButton()
	{
		GameObject worldChallengeGO = Instantiate(buttonWorldChallengeGOPrefab) as GameObject;
		worldChallengeGO.transform.parent = transform;
		worldChallengeGO.transform.position = transfPosWorldChallenge.position;
		UIButton worldChallengeButton = worldChallengeGO.GetComponent<UIButton>();
		// The handler is wired by method name, so renaming WorldChallengeButtonHasBeenHit breaks
		// this button without a compile error.
		worldChallengeButton.methodToInvoke = "WorldChallengeButtonHasBeenHit";
		worldChallengeButton.scriptWithMethodToInvoke = this;
	}
	
	void PlayButtonHasBeenHit()
	{
		// Each open handler destroys any existing instance first, so a field holds at most one
		// popup of its kind.
		if(menuGameModesGO)
			Destroy(menuGameModesGO);
		menuGameModesGO = Instantiate(menuGameModesGOPrefab) as GameObject;
		GameManager.AddScaleSwingEffectToTarget(buttonPlay.transform, 0.25f, 0.5f, 1.15f, 2);
	}
	
	void OptionsButtonHasBeenHit()
	{
		if(menuOptionsGO)
			Destroy(menuOptionsGO);
		menuOptionsGO = Instantiate(menuOptionsGOPrefab) as GameObject;
	}
	void MarketButtonHasBeenHit()
	{
		if(menuMarketGO)
			Destroy(menuMarketGO);
		menuMarketGO = Instantiate(menuMarketGOPrefab) as GameObject;
	}
	void StatsButtonHasBeenHit()
	{
		if(menuStatsGO)
			Destroy(menuStatsGO);
		menuStatsGO = Instantiate(menuStatsGOPrefab) as GameObject;
	}
	void MoreGamesButtonHasBeenHit()
	{
		Application.OpenURL(AppSettings.manager.urlOtherGames + AppSettings.manager.moreGamesParametersString);
	}
	void WorldChallengeButtonHasBeenHit()
	{
		// Only the achievement update depends on connectivity; the results page is opened either
		// way.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		AchievementManager.manager.SetBooleanAchievementProgress("WORLD_CHALLENGE_CLICK_ONCE", true);
		Application.OpenURL(AppSettings.manager.urlWorldChallenge + AppSettings.manager.commonParametersString + "&action=RESULTS");
	}
	
	public void ModifyPseudoButtonHasBeenHit(){
		Application.OpenURL(AppSettings.manager.urlWorldChallenge + AppSettings.manager.commonParametersString + "&action=pseudo");
	}
	
	public void SingleEventHasBeenChosen(AthleticEventsSetup.EventSetup eventSetup)
	{
		Destroy (menuGameModesGO);
		GameManager.manager.StartSingleEventSession (eventSetup, 0);
	}
	
	public void GameModeHasBeenChosen(GameModesManager.GAME_MODES gameMode)
	{
		switch(gameMode)
		{
		case GameModesManager.GAME_MODES.challenge:
			Destroy((Object)menuGameModesGO);
			GameManager.manager.StartChallengeSession();
			break;
			
		// Single event keeps the game-modes popup open and stacks the event picker over it.
		// Challenge and survival close it and start a session, and any other value does nothing.
		case GameModesManager.GAME_MODES.singleEvent:
			if(menuSingleEventGO)
				Destroy(menuSingleEventGO);
			menuSingleEventGO = Instantiate(menuSingleEventGOPrefab) as GameObject;
			break;
			
		case GameModesManager.GAME_MODES.survival:
			Destroy((Object)menuGameModesGO);
			GameManager.manager.StartSurvivalSession();
			break;
		}
	}
	
	public void ChooseCountryHasBeenHit()
	{
		if(menuChooseCountryGO)
			Destroy(menuChooseCountryGO);
		menuChooseCountryGO = Instantiate(menuChooseCountryGOPrefab) as GameObject;
	}
	
	public void HelpHasBeenHit()
	{
		Destroy(menuHelpGO);
		menuHelpGO = Instantiate(menuHelpGOPrefab) as GameObject;
	}
	
	public void BuyCreditsHasBeenHit()
	{
		if(menuBuyCreditsGO)
			Destroy(menuBuyCreditsGO);
		
		menuBuyCreditsGO = Instantiate(menuBuyCreditsANDROIDHORIZ_GOPrefab) as GameObject;
	}
	
	public void MissionsButtonHasBeenHit()
	{
		// Persists the click, so every later Start removes the new-label at once.
		missionButtonHasBeenClickedAtLeastOnce = true;
		
		Destroy(missionsNewLabelGO);
		
		if(menuMissionsGO)
			Destroy(menuMissionsGO);
		menuMissionsGO = Instantiate(menuMissionsGOPrefab) as GameObject;
	}
	
	public void StopMusic()
	{
		audio.Stop();
	}
	
	public void PlayMusic()
	{
		audio.Play();
	}
	
	public void ResetMusic()
	{
		// Brings the menu's AudioSource in line with the saved music setting.
		if(SoundsManager.manager.isMusicON)
			PlayMusic();
		else
			StopMusic();
	}
}
