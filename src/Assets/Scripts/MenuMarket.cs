/*
 * Drives the in-app market popup. It shows the player's credit total and the booster instructions,
 * highlights the selected item with a halo, and swaps in that item's description prefab. Picking
 * an item rebuilds the view only when it differs from the current selection. The back button is
 * hidden while the buy-credits menu is open.
 */
using UnityEngine;
using System.Collections.Generic;

//********************************************
// The markte pop-up
//********************************************
public class MenuMarket : AnimatedPopup
{
	/// <summary>
	/// Inspector-filled entry pairing an item id with its button and the description prefab shown
	/// when that item is selected.
	/// </summary>
	[System.Serializable]
	public class InAppItemButton
	{
		public string inApp;
		public UIButton button;
		public GameObject descriptionPrefab;
	}
    public List<InAppItemButton> listInApppItems = new List<InAppItemButton>();
    private Dictionary<string,InAppItemButton> dicoInApppItems = new Dictionary<string,InAppItemButton>();

	private InAppItemButton currInAppItemButton;

	public static MenuMarket manager;

	public SpriteText sprTxtCredits;

	public Transform halo;
	public float haloOffsetY;

	public GameObject itemDescriptionsEmptyGO;

	/// <summary>
	/// Holds the single description instance; it is destroyed before a new one is made, so repeated
	/// selections do not stack descriptions.
	/// </summary>
	[HideInInspector] 
	public GameObject itemDescriptionsGO; //the description of the selected item
	public Vector3 descriptionLocalPos;
	
	
	//UI references
	public GameObject backButton;
	public SpriteText sprTxtInstructionsBoosterCredits;

	//***********
	// Awake()
	//***********
	public override void Awake()
	{
        base.Awake();

		if (!manager)
		{
			manager = this;
		}
	}

	public void SetCredits()
	{
		sprTxtCredits.Text = CreditsManager.manager.credits.ToString();
	}

	//**************
	// Start
	//**************
	private void Start()
	{ 
		foreach(InAppItemButton  butIt in listInApppItems)
		{
			// Item buttons start hidden, and the halo too, so nothing looks selected until an item
			// is chosen.
			butIt.button.gameObject.SetActiveRecursively(false);	
		}

		StartCoroutine("AnimateIn");

		halo.gameObject.SetActiveRecursively(false);

		SetCredits();

		// The localized instruction text is a format string, and the boost cost fills its
		// placeholder.
		sprTxtInstructionsBoosterCredits.Text = string.Format(LANG.manager.TEXT("INSTRUCTIONS_CREDITS_BOOSTERS"),StoreKitANDROIDCustomManager.manager.BoostCost);
	}
	
	//***********
	// Update
	//***********
	private void Update()
	{
		// Re-evaluated every frame so the back button comes back as soon as the buy-credits menu
		// closes.
		backButton.SetActiveRecursively(!Menu.manager.menuBuyCreditsIsDisplayed);
	}

	//***************
	// BackButtonHasBeenHit
	//***************
	private void BackButtonHasBeenHit()
	{
		StartCoroutine("AnimateOut");
	}

	//*************************
	// Credits button has been hit
	//*******************
	private void CreditsButtonHasBeenHit()
	{
		Menu.manager.BuyCreditsHasBeenHit();
	}
	
	//*****************
	// ResetInAppItemInformations
	//*****************
	private void ResetInAppItemInformations(InAppItemButton inAppItemButton)
	{
		halo.gameObject.SetActiveRecursively(true);
		// Only x and y follow the button, with y shifted by haloOffsetY; the halo keeps its own
		// depth.
		halo.position = new Vector3(inAppItemButton.button.transform.position.x,inAppItemButton.button.transform.position.y+haloOffsetY,halo.position.z);
		//update the item description associated with the button
		if (itemDescriptionsGO)
		{
			Destroy(itemDescriptionsGO);
		}
		itemDescriptionsGO = Instantiate(inAppItemButton.descriptionPrefab) as GameObject;
		itemDescriptionsGO.transform.parent = transform;
		itemDescriptionsGO.transform.localPosition = descriptionLocalPos;
	}
	
	//**********************
	//InAppItemButtonHasBeenHit
	//**********************
	private void InAppItemButtonHasBeenHit(InAppItemButton inAppItemButton)
	{
		//nothing to do if it's already been selected
		if (currInAppItemButton != inAppItemButton)
		{
			//set the new current button
			currInAppItemButton = inAppItemButton;
			//update  infos
			ResetInAppItemInformations(inAppItemButton);
		}
	}

}
