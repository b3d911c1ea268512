/*
 * Runs the options popup. It shows the player's pseudo and the app version, mirrors the sound and
 * music settings on two toggle buttons, and passes the country, help and pseudo buttons on to the
 * main Menu. Each toggle handler flips the setting in SoundsManager first and only then refreshes
 * the buttons, so they show the new state.
 */
using UnityEngine;


//*************************************************************************************
// This script manage sound part of the option panel
//*************************************************************************************

public class MenuOptions : AnimatedPopup
{
	public static MenuOptions manager;

	public UIStateToggleBtn musicToggleButton;
	public UIStateToggleBtn soundToggleButton;

    public SpriteText sprTxtPseudo;

	//UI references
	public GameObject backButtonGO;

	public SpriteText sprTxtGameVersion;

	//************
	// Awake
	//************
	public override void Awake()
	{
        base.Awake();

		if (!manager)
		{
			manager = this;
		}
	}

	//****************************************
	// Reset Sounds and Music on/off Infos
	//****************************************
	private void ResetSoundsMusicInfo()
	{  
		// The toggle states are named ON and OFF and are read straight from the current
		// SoundsManager flags.
		musicToggleButton.SetToggleState(SoundsManager.manager.isMusicON?"ON":"OFF");
		soundToggleButton.SetToggleState(SoundsManager.manager.isSoundON?"ON" : "OFF");
	}

	//*****************
	// Start
	//*****************
	private void Start()
	{
        sprTxtPseudo.Text = PlayerManager.manager.pseudo;

        sprTxtGameVersion.Text = AppSettings.manager.appVersion;
		ResetSoundsMusicInfo();
		StartCoroutine("AnimateIn");
	}

	//************************
	// BackButtonHasBeenHit
	//************************
	private void BackButtonHasBeenHit()
	{ 
		StartCoroutine("AnimateOut");
	}
	
	//*****************************
	// SoundButtonHasBeenHit
	//*****************************
	private void SoundButtonHasBeenHit()
	{
        Debug.Log("SoundButtonHasBeenHit");
		SoundsManager.manager.SwitchSound();
        ResetSoundsMusicInfo();
	}
	
	//****************************
	// MusicButtonHasBeenHit
	//****************************
	private void MusicButtonHasBeenHit()
	{
		SoundsManager.manager.SwitchMusic();
		// The refresh must come after SwitchMusic; done earlier, the button would show the old
		// setting. The main Menu then restarts or stops the music to match.
		ResetSoundsMusicInfo();
		//Toggle the music
        Menu.manager.ResetMusic();
	}

    private void CountryButtonHasBeenHit()
    {
        Menu.manager.ChooseCountryHasBeenHit();
    }

	private void HelpButtonHasBeenHit()
	{
		Menu.manager.HelpHasBeenHit();
	}

	private void ModifyPseudoButtonHasBeenHit()
	{
		Menu.manager.ModifyPseudoButtonHasBeenHit();
	}

    private void AboutButtonHasBeenHit()
    {
    }

	//*****************
	// Update
	//*****************
	private void Update()
	{
		// Checked every frame, so the back button is hidden only while the country chooser popup
		// is on screen.
		backButtonGO.SetActiveRecursively(!Menu.manager.chooseCountryPopupIsDisplayed);
	}
}
