using UnityEngine;
using System.Collections.Generic;

//***********************************************************************
// Game Modes Menu
//***********************************************************************

public class MenuGameModes : AnimatedPopup
{
	/// <summary>
	/// Static handle set only by the first instance to wake; a later instance leaves it pointing at
	/// the first one.
	/// </summary>
	public static MenuGameModes manager;

	[System.Serializable]
	public class GameModeButton
	{
		public GameModesManager.GAME_MODES gameMode;
		public UIButton button;

	}
	public List<GameModeButton> listGameModeButtons = new List<GameModeButton>();
	/// <summary>
	/// Filled in Awake from listGameModeButtons. Dictionary.Add throws on a repeated key, so each
	/// game mode may appear only once in the inspector list.
	/// </summary>
	private Dictionary<GameModesManager.GAME_MODES, GameModeButton> dicoGameModeButtons = new Dictionary<GameModesManager.GAME_MODES, GameModeButton>();

	private GameModeButton currGameModeButton;
    public Transform halo;

    public SpriteText sprTxtGameMode;	//the name of the game mode selected

	public SpriteText sprTxtGameModeDescription; //the description of the selected mode

	public GameObject recordLevelGO;
	public GameObject recordWorldGO;
	public GameObject recordPersoGO;

	public SpriteText sprTxtRecordLevel;	//best record ever regardless of the country
	public SpriteText sprTxtRecordWorld;	//the best worldwide record for this game mode
	public SpriteText sprTxtRecordPerso;	//the personnal record for this game mode (any country)
	
	public UIButton sprCurrentCtryFlagButton; //the current country flag
	public SpriteText sprTxtSupportedCtryName; //the name of the player's current country
	
	//UI References
	public GameObject backButton;

	// Reset the informations associated with the game mode
	private void ResetGameModeInformations(GameModeButton gameModeButton)
	{
		
        // Offset 0.05 along forward puts the halo just behind the selected button.
        halo.position = gameModeButton.button.transform.position + Vector3.forward * 0.05f;
		//Reset the low description
		sprTxtGameMode.Text = (LANG.manager.TEXT("MODE")+" "+GameModesManager.manager.GetGameModeTitle(gameModeButton.gameMode)+" :").Replace('\n', ' ');
		sprTxtGameModeDescription.Text = GameModesManager.manager.GetGameModeDescription(gameModeButton.gameMode);
		
		//Reset the record choice (regarding game mode)
		switch (gameModeButton.gameMode)
		{
		// Challenge shows the world and personal records; -1 means no record yet and is shown as
		// "-".
		case GameModesManager.GAME_MODES.challenge:
			recordLevelGO.SetActiveRecursively(false);
			recordWorldGO.SetActiveRecursively(true);
			recordPersoGO.SetActiveRecursively(true);
			
			sprTxtRecordPerso.Text = (PlayerManager.manager.GetPersonalSessionRecord(GameModesManager.GAME_MODES.challenge) == -1) ? "-":PlayerManager.manager.GetPersonalSessionRecord(GameModesManager.GAME_MODES.challenge).ToString();
			sprTxtRecordWorld.Text = (PlayerManager.manager.GetWorldSessionRecord(GameModesManager.GAME_MODES.challenge) == -1) ? "-":PlayerManager.manager.GetWorldSessionRecord(GameModesManager.GAME_MODES.challenge).ToString();
			break;
		// Single event shows no record at all; its records are shown in the single event menu
		// instead.
		case GameModesManager.GAME_MODES.singleEvent:
			recordLevelGO.SetActiveRecursively(false);
			recordWorldGO.SetActiveRecursively(false);
			recordPersoGO.SetActiveRecursively(false);
			break;
		case GameModesManager.GAME_MODES.survival:
			recordLevelGO.SetActiveRecursively(false);
			recordWorldGO.SetActiveRecursively(true);
			recordPersoGO.SetActiveRecursively(true);
			
			// Survival values are shown plus one, e.g. a stored 4 displays "5"; -1 still displays
			// "-".
			sprTxtRecordPerso.Text = (PlayerManager.manager.GetPersonalSessionRecord(GameModesManager.GAME_MODES.survival) == -1) ? "-":((PlayerManager.manager.GetPersonalSessionRecord(GameModesManager.GAME_MODES.survival))+1).ToString();
			sprTxtRecordWorld.Text = (PlayerManager.manager.GetWorldSessionRecord(GameModesManager.GAME_MODES.survival) == -1) ? "-":((PlayerManager.manager.GetWorldSessionRecord(GameModesManager.GAME_MODES.survival) + 1)).ToString();
			break;
		}
	}

	//************************
	// Awake
	//************************
	public override void Awake()
	{
        base.Awake();

		if (!manager)
		{
			manager = this;
		}
		//Retrieve the buttons info from the inspector and store them in dico
		foreach(GameModeButton gameModeButtonIt in listGameModeButtons)
		{
			// The proxy is parented under the button so it goes away with it. The button calls
			// ButtonHasBeenHit on the proxy, which is set to send GameModeButtonHasBeenHit with
			// this entry to this popup.
			dicoGameModeButtons.Add(gameModeButtonIt.gameMode,gameModeButtonIt);
			
			//Attach a ProxyButton script to each button
			GameObject proxyGO = new GameObject("buttonProxy");
			proxyGO.transform.parent = gameModeButtonIt.button.transform;
			ProxyButton proxy = proxyGO.AddComponent<ProxyButton>();
			proxy.messageToSend = "GameModeButtonHasBeenHit";
			proxy.objectToSendMessageTo = transform;
			proxy.parameter = gameModeButtonIt;
			gameModeButtonIt.button.scriptWithMethodToInvoke = proxy;
			gameModeButtonIt.button.methodToInvoke = "ButtonHasBeenHit";		
		}

	}

	//***********
	// Update
	//***********
	private void Update()
	{
		// The back button is hidden while the country chooser popup is open.
		backButton.SetActiveRecursively(!Menu.manager.chooseCountryPopupIsDisplayed);
	}

	//************************
	// Reset CountryFlag
	//************************
	public void ResetCtryFlag()
	{
        CountryManager.Country Ctry = CountryManager.manager.GetCountry(PlayerManager.manager.currentCountry);

		// With no matching country, the name and flag keep their previous content.
		if (Ctry != null)
		{
			//Ctry represents the country we have to display
			//Update the flag mesh
			sprTxtSupportedCtryName.Text = Ctry.name;
			

			if (Ctry.hasFlag)
			{
                // Flags sit in 64-pixel cells indexed by posOnMap, e.g. posOnMap (3,2) gives the
                // rect (192,128,64,64).
                sprCurrentCtryFlagButton.SetUVsFromPixelCoords(new Rect(Ctry.posOnMap.x*64,Ctry.posOnMap.y*64,64,64));
            }
			else 
			{
				// Countries without a flag use this fixed 63x63 region.
				sprCurrentCtryFlagButton.SetUVsFromPixelCoords(new Rect(961,961,63,63));
			}
		}
	}

	//************
	// Start
	//************
	private void Start()
	{
		//By default select the classic button
		GameModeButtonHasBeenHit(dicoGameModeButtons[GameModesManager.GAME_MODES.challenge]);
		
		StartCoroutine("AnimateIn");

		ResetCtryFlag();

		// The flag is consumed once and cleared so that reopening this menu does not jump to the
		// single event menu again.
		if (ResetFlagsShortcutsMenu.manager.isOPENCHOOSEEVENT)
		{
			Menu.manager.GameModeHasBeenChosen(GameModesManager.GAME_MODES.singleEvent);
			ResetFlagsShortcutsMenu.manager.isOPENCHOOSEEVENT = false;
		}
	}

	//****************************
	// BackButtonHasBeenHit
	//****************************
	private void BackButtonHasBeenHit()
	{
		StartCoroutine("AnimateOut");
	}
	
	//*****************************
	// GameModeButtonHasBeenHit
	//*****************************
	private void GameModeButtonHasBeenHit(GameModeButton gameModeButton)
	{
        // First time we hit this game mode we just update its content
        // Second time we hit it (when it is already selected) we really choose a game mode
		if (currGameModeButton == gameModeButton)
		{
			Menu.manager.GameModeHasBeenChosen(gameModeButton.gameMode);
		}
		else
		{
			//update the game mode infos
			ResetGameModeInformations(gameModeButton);
			
			//remove the scaleswing effect on the current mode button
			if (currGameModeButton != null)
			{
				RemoveScaleSwingEffectFromTarget(currGameModeButton.button.transform);
			}

			//set the new current button
			currGameModeButton = gameModeButton;

			//add a direct effect on the selected mode button
			AddScaleSwingEffectToTarget(gameModeButton.button.transform,0.25f,0.5f,1.15f);
		}
	}

	private void CountryFlagButtonHasBeenHit() 
	{
		Menu.manager.ChooseCountryHasBeenHit();
	}

}
