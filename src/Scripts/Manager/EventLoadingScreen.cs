/*
 * Runs the loading screen shown before an athletic event. Start fills the banner from eventSetup
 * and the game mode, then starts LoadMediaManager, which loads the event scene and its media
 * prefab (from Resources or from an asset bundle in persistent storage). Once loading is done,
 * GiveHandToPlayer enables the Play, Pause and Boost buttons; Update reads the resulting flags
 * each frame to show or hide them. Play destroys this screen and starts the event, Home goes back
 * to the menu, and the Boost button spends credits in two stages that drive the booster and potion
 * animations and the music.
 */
using UnityEngine;
using System.Collections;

public class EventLoadingScreen : MonoBehaviour
{
	/// <summary>
	/// Singleton set in Awake; the object survives scene loads via DontDestroyOnLoad, so other
	/// scripts can reach this screen while the event scene loads underneath it.
	/// </summary>
	public static EventLoadingScreen manager;
	[HideInInspector]
	public AthleticEventsSetup.EventSetup eventSetup;
	private WWW wwwMediaManagerLoader;
	/// <summary>
	/// Set in GiveHandToPlayer; until then BoostButtonHasBeenHit ignores taps.
	/// </summary>
	private bool readyToPlay=false;
	public GameObject bannerEventGO;
	public SpriteText sprTxtEventName;
	public SpriteText sprTxtPersoRecord;
	public SpriteText sprTxtWorldRecord;
	public SpriteText sprTxtEventProgress;
	public SpriteText sprTxtEventsStock;
	public GameObject iconLevelGO;
	public SpriteText sprTxtIconLevel;
	public SpriteText sprTxtObjective;
	public SpriteText sprTxtLoading;
	public UIButton buttonPlay;
	public UIButton buttonPause;
	/// <summary>
	/// These two flags are the only source Update uses to show the Play and Pause buttons, so
	/// clearing them hides the buttons on the next frame.
	/// </summary>
	private bool canDisplayPlayButton=false;
	private bool canDisplayPauseButton=false;
	public GameObject[] medalsGO;
	public Transform logoPosTransf;
	public float logoSizeCoef=1.0f;
	public float coefScaleSwing;
	/// <summary>
	/// Derived in Start from coefScaleSwing so the booster's sine swing ends at scale 1; see
	/// AnimateBooster.
	/// </summary>
	private float kPI;
	public Transform halo1;
	public Transform halo2;
	public GameObject pausePopupGOPrefab;
	public Vector3 pausePopupOffset;
	[HideInInspector]
	public GameObject pausePopupGO;
	
	public bool pausePopupIsDisplayed
	{
		// Uses Unity's object truthiness, so a destroyed popup also counts as not displayed.
		get {return (pausePopupGO)?true:false;}
	}
	
	public bool notifyLevel = false;
	private XPositionGUIElement[] xPositionGUIElements;
	private RescaleQuadToFitScreenSize[] listRescaleQuadToFitScreenSize;
	private int level;
	private int round;
	
	public UIButton sprBoost;
	public SpriteText sprTxtBoost1;
	public SpriteText sprTxtBoost2;
	public SpriteText sprTxtBoost3;
	/// <summary>
	/// Number of paid boost taps, capped at 2 and mirrored into the "BOOST" PlayerPref.
	/// </summary>
	private int nBoostClicks;
	public float durationBoosterAnimIn;
	public float durationBoosterAnimOut;
	public float durationBoosterAnimRotate;
	public float rotSpeedBooster;
	public Vector3 boosterTargetEndLocalPos;
	public Vector3 fioleTargetEndLocalPos;
	public float boosterTargetEndLocalScale;
	private GameObject fioleGfxGO;
	private GameObject boosterGfxGO;
	private GameObject msgGO;
	
	void Awake()
	{
		manager = this;
		// Keeps the screen alive across the Application.LoadLevel in LoadMediaManager; every exit
		// path must Destroy it explicitly.
		DontDestroyOnLoad(gameObject);
		readyToPlay = false;
	}
	
	// Load the MediaManager corresponding to the event
	IEnumerator LoadMediaManager()
	{
		// Application.LoadLevel is queued here; the loop below polls once per frame until the
		// loaded level name matches or the marker object is found.
		yield return new WaitForSeconds(0.25f);
		// start the loading of the event scene
		Application.LoadLevel(eventSetup.sceneName);
		
		string mediaName = AthleticEventsSetup.manager.GetMediaManagerName(eventSetup.eventName);
		Debug.Log ("mediaName: " + mediaName);
		Debug.Log("LoadMediaManager: starting..." + Time.time);
		// wait until the scene is actually loaded
		while (!Application.loadedLevelName.Equals(eventSetup.sceneName) &&
			   !GameObject.Find("xSCENE_LOADED_SEMAPHORE"))
		{
			yield return null;
		}
		Destroy(GameObject.Find("SCENE_LOADED_SEMAPHORE"));
		
		Debug.Log("LoadMediaManager: " + mediaName + "     " + Time.time);
		
		// A prefab in Resources takes priority; only when none exists is the media loaded from a
		// downloaded asset bundle.
		GameObject go = Resources.Load(mediaName, typeof(GameObject)) as GameObject;
		if (!go)
		{
			if (eventSetup.mediaAssetBundle)
			{
				// Unloads the bundle kept from a previous event, including its loaded assets,
				// before a new one is loaded.
				eventSetup.mediaAssetBundle.Unload(true);
			}
			
			string filePathName = "file://" + Application.persistentDataPath + "/" + mediaName + ".assetbundle";
			wwwMediaManagerLoader = new WWW(filePathName);
			yield return wwwMediaManagerLoader;
			eventSetup.mediaAssetBundle = wwwMediaManagerLoader.assetBundle;
			// If the bundle can't be read, the player is sent back to the menu and this coroutine
			// ends without giving control.
			if (!eventSetup.mediaAssetBundle)
			{
				HomeButtonHasBeenHit();
				yield break;
			}
			Instantiate(wwwMediaManagerLoader.assetBundle.mainAsset);
			wwwMediaManagerLoader.Dispose();
		}
		else
		{
			Debug.Log("LoadMediaManager: go prêt à être instancié");
			// Cleared so a later event doesn't try to unload a bundle that this event didn't use.
			eventSetup.mediaAssetBundle = null;
			Instantiate(go);
		}
		
		InstantiateHelpPanel();
		
		// Delayed by 0.25 s after the media and help panel are instantiated before the buttons
		// become usable.
		Invoke("GiveHandToPlayer",0.25f);
	}
	
	void GiveHandToPlayer()
	{
		readyToPlay = true;
		
		// display Boost button
		sprBoost.gameObject.SetActiveRecursively(true);
		
		sprTxtBoost1.Text = "Get\nBOOST!";
		sprTxtBoost2.Text = string.Empty;
		sprTxtBoost3.Text = string.Empty;
		
		// display Level message
		sprTxtLoading.gameObject.SetActiveRecursively(false);
		canDisplayPlayButton = true;
		canDisplayPauseButton = true;
		
		// notifyLevel is never set in this file; when true, a level notification prefab is
		// attached to this screen, in front of it (local z -0.5), with the cached level.
		if (notifyLevel)
		{
			GameObject levelNotificationGO= Instantiate(GlobalMediaManager.manager.GetMedia("LEVEL_NOTIFICATION")) as GameObject;
			levelNotificationGO.transform.parent = transform;
			levelNotificationGO.transform.localPosition = new Vector3(0.0f,0.0f,-0.5f);
			levelNotificationGO.transform.localEulerAngles = Vector3.zero;
			LevelNotification levelNotification = levelNotificationGO.GetComponent<LevelNotification>(); 
			levelNotification.level = level;
		}
		
		// Activate UIManager
		UIManager.instance.enabled = true;
	}
	
	IEnumerator PlayButtonHasBeenHitCoroutine()
	{
		yield return new WaitForSeconds(0.1f);
		// Destroy is delayed 0.1 s, so the media manager and the event are initialised while this
		// object still exists.
		Destroy(gameObject, 0.1f);
		MediaManager.manager.MediaManagerIsReady();
		AthleticEvent athleticEvent = FindObjectOfType(typeof(AthleticEvent)) as AthleticEvent;
		athleticEvent.InitEvent(true);
	}
	
	void PlayButtonHasBeenHit()
	{
		// Guard against taps before loading finishes and against a second tap starting the
		// coroutine twice, since the flags are cleared below.
		if (canDisplayPlayButton == false)
		{
			return ;
		}
		
		UIManager.instance.enabled = false;
		
		canDisplayPauseButton = false;
		canDisplayPlayButton = false;
		
		StartCoroutine(PlayButtonHasBeenHitCoroutine());
	}
	
	public void HomeButtonHasBeenHit()
	{
		UIManager.instance.enabled = false;
		
		canDisplayPauseButton = false;
		canDisplayPlayButton = false;
		
		if (GameModesManager.manager.currGameMode == GameModesManager.GAME_MODES.singleEvent)
		{
			// In single-event mode this sets a flag on ResetFlagsShortcutsMenu before the menu
			// scene loads.
			ResetFlagsShortcutsMenu.manager.isOPENCHOOSEEVENT = true;
		}
		
		Application.LoadLevel("Menu");
		// Needed because the object is DontDestroyOnLoad and would otherwise persist into the
		// menu.
		Destroy(gameObject, 0.1f);
	}
	
	private void InstantiateHelpPanel()
	{
		GameObject instructions;
		// The Android-specific instructions win when the media manager has them; if neither media
		// exists, no panel is created.
		if (MediaManager.manager.GetMedia("INSTRUCTIONS_ANDROID"))
		{
			instructions = MediaManager.manager.GetMedia("INSTRUCTIONS_ANDROID");
		}
		else
		{
			instructions = MediaManager.manager.GetMedia("INSTRUCTIONS");
		}
		
		if (instructions)
		{
			GameObject instructionsGO= Instantiate(instructions)as GameObject;
			instructionsGO.transform.parent = transform;
			instructionsGO.transform.localPosition = eventSetup.offsetPosInstructions;
			if (Screen.orientation==ScreenOrientation.Portrait ||
				Screen.orientation==ScreenOrientation.PortraitUpsideDown)
			{
				// In portrait, scales by short/long side times 1.5; for 640x960 that is 0.667*1.5
				// ≈ 1.0, for 720x1280 it is 0.5625*1.5 ≈ 0.84.
				instructionsGO.transform.localScale *= 
											(Mathf.Min (Screen.width,Screen.height))/
											(float)Mathf.Max(Screen.width,Screen.height) 
											* (1.0f/0.666666f);
			}
		}
	}
	
	void Start()
	{
		// UI input stays disabled until GiveHandToPlayer re-enables it.
		UIManager.instance.enabled = false;
		
		buttonPause.gameObject.SetActiveRecursively(false);
		buttonPlay.gameObject.SetActiveRecursively(false);
		canDisplayPlayButton = false;
		canDisplayPauseButton = false;
		
		halo1.localScale = Vector3.zero;
		halo2.localScale = Vector3.zero;
		// Example: coefScaleSwing = 2 gives asin(0.5)/π = 1/6, so kPI = 5/6. coefScaleSwing must
		// be at least 1 for Asin to be defined.
		kPI = 1.0f - Mathf.Asin(1.0f/coefScaleSwing)/Mathf.PI;
		
		if (eventSetup.logoPrefab)
		{
			GameObject logoGO = Instantiate(eventSetup.logoPrefab) as GameObject;
			logoGO.transform.parent = logoPosTransf;
			logoGO.transform.localPosition = Vector3.zero;
			logoGO.transform.localScale *= logoSizeCoef;
		}
		
		if (Screen.orientation==ScreenOrientation.Portrait ||
			Screen.orientation==ScreenOrientation.PortraitUpsideDown)
		{
			// Same portrait rescale as the help panel, further reduced by 0.9.
			bannerEventGO.transform.localScale *= 0.9f *
													(Mathf.Min (Screen.width,Screen.height))/
													(float)Mathf.Max(Screen.width,Screen.height) 
													* (1.0f/0.666666f);
		}
		
		sprTxtEventName.Text = LANG.manager.TEXT(eventSetup.friendlyNameLANGID);
		sprTxtPersoRecord.Text = AthleticEventsSetup.manager.GetRecordString(eventSetup.recordType,
															PlayerManager.manager.GetPersonalEventRecord(eventSetup.eventName));
		sprTxtWorldRecord.Text = AthleticEventsSetup.manager.GetRecordString(eventSetup.recordType,
															PlayerManager.manager.GetWorldEventRecord(eventSetup.eventName));
		
		level = GameManager.manager.Level;
		round = GameManager.manager.Round;
		switch(GameModesManager.manager.currGameMode)
		{
		case GameModesManager.GAME_MODES.challenge:
			sprTxtEventsStock.gameObject.SetActiveRecursively(false);
			// Shows "EVENT n/N", with n = indexCurrEvent+1 and N read from the SESSIONNEVENTS
			// PlayerPref; for index 0 of 5 it reads "EVENT 1/5".
			sprTxtEventProgress.Text = LANG.manager.TEXT("EVENT") + " " + (GameManager.manager.indexCurrEvent+1) + "/" + (PlayerPrefs.GetInt("SESSIONNEVENTS")).ToString();
			sprTxtObjective.Text = AthleticEventsSetup.manager.GetObjectiveString(eventSetup, level);
			for (int i=0 ; i<medalsGO.Length ; i++)
			{
				// Only the medal whose index equals the level is shown; level 1 shows medalsGO[1].
				medalsGO[i].active = (level==i);
			}
			iconLevelGO.SetActiveRecursively(false);
			break;
			
		case GameModesManager.GAME_MODES.singleEvent:
			sprTxtEventsStock.gameObject.SetActiveRecursively(false);
			sprTxtEventProgress.Text = LANG.manager.TEXT("LEVEL_SHORT") + " " + (level+1);
			sprTxtObjective.Text = AthleticEventsSetup.manager.GetObjectiveString(eventSetup, level);
			// Levels 0 to 2 map to a medal; from level 3 up, all medals are hidden and the level
			// icon shows the 1-based level, e.g. level 4 shows LEVEL_SHORT followed by 5 on a new
			// line.
			if (level>=3)
			{
				for (int i=0 ; i<medalsGO.Length ; i++)
				{
					medalsGO[i].active = false;
				}
				sprTxtIconLevel.Text = LANG.manager.TEXT("LEVEL_SHORT") + "\n" + (level+1);
			}
			else
			{
				for (int i=0 ; i<medalsGO.Length ; i++)
				{
					medalsGO[i].active = (level==i);
				}
				iconLevelGO.SetActiveRecursively(false);
			}
			break;
			
		case GameModesManager.GAME_MODES.survival:
			// en survival, le record est le nombre d'évènements remportés
			sprTxtEventsStock.Text = PlayerManager.manager.survivalStockEvents.ToString();
			sprTxtEventProgress.Text = LANG.manager.TEXT("EVENT_SHORT") + (round+1);
			sprTxtObjective.Text = AthleticEventsSetup.manager.GetObjectiveString(eventSetup, level);
			if (level>=3)
			{
				for (int i=0 ; i<medalsGO.Length ; i++)
				{
					medalsGO[i].active = false;
				}
				sprTxtIconLevel.Text = LANG.manager.TEXT("LEVEL_SHORT") + "\n" + (level+1);
			}
			else
			{
				for (int i=0 ; i<medalsGO.Length ; i++)
				{
					medalsGO[i].active = (level==i);
				}
				iconLevelGO.SetActiveRecursively(false);
			}
			break;
		}
		
		Debug.Log("eventSetup.reducedScreenOrientation = " + eventSetup.reducedScreenOrientation);
		
		// Passing true also finds inactive children, so hidden elements are repositioned too; the
		// rescale components below are only found on active children.
		xPositionGUIElements = gameObject.GetComponentsInChildren<XPositionGUIElement>(true);
		foreach (XPositionGUIElement xGUIElem in xPositionGUIElements)
		{
			xGUIElem.SetScreenOrientation(eventSetup.reducedScreenOrientation);
			xGUIElem.Reposition();
		}
		listRescaleQuadToFitScreenSize = gameObject.GetComponentsInChildren<RescaleQuadToFitScreenSize>();
		foreach (RescaleQuadToFitScreenSize gfxElem in listRescaleQuadToFitScreenSize)
		{
			gfxElem.SetScreenOrientation(eventSetup.reducedScreenOrientation);
		}
		
		sprBoost.gameObject.SetActiveRecursively(false);
		// Resets the stored boost stage each time a loading screen starts, so a boost never
		// carries over to the next event.
		PlayerPrefs.SetInt("BOOST", 0);
		
		ControlMusicFromPauseMenu();
		
		// Load the MediaManager
		StartCoroutine(LoadMediaManager());
	}
	
	void Update()
	{
		for (int i=0 ; i<medalsGO.Length ; i++)
		{
			 medalsGO[i].transform.RotateAroundLocal(Vector3.up, Time.deltaTime);
		}
		
		// buttons
		if (buttonPlay)
		{
			// Both buttons are hidden whenever the pause popup exists, whatever their flags say.
			buttonPlay.gameObject.SetActiveRecursively(canDisplayPlayButton && !pausePopupIsDisplayed);
		}
		
		if (buttonPause)
		{
			buttonPause.gameObject.SetActiveRecursively(canDisplayPauseButton && !pausePopupIsDisplayed);
		}
		
		// display halos
		halo1.gameObject.SetActiveRecursively(!pausePopupIsDisplayed);
		halo2.gameObject.SetActiveRecursively(!pausePopupIsDisplayed);
		if (fioleGfxGO)
		{
			fioleGfxGO.SetActiveRecursively(!pausePopupIsDisplayed);
		}
		
		if (boosterGfxGO)
		{
			boosterGfxGO.SetActiveRecursively(!pausePopupIsDisplayed);
		}
	}
	
	void InstantiatePotionAnimManager()
	{
		GameObject potionAnimManager = Instantiate(GlobalMediaManager.manager.GetMedia("POTION_ANIM_MANAGER")) as GameObject;
	}
	
	IEnumerator AnimateBooster()
	{
		float elapsedTime = 0.0f;
		while (elapsedTime < durationBoosterAnimIn)
		{
			float k = elapsedTime/durationBoosterAnimIn;
			// With k running 0→1, sin(k·kPI·π) peaks at coefScaleSwing and ends at
			// coefScaleSwing·sin(π−asin(1/c)) = 1. For c = 2 the peak is at k = 0.6 and the end
			// value is 2·0.5 = 1.
			boosterGfxGO.transform.localScale = Vector3.one * coefScaleSwing * Mathf.Sin(k*kPI*Mathf.PI);
			halo1.localScale = Vector3.one * coefScaleSwing * Mathf.Sin(k*kPI*Mathf.PI);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		yield return null;
		// Snaps to exactly 1, since the loop stops on the last frame before k reaches 1.
		boosterGfxGO.transform.localScale = Vector3.one;
		
		// animate rotation
		elapsedTime = 0.0f;
		while (elapsedTime < durationBoosterAnimRotate)
		{
			float k = elapsedTime/durationBoosterAnimRotate;
			boosterGfxGO.transform.RotateAroundLocal(Vector3.up, rotSpeedBooster*Time.deltaTime);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		elapsedTime = 0.0f;
		Vector3 startPos = boosterGfxGO.transform.localPosition;
		while (elapsedTime < durationBoosterAnimOut)
		{
			float k = elapsedTime/durationBoosterAnimOut;
			boosterGfxGO.transform.RotateAroundLocal(Vector3.up, rotSpeedBooster*Time.deltaTime);
			// Sqrt(k) eases the move: half of the shrink and travel is covered after a quarter of
			// durationBoosterAnimOut.
			boosterGfxGO.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one*boosterTargetEndLocalScale, Mathf.Sqrt(k));
			boosterGfxGO.transform.localPosition = Vector3.Lerp(startPos, boosterTargetEndLocalPos, Mathf.Sqrt(k));
			// halos
			halo1.localScale = Vector3.Lerp(Vector3.one, Vector3.one*boosterTargetEndLocalScale, Mathf.Sqrt(k));
			// The halo follows the booster in x and y but keeps its own depth.
			halo1.localPosition = new Vector3(boosterGfxGO.transform.localPosition.x, 
											  boosterGfxGO.transform.localPosition.y, 
											  halo1.localPosition.z);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		boosterGfxGO.transform.localPosition = boosterTargetEndLocalPos;
		boosterGfxGO.transform.localScale = Vector3.one * boosterTargetEndLocalScale;
		// halos
		halo1.localPosition = new Vector3(boosterGfxGO.transform.localPosition.x, 
										  boosterGfxGO.transform.localPosition.y, 
										  halo1.localPosition.z);
		halo1.localScale = Vector3.one * boosterTargetEndLocalScale;
		
		// Spins forever; it only stops if stopped by name or when this object is destroyed.
		while (true)
		{
			boosterGfxGO.transform.RotateAroundLocal(Vector3.up, rotSpeedBooster*Time.deltaTime);
			yield return null;
		}
	}
	
	IEnumerator AnimateFiole()
	{
		while (true)
		{
			fioleGfxGO.transform.RotateAroundLocal(Vector3.up, rotSpeedBooster*Time.deltaTime);
			yield return null;
		}
	}
	
	IEnumerator AnimateBoosterRotation()
	{
		while (true)
		{
			boosterGfxGO.transform.RotateAroundLocal(Vector3.up, rotSpeedBooster*Time.deltaTime);
			yield return null;
		}
	}
	
	public void DrinkPotionAnimHasBeenTerminated()
	{
		// stopper l'animation de scale du booster
		StopCoroutine("AnimateBooster");
		// mettre les valeurs finales du booster
		boosterGfxGO.transform.localPosition = boosterTargetEndLocalPos;
		boosterGfxGO.transform.localScale = Vector3.one * boosterTargetEndLocalScale;
		// halos
		halo1.localPosition = new Vector3(boosterGfxGO.transform.localPosition.x, 
										  boosterGfxGO.transform.localPosition.y, 
										  halo1.localPosition.z);
		halo1.localScale = Vector3.one * boosterTargetEndLocalScale;
		// animer le booster
		StartCoroutine(AnimateBoosterRotation());
		
		// instancier la fiole et l'animer
		fioleGfxGO = Instantiate(GlobalMediaManager.manager.GetMedia("POTION_BOOSTER_FIOLE")) as GameObject;
		fioleGfxGO.transform.parent = transform;
		fioleGfxGO.transform.localPosition = fioleTargetEndLocalPos;
		fioleGfxGO.transform.localScale = Vector3.one * boosterTargetEndLocalScale;
		// halos
		halo2.localPosition = new Vector3(fioleGfxGO.transform.localPosition.x, 
										  fioleGfxGO.transform.localPosition.y, 
										  halo2.localPosition.z);
		halo2.localScale = Vector3.one * boosterTargetEndLocalScale;
		// animer la fiole
		StartCoroutine("AnimateFiole");
		
		// start new musique
		audio.Stop();
		
		// Cancels the pending replay scheduled after the booster jingle so the music isn't
		// restarted twice.
		CancelInvoke("ReplayMusic");
		ReplayMusic();
		
		// credit message
		DisplayCreditsMessage(CreditsManager.manager.strCreditsLeft);
	}
	
	private void ReplayMusic()
	{
		// start new musique
		if (SoundsManager.manager.isMusicON)
		{
			// Restarts the clip on this object's AudioSource only if music is enabled in
			// SoundsManager.
			audio.Play();
		}
	}
	
	public void ControlMusicFromPauseMenu()
	{
		if (SoundsManager.manager.isMusicON)
		{
			audio.Play();
		}
		else
		{
			audio.Stop();
		}
	}
	
	void OpenPauseAndStoreWindow()
	{
		OpenPauseWindow(true);
	}
	
	void OpenPauseWindow(bool openInAppStoreAtStart)
	{
		// A second open while the popup exists is ignored, so at most one popup is created.
		if (!pausePopupIsDisplayed)
		{
			pausePopupGO = Instantiate(pausePopupGOPrefab) as GameObject;
			pausePopupGO.transform.parent = transform;
			pausePopupGO.transform.localPosition = pausePopupOffset;
			if (Screen.orientation==ScreenOrientation.Portrait ||
				Screen.orientation==ScreenOrientation.PortraitUpsideDown)
			{
				pausePopupGO.transform.localScale *= 
						(Mathf.Min (Screen.width,Screen.height))/
						(float)Mathf.Max(Screen.width,Screen.height) 
						* (1.0f/0.666666f);
			}
			
			MenuPause menuPause = pausePopupGO.GetComponent<MenuPause>();
			// openInAppStoreAtStart is true only when reached through a failed boost purchase.
			menuPause.canDisplayHomeButton = true;
			menuPause.openInAppStoreAtStart = openInAppStoreAtStart;
		}
	}
	
	void PauseButtonHasBeenHit()
	{
		OpenPauseWindow(false);
	}
	
	void DisplayCreditsMessage(string msg)
	{
		// Removes the previous credits message so only one is on screen at a time.
		Destroy(msgGO);
		msgGO = GameManager.manager.DisplaySmallRescalingMessage(CreditsManager.manager.strCreditsLeft, 2.0f, 1.0f);
		msgGO.transform.parent = transform;
		msgGO.transform.localPosition = new Vector3(0.0f, -9.4f, -5.0f);
	}
	
	void BoostButtonHasBeenHit()
	{
		// Once the stored stage reaches 2, taps return before any credit check, so no further
		// credits are spent.
		if (!readyToPlay || PlayerPrefs.GetInt("BOOST") == 2)
		{
			return ;
		}
		
		// Without enough credits, the pause popup opens in store mode and nothing is charged.
		if (CreditsManager.manager.credits < StoreKitANDROIDCustomManager.manager.BoostCost)
		{
			OpenPauseAndStoreWindow();
			return ;
		}
		
		CreditsManager.manager.credits -= StoreKitANDROIDCustomManager.manager.BoostCost;
		
		// Credits are deducted before the stage is chosen; the cap keeps the stored value at 1 or
		// 2.
		nBoostClicks = Mathf.Min(nBoostClicks+1, 2);
		PlayerPrefs.SetInt("BOOST",nBoostClicks);
		
		if (nBoostClicks == 1)
		{
			switch(LANG.manager.lang)
			{
			case LANG.LANGUAGE.EN:
				sprTxtBoost1.Text = "MAGIC";
				sprTxtBoost2.Text = "Get";
				sprTxtBoost3.Text = "Potion";
				break;
			
			case LANG.LANGUAGE.FR:
				sprTxtBoost1.Text = "MAGIC";
				sprTxtBoost2.Text = "Get";
				sprTxtBoost3.Text = "Potion";
				break;
			}
			
			boosterGfxGO = Instantiate(MediaManager.manager.GetMedia("BOOSTER_LOADING_SCREEN")) as GameObject;
			boosterGfxGO.transform.parent = transform;
			// Placed 4 units toward the camera on the local z axis, in front of the banner.
			boosterGfxGO.transform.localPosition = -Vector3.forward*4.0f;
			
			StartCoroutine("AnimateBooster");
			
			// change musique
			audio.Stop();
			if (SoundsManager.manager.isMusicON)
			{
				audio.PlayOneShot
				(
					GlobalMediaManager.manager.GetMediaAudio("MUSIC_BOOSTER")
				);
				// Schedules the normal music to restart once the booster clip has finished
				// playing.
				Invoke("ReplayMusic", GlobalMediaManager.manager.GetMediaAudio("MUSIC_BOOSTER").length);
			}
			
			DisplayCreditsMessage(CreditsManager.manager.strCreditsLeft);
		}
		else if (nBoostClicks == 2)
		{
			// Dims the Boost button to 25% alpha and removes its rescaling loop to show the boost
			// is used up.
			sprBoost.SetColor
			(
				new Color(sprBoost.Color.r, sprBoost.Color.g, sprBoost.Color.b, 0.25f)
			);
			
			sprTxtBoost3.Text = sprTxtBoost2.Text = sprTxtBoost1.Text = string.Empty;
			
			Destroy(sprBoost.GetComponent<SpriteRescaleLoop>());
			
			InstantiatePotionAnimManager();
		}
	}
}
