using UnityEngine;
using System.Collections.Generic;


//***************************
// Single event menu
//***************************

public class MenuSingleEvent : AnimatedPopup
{
	public static MenuSingleEvent manager;

	[System.Serializable]
	public class GameModeButton
	{
		public GameModesManager.GAME_MODES gameMode;
        public UIButton button;
    }
    public List<GameModeButton> listGameModeButtons = new List<GameModeButton>();
    private Dictionary<GameModesManager.GAME_MODES, GameModeButton> dicoGameModeButtons = new Dictionary<GameModesManager.GAME_MODES, GameModeButton>();

    //The halo used to hilight the selected button logo
	public Transform halo;
 
    //the banner
    public SpriteText sprTxtBannerSingleEvent;
    
    //UI references
	public SpriteText sprTxtEvent;
	public SpriteText sprTxtEventDescription;
	public SpriteText sprTxtLevel;
	public SpriteText sprTxtWorldRecord;
	public SpriteText sprTxtPlayerRecord;
	
	//To anticipate new events to choose from
	public UIScrollList scrollListEventsTop;
    public UIScrollList scrollListEventsBottom;
	//logo prefab to display in the scroll list
	public GameObject listEventItemPrefab;

	//the current eventButton that has been selected
	private UIButton currButton;


	//Reset the informations associated with the chosen game event
	private void ResetEventInformations(AthleticEventsSetup.EventSetup eventSetup)
	{
		sprTxtEvent.Text 				= LANG.manager.TEXT(eventSetup.friendlyNameLANGID);
		sprTxtEventDescription.Text 	= LANG.manager.TEXT(eventSetup.descriptionLANGID);
		
		//Retrieve the current level for the playerName player and the eventName event
		sprTxtLevel.Text 				= (PlayerManager.manager.GetPersonalEventLevel(eventSetup.eventName) == -1) ? "-":((PlayerManager.manager.GetPersonalEventLevel(eventSetup.eventName) + 1).ToString());
		
		// The record type decides how the raw record value is formatted.
		sprTxtWorldRecord.Text 			= AthleticEventsSetup.manager.GetRecordString(eventSetup.recordType,PlayerManager.manager.GetWorldEventRecord(eventSetup.eventName));
		sprTxtPlayerRecord.Text 		= AthleticEventsSetup.manager.GetRecordString(eventSetup.recordType,PlayerManager.manager.GetPersonalEventRecord(eventSetup.eventName));

	}

	//***********
	// Awake
	//***********
    public override void Awake()
	{
        base.Awake();

		if (!manager)
		{
			manager = this;
		}

		//force the list mask to match the width of the screen (otherwise, the effect won't be right on iPad)
        scrollListEventsTop.viewableArea = new Vector2(19f*Screen.width/Screen.height, scrollListEventsTop.viewableArea.y);
        scrollListEventsBottom.viewableArea = new Vector2(19f*Screen.width/Screen.height, scrollListEventsBottom.viewableArea.y);

	}


	//********************
	// EventHasBeenHit
	//********************
	private void EventButtonHasBeenHit(UIButton button)
	{
		// A second tap on the selected event chooses it and closes the menu.
		if (currButton == button)
		{
			Menu.manager.SingleEventHasBeenChosen(button.Data as AthleticEventsSetup.EventSetup);
            // Destroy is deferred to the end of the frame, so this call finishes first.
            Destroy(gameObject);
		}
		else
		{
			//update the infos
            ResetEventInformations(button.Data as AthleticEventsSetup.EventSetup);
			
			//remove the scaleswing effect on the current mode button
			if (currButton)
			{
				// The swing effect is applied to the list item holding the button, not to the
				// button itself.
				RemoveScaleSwingEffectFromTarget(currButton.transform.parent);
			}
            
			//add a direct effect on the selected mode button
			AddScaleSwingEffectToTarget(button.transform.parent,0.25f,0.5f,1.15f);

			//Attach the halo to the button
			halo.parent = button.transform;
	    	//Position the halo behind the button
			halo.localPosition = Vector3.forward*0.05f;

			currButton = button;
		}
		
	}

	//**************
	// Start
	//**************
	private void Start()
	{
		int index = 0;
		UIButton firstEventButton = null;
        List<AthleticEventsSetup.EventSetup> listValidEventSetups = AthleticEventsSetup.manager.listValidEventSetups;
        // Walks backwards because every item is inserted at index 0, so each list ends up in setup
        // order.
        for (int i = listValidEventSetups.Count - 1; i >= 0; --i)
        {
            AthleticEventsSetup.EventSetup eventSetup = listValidEventSetups[i];
			//if the event is available
			if (eventSetup.eventIsAvailable)
			{
                UIListItemContainer item;
                // The split uses indexes among all valid setups, available or not, e.g. with 7
                // setups indices 0-2 go to the top list and 3-6 to the bottom.
                if (i < listValidEventSetups.Count / 2)
                    item = scrollListEventsTop.CreateItem(listEventItemPrefab, 0) as UIListItemContainer;
                else
                    item = scrollListEventsBottom.CreateItem(listEventItemPrefab, 0) as UIListItemContainer;
                
                //Instantiate the logo prefab and parent it to the scrollList item
                GameObject logoGO = Instantiate(eventSetup.logoPrefab) as GameObject;
                logoGO.transform.parent = item.transform;
				logoGO.transform.localPosition = Vector3.zero;

				//Modify the medals
				item.transform.Find("bronzeMedal").gameObject.active = PlayerManager.manager.MedalHasBeenWonAtLeastOnce(eventSetup.eventName,EventResult.MEDAL_BRONZE);
				item.transform.Find("silverMedal").gameObject.active = PlayerManager.manager.MedalHasBeenWonAtLeastOnce(eventSetup.eventName,EventResult.MEDAL_SILVER);
				item.transform.Find("goldMedal").gameObject.active = PlayerManager.manager.MedalHasBeenWonAtLeastOnce(eventSetup.eventName,EventResult.MEDAL_GOLD);

				//Retrieve the button of the item
				UIButton button = item.GetComponentInChildren<UIButton>();

                // The setup is stored on the button so EventButtonHasBeenHit can read it back from
                // Data.
                button.Data = eventSetup;

				//Attach a ProxyButton script to each event button
				GameObject proxyGO = new GameObject("buttonProxy");
				proxyGO.transform.parent = button.transform;
				ProxyButton proxy = proxyGO.AddComponent<ProxyButton>();
				proxy.messageToSend = "EventButtonHasBeenHit";
				proxy.objectToSendMessageTo = transform;
				proxy.parameter = button;
				button.scriptWithMethodToInvoke = proxy;
				button.methodToInvoke = "ButtonHasBeenHit";		
				
				//Retrieve the first EventButton
				if (!firstEventButton && i == 0)
				{
					firstEventButton = button;
				}

				++index;

			}

		}

        // 0.5 starts both lists at their middle.
        scrollListEventsBottom.ScrollPosition = 0.5f;
        scrollListEventsTop.ScrollPosition = 0.5f;

		//Simulate click on the first event button
		EventButtonHasBeenHit(firstEventButton);

        sprTxtBannerSingleEvent.Text = LANG.manager.TEXT("SINGLE_EVENT").Replace('\n', ' ');
		StartCoroutine("AnimateIn");
    }
	
	//*******************************
	// BackButtonHasBeenHit
	//*******************************
	private void BackButtonHasBeenHit()
	{
		StartCoroutine("AnimateOut");
	}
	
}
