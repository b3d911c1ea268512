/*
 * Provides the in-event pause menu. It is a plain MonoBehaviour with no in or out animation, and
 * closing it simply destroys its object. Start syncs the sound toggles, loads the tip for the
 * current event and the credit total, and shows the home button only when allowed. It can also
 * open the buy-credits menu at once. The credits button spawns a buy-credits menu chosen and sized
 * by screen orientation.
 */
using UnityEngine;

public class MenuPause : MonoBehaviour
{ 
	public static MenuPause manager;
	
	public UIStateToggleBtn musicToggleButton;
	public UIStateToggleBtn soundToggleButton;
	
	public SpriteText sprTxtTip;
    public SpriteText sprTxtCredits;

    public GameObject menuBuyCreditsIPHONEHORIZ_GOPrefab;
    public GameObject menuBuyCreditsANDROIDHORIZ_GOPrefab;
    public GameObject menuBuyCreditsIPHONEVERT_GOPrefab;
    public GameObject menuBuyCreditsANDROIDVERT_GOPrefab;
    /// <summary>
    /// The buy-credits menu this pause menu spawned; each credits press replaces it.
    /// </summary>
    private GameObject menuBuyCreditsGO;

	public bool canDisplayHomeButton;
	public GameObject homeButtonGO;
	public bool openInAppStoreAtStart;

	//************
	// Awake
	//************
	private void Awake()
	{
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
		musicToggleButton.SetToggleState(SoundsManager.manager.isMusicON?"ON":"OFF");
		soundToggleButton.SetToggleState(SoundsManager.manager.isSoundON?"ON" : "OFF");
	}


	public void SetCredits()
	{
        
		sprTxtCredits.Text = CreditsManager.manager.credits.ToString();
	}
	//*****************
	// Start
	//*****************
	private void Start()
	{ 
		ResetSoundsMusicInfo();

		//manage the event tip
		sprTxtTip.Text = LANG.manager.TEXT(AthleticEvent.manager.eventSetup.eventName+"_TIP");

		//manage the displayed buttons regarding to the game mode
		homeButtonGO.SetActiveRecursively(canDisplayHomeButton);
		SetCredits();
		if (openInAppStoreAtStart)
		{
			CreditsButtonHasBeenHit();
		}
	}
	
	//************************
	// BackButtonHasBeenHit
	//************************
	private void BackButtonHasBeenHit()
	{
		 
		// Closes with no animation; the object and its children are removed.
		Destroy(gameObject);
	}

	//*************************
	// HomeButtonHasBeenHit
	//*************************
	private void HomeButtonHasBeenHit()
	{ 
		// The pause menu is removed before the loading screen handles the return home.
		Destroy(gameObject);
		EventLoadingScreen.manager.HomeButtonHasBeenHit();
	}
	
	//*****************************
	// SoundButtonHasBeenHit
	//*****************************
	private void SoundButtonHasBeenHit()
	{
		SoundsManager.manager.SwitchSound();
        ResetSoundsMusicInfo();
	}
	
	//****************************
	// MusicButtonHasBeenHit
	//****************************
	private void MusicButtonHasBeenHit()
	{
		SoundsManager.manager.SwitchMusic();
		ResetSoundsMusicInfo();
		//Toggle the music
		EventLoadingScreen.manager.ControlMusicFromPauseMenu();
	}

	//*******************
	// CreditsButtonHasBeenHit
	//*******************
	private void CreditsButtonHasBeenHit()
	{
        // Destroying any earlier instance keeps only one buy-credits menu alive.
        if (menuBuyCreditsGO)
        {
            Destroy(menuBuyCreditsGO);
        }
        
        // Landscape orientations get the horizontal prefab. Every other value, including portrait,
        // face-up or unknown, gets the vertical one.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight || Screen.orientation == ScreenOrientation.Landscape)
        {
                menuBuyCreditsGO = Instantiate(menuBuyCreditsANDROIDHORIZ_GOPrefab) as GameObject;
            
        } else {
                menuBuyCreditsGO = Instantiate(menuBuyCreditsANDROIDVERT_GOPrefab) as GameObject;
        }
        
        // Only true portrait orientations are rescaled, so a face-up or unknown device keeps the
        // vertical prefab at its own scale.
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            // Scales by the screen's short-to-long ratio relative to 2:3, and the float cast keeps
            // the division from truncating. For 640x960 the factor is about 1.0; for 768x1024 it
            // is 0.75/0.666666, about 1.125.
            menuBuyCreditsGO.transform.localScale *= (Mathf.Min(Screen.width,Screen.height)/(float)Mathf.Max(Screen.width,Screen.height))/0.666666f;
        }

        // Placed one unit lower in z than the pause menu.
        menuBuyCreditsGO.transform.position = transform.position-Vector3.forward;
	}
}
