/*
 * Manages the statistics popup. Three tab buttons each replace the single panel under the popup
 * with a general, countries or events panel prefab and move a halo behind the pressed tab. Start
 * adds the shared world challenge button, opens the general tab by default and plays the
 * in-animation. The back button is hidden while the country chooser is displayed.
 */
using UnityEngine;


//*************************************************************
// Manage the buttons (events, country, classic) on the top
// of the stats popup and the related panels' content
// Also manage the world challenge button which is common between these 3 buttons
//*************************************************************
public class MenuStatistiques : AnimatedPopup
{
	public static MenuStatistiques manager;

	//references towards panels prefabs
	public GameObject statsGeneralPanelGOPrefab;
	public GameObject statsCountriesPanelGOPrefab;
	public GameObject statsEventsPanelGOPrefab;

	/// <summary>
	/// Tracks the one panel on screen so each tab switch can destroy it before creating the next.
	/// </summary>
	[HideInInspector] 
	public GameObject statsPanelGO;

	/// <summary>
	/// Marker transforms: the tab positions used to place the halo, and the spot where the world
	/// challenge button is created.
	/// </summary>
	public Transform buttonGeneral;
	public Transform buttonCountries;
	public Transform buttonEvents;
	public Transform buttonWorldChallenge;
	public Transform halo;

	//UI references
	public GameObject backButton;
	
	//***********************
	// Instantiate buttons
	//***********************
    private void InstantiateWorldChallengeButton()
    {
        GameObject GO = Instantiate(Menu.manager.buttonWorldChallengeGOPrefab) as GameObject;
        
        GO.transform.parent = transform;
        GO.transform.position = buttonWorldChallenge.position;

        UIButton butt = GO.GetComponent<UIButton>();
        // The button's clicks go to the main Menu's world challenge handler, not to this popup.
        butt.methodToInvoke = "WorldChallengeButtonHasBeenHit";
        butt.scriptWithMethodToInvoke = Menu.manager;
    }


	//**************
	// Update
	//**************
	private void Update()
	{
		// Checked every frame so the back button reappears once the country chooser closes.
		backButton.SetActiveRecursively(!Menu.manager.chooseCountryPopupIsDisplayed);
	}

	//***********
	//Awake
	//***********
	public override void Awake()
	{
        base.Awake();

		if (!manager)
		{
			manager = this;
		}
	}

	//*************
	// Start
	//*************
	private void Start()
	{
		//Instantiate the world challenge button
        InstantiateWorldChallengeButton();

		//By default, select the Stats general button
		GeneralButtonHasBeenHit();


		StartCoroutine("AnimateIn");
	}

	//***********************
	// BackButtonHasBeenHit
	//***********************
	private void BackButtonHasBeenHit()
	{
		StartCoroutine("AnimateOut");
	}

	//********************************
	// GeneralButtonHasBeenHit
	//********************************
	private void GeneralButtonHasBeenHit()
	{
		// Destroying first means switching tabs never leaves two panels stacked under the popup.
		Destroy(statsPanelGO);
		statsPanelGO = Instantiate(statsGeneralPanelGOPrefab) as GameObject;
		statsPanelGO.transform.parent = transform;

		// An offset of 0.05 along z places the halo just behind the tab button.
		halo.position = buttonGeneral.position+Vector3.forward*0.05f;
	}

	//*******************************
	// EventsButtonHasBeenHit
	//******************************
	private void EventsButtonHasBeenHit()
	{
		// Same replace-then-highlight steps as the general tab, using the events prefab and the
		// events tab position.
		Destroy(statsPanelGO);
		statsPanelGO = Instantiate(statsEventsPanelGOPrefab) as GameObject;
		statsPanelGO.transform.parent = transform;

		halo.position = buttonEvents.position+Vector3.forward*0.05f;
	}

	//****************************
	// CountriesButtonHasBeenHit
	//****************************
	private void CountriesButtonHasBeenHit()
	{
		// Same replace-then-highlight steps as the general tab, using the countries prefab and the
		// countries tab position.
		Destroy(statsPanelGO);
		statsPanelGO = Instantiate(statsCountriesPanelGOPrefab) as GameObject;
		statsPanelGO.transform.parent = transform;

		halo.position = buttonCountries.position+Vector3.forward*0.05f;
	}
	

}
