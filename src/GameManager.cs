/*
 * Runs a game session in challenge, survival and single-event modes. A Start...Session method
 * resets the session and picks its events, and StartEvent shows a loading screen that matches the
 * screen orientation. The event then reports back through EventIsOver, which scores it and shows a
 * result screen. ResultScreenHasFinished then starts the next event, raises the level, or shows
 * the session result screen. Level and Round are kept in PlayerPrefs, while listChainEvents and
 * indexCurrEvent track progress through the current chain of events. One instance survives scene
 * loads and is reached through the static manager field.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Singleton instance, set by the first GameManager to run Awake.
	/// </summary>
	public static GameManager	manager;
	
	public GameObject	eventLoadingScreenHorizontalGOPrefab;
	public GameObject	eventLoadingScreenVerticalGOPrefab;
	
	public GameObject	eventResultScreenHorizontalGOPrefab;
	public GameObject	eventResultScreenVerticalGOPrefab;
	
	public GameObject	eventResultSessionScreenHorizontalGOPrefab;
	public GameObject	eventResultSessionScreenVerticalGOPrefab;
	
	/// <summary>
	/// Live screen instances. Each one is destroyed before its replacement is created, so at most
	/// one of each kind exists at a time.
	/// </summary>
	private	GameObject	eventLoadingScreenGO;
	private	GameObject	eventResultScreenGO;
	private	GameObject	eventResultSessionScreenGO;
	
	/// <summary>
	/// Events of the current challenge or survival session in play order; indexCurrEvent is the
	/// position of the event being played.
	/// </summary>
	[HideInInspector] public		List<AthleticEventsSetup.EventSetup>	listChainEvents = new List<AthleticEventsSetup.EventSetup>();
	
	[HideInInspector] public int			indexCurrEvent;
	
	/// <summary>
	/// Event being played, set by StartEvent and read by EventIsOver to score it and pick the
	/// result screen orientation.
	/// </summary>
	private AthleticEventsSetup.EventSetup	currEventSetup;
	
	/// <summary>
	/// Event that ReplayButtonHasBeenHitFromSessionResultScreen restarts in single-event mode.
	/// </summary>
	private AthleticEventsSetup.EventSetup	singleEventSetup;
	/// <summary>
	/// Set in EventIsOver only when the objective is reached, and read when the single-event
	/// session ends.
	/// </summary>
	private	bool							singleEventSessionRecordBeaten;
	
	private	bool							survivalSessionRecordBeaten;
	
	/// <summary>
	/// Pool that survival draws events from, three per level. It is refilled only once it is empty.
	/// </summary>
	private List<AthleticEventsSetup.EventSetup>	listRefSurvival = new List<AthleticEventsSetup.EventSetup>();
	
	public int			nEventsPerColumn;
	
	public bool			debug = false;
	
	public bool eventLoadingScreenIsDisplayed
	{
		get {
			// Uses Unity's object comparison, so this turns false once the screen object has been
			// destroyed.
			if (eventLoadingScreenGO != null)
				return true;
			else
				return false;
		}
	}
	
	public bool eventResultScreenIsDisplayed
	{
		get {
			if (eventResultScreenGO != null)
				return true;
			else
				return false;
		}
	}
	
	public bool eventResultSessionScreenIsDisplayed
	{
		get {
			if (eventResultSessionScreenGO != null)
				return true;
			else
				return false;
		}
	}
	
	
	/// <summary>
	/// Maps a medal level constant to its icon prefab; any other level returns null.
	/// </summary>
	public GameObject	GetMedalIconPrefab(int level)
	{
		switch (level)
		{
		case EventResult.MEDAL_BRONZE:
			return GlobalMediaManager.manager.GetMedia("BRONZE_MEDAL_ICON");
		case EventResult.MEDAL_SILVER:
			return GlobalMediaManager.manager.GetMedia("SILVER_MEDAL_ICON");
		case EventResult.MEDAL_GOLD:
			return GlobalMediaManager.manager.GetMedia("GOLD_MEDAL_ICON");
		}
		return null;
	}
	
	/// <summary>
	/// Same mapping as GetMedalIconPrefab, but returns the full medal prefab.
	/// </summary>
	public GameObject	GetMedalPrefab(int level)
	{
		switch (level)
		{
		case EventResult.MEDAL_BRONZE:
			return GlobalMediaManager.manager.GetMedia("BRONZE_MEDAL");
		case EventResult.MEDAL_SILVER:
			return GlobalMediaManager.manager.GetMedia("SILVER_MEDAL");
		case EventResult.MEDAL_GOLD:
			return GlobalMediaManager.manager.GetMedia("GOLD_MEDAL");
		}
		return null;
	}
	 
	/// <summary>
	/// The media name is built from the number, so nHit 2 looks up "HIT2". The prefab must carry a
	/// ScaleAndFadeOut component, which receives the duration and the alpha it fades down to.
	/// </summary>
	public static GameObject	InstantiateHit(int nHit, Vector3 position, Vector3 normal, Vector3 scale, float duration = 1, float remainingAlpha = 0.1f)
	{
		GameObject	go = Instantiate(GlobalMediaManager.manager.GetMedia("HIT" + nHit)) as GameObject;
		go.transform.position = position;
		// Turns the effect so its forward axis follows the given surface normal.
		go.transform.forward = normal;
		go.transform.localScale = scale;
		ScaleAndFadeOut	scaleAndFadeOut = go.GetComponent<ScaleAndFadeOut>();
		scaleAndFadeOut.duration = duration;
		scaleAndFadeOut.remainingAlpha = remainingAlpha;
		return go;
	}
	
	public GameObject	InstantiateActionFX1(Vector3 position, Vector3 normal, Vector3 scale)
	{
		GameObject	go = Instantiate(GlobalMediaManager.manager.GetMedia("ACTION_FX1")) as GameObject;
		go.transform.position = position;
		go.transform.forward = normal;
		go.transform.localScale = scale;
		return go;
	}
	
	public GameObject	InstantiateSuccessFX1(Vector3 position, Vector3 normal, Vector3 scale)
	{
		GameObject	go = Instantiate(GlobalMediaManager.manager.GetMedia("SUCCESS_FX1")) as GameObject;
		go.transform.position = position;
		go.transform.forward = normal;
		go.transform.localScale = scale;
		return go;
	}
	
	
	/// <summary>
	/// The prefab must carry SpriteText and TextScaleFadeOut. The text grows by coefScale over the
	/// duration while it fades.
	/// </summary>
	public GameObject	DisplayBigRescalingMessage(string message, float duration = 1, float coefScale = 2)
	{
		GameObject	go = Instantiate(GlobalMediaManager.manager.GetMedia("BIG_RESCALING_MESSAGE")) as GameObject;
		go.GetComponent<SpriteText>().Text = message;
		TextScaleFadeOut	textScaleFadeOut = go.GetComponent<TextScaleFadeOut>();
		textScaleFadeOut.duration = duration;
		textScaleFadeOut.targetScaleCoef = coefScale;
		return go;
	}
	
	public GameObject	DisplaySmallRescalingMessage(string message, float duration = 1, float coefScale = 2)
	{
		GameObject	go = Instantiate(GlobalMediaManager.manager.GetMedia("SMALL_RESCALING_MESSAGE")) as GameObject;
		SpriteText	spriteText = go.GetComponent<SpriteText>();
		spriteText.Text = message;
		TextScaleFadeOut	textScaleFadeOut = go.GetComponent<TextScaleFadeOut>();
		textScaleFadeOut.duration = duration;
		textScaleFadeOut.targetScaleCoef = coefScale;
		return go;
	}
	
	/// <summary>
	/// The first instance registers itself and persists across scene loads; any later duplicate
	/// destroys its own GameObject.
	/// </summary>
	void	Awake()
	{
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// Current difficulty level, kept in PlayerPrefs under "LEVEL". Reading it when the key is
	/// absent first stores 0.
	/// </summary>
	public int Level
	{
		get
		{
			if (!PlayerPrefs.HasKey("LEVEL"))
				Level = 0;
			return PlayerPrefs.GetInt("LEVEL");
		}
		set
		{
			PlayerPrefs.SetInt("LEVEL", value);
		}
	}
	
	/// <summary>
	/// Survival round counter, kept in PlayerPrefs under "ROUND" with the same default-to-0
	/// behaviour as Level.
	/// </summary>
	public int Round
	{
		get
		{
			if (!PlayerPrefs.HasKey("ROUND"))
				Round = 0;
			return PlayerPrefs.GetInt("ROUND");
		}
		set
		{
			PlayerPrefs.SetInt("ROUND", value);
		}
	}
	
	/// <summary>
	/// Picks nEvents random setups for the next survival level. When the pool is empty it is
	/// refilled and trimmed at random until its size divides by nEvents. For example, 10 setups
	/// with nEvents 3 lose one and leave 9, which three levels use up exactly, so the pool reaches
	/// 0 and refills.
	/// </summary>
	private void	PrepareNewListChainEventsSurvival(int nEvents)
	{
		if (listRefSurvival.Count == 0)
		{
			listRefSurvival = AthleticEventsSetup.manager.listValidEventSetups;
			while (listRefSurvival.Count % nEvents != 0)
				listRefSurvival.RemoveAt(Random.Range(0, listRefSurvival.Count));
		}
		listChainEvents.Clear();
		for (int i = 0; i < nEvents; i++)
		{
			AthleticEventsSetup.EventSetup	eventSetup = listRefSurvival[Random.Range(0, listRefSurvival.Count)];
			listChainEvents.Add(eventSetup);
			// Taking the drawn setups out of the pool stops them repeating until the pool is
			// refilled.
			listRefSurvival.Remove(eventSetup);
		}
	}
	
	/// <summary>
	/// Trims the valid setups at random down to nEvents, then moves the rest into listChainEvents
	/// in random order. For example, 12 setups with nEvents 8 lose 4 and the other 8 are shuffled.
	/// When nEvents is at least the count, nRemoves is zero or negative and every setup is used.
	/// </summary>
	private void	PrepareNewListChainEvents(int nEvents)
	{
		listChainEvents.Clear();
		List<AthleticEventsSetup.EventSetup>	listValidEventSetups = AthleticEventsSetup.manager.listValidEventSetups;
		int	nRemoves = listValidEventSetups.Count - nEvents;
		for (int i = 0; i < nRemoves; i++)
			listValidEventSetups.RemoveAt(Random.Range(0, listValidEventSetups.Count));
		while (listValidEventSetups.Count > 0)
		{
			int	index = Random.Range(0, listValidEventSetups.Count);
			listChainEvents.Add(listValidEventSetups[index]);
			listValidEventSetups.RemoveAt(index);
		}
	}
	
	
	/// <summary>
	/// Restarts whichever mode is current, so a replay resets the session just as a first start
	/// does.
	/// </summary>
	public void	ReplayButtonHasBeenHitFromSessionResultScreen()
	{
		switch (GameModesManager.manager.currGameMode)
		{
		case GameModesManager.GAME_MODES.challenge:
			StartChallengeSession();
			break;
		case GameModesManager.GAME_MODES.singleEvent:
			// Passes the current Level, so the replay begins at the level where the last session
			// ended.
			StartSingleEventSession(singleEventSetup, Level);
			break;
		case GameModesManager.GAME_MODES.survival:
			StartSurvivalSession();
			break;
		}
	}
	
	/// <summary>
	/// Single-event mode replays one event, one level higher after each success, until a failure
	/// ends the session.
	/// </summary>
	public void	StartSingleEventSession(AthleticEventsSetup.EventSetup eventSetup, int level)
	{
		singleEventSetup = eventSetup;
		singleEventSessionRecordBeaten = false;
		
		GameModesManager.manager.currGameMode = GameModesManager.GAME_MODES.singleEvent;
		PlayerManager.manager.InitSession();
		
		Level = level;
		
		StartEvent(singleEventSetup, false);
	}
	
	public void	StartChallengeSession()
	{
		GameModesManager.manager.currGameMode = GameModesManager.GAME_MODES.challenge;
		// PlayerManager.InitSession runs before the objectives are stored, so the session state is
		// reset before the new objectives are set.
		PlayerManager.manager.InitSession();
		
		// In case we're doing a replay, update those values
		PlayerPrefs.SetInt("SESSIONOBJECTIVEPTS", GameModesManager.manager.GetGameModeObjectivePts(GameModesManager.GAME_MODES.challenge));
		PlayerPrefs.SetInt("SESSIONOBJECTIVEVICTORIES", GameModesManager.manager.GetGameModeObjectiveVictories(GameModesManager.GAME_MODES.challenge));
		PlayerPrefs.SetInt("SESSIONNEVENTS", GameModesManager.manager.GetGameModeNEvents(GameModesManager.GAME_MODES.challenge));
		
		Level = 0;
		indexCurrEvent = 0;
		
		// The chain length is the sum over every level of the challenge mode's nEvents array.
		PrepareNewListChainEvents(PlayerPrefs.GetInt("SESSIONNEVENTS"));
		// The first event passes true so the loading screen announces level 0.
		StartEvent(listChainEvents[indexCurrEvent], true);
	}
	
	
	public void	StartSurvivalSession()
	{
		survivalSessionRecordBeaten = false;
		
		GameModesManager.manager.currGameMode = GameModesManager.GAME_MODES.survival;
		PlayerManager.manager.InitSession();

		Round = 0;
		Level = 0;
		indexCurrEvent = 0;
		
		// Emptying the pool forces PrepareNewListChainEventsSurvival to refill it for the new
		// session.
		listRefSurvival.Clear();
		
		PrepareNewListChainEventsSurvival(3);
		StartEvent(listChainEvents[indexCurrEvent], true);
	}
	
	/// <summary>
	/// Replaces any loading screen, switches the device orientation to the one the event needs, and
	/// loads the matching horizontal or vertical prefab. notifyLevel is passed on to the loading
	/// screen, and the callers set it true only when a new level begins.
	/// </summary>
	public void	StartEvent(AthleticEventsSetup.EventSetup eventSetup, bool notifyLevel)
	{
		currEventSetup = eventSetup;
		
		Destroy(eventLoadingScreenGO);
		
		Screen.orientation = eventSetup.ScreenOrientation;
		switch (eventSetup.ScreenOrientation)
		{
		case ScreenOrientation.LandscapeLeft:
		case ScreenOrientation.LandscapeRight:
			eventLoadingScreenGO = Instantiate(eventLoadingScreenHorizontalGOPrefab) as GameObject;
			break;
		case ScreenOrientation.Portrait:
		case ScreenOrientation.PortraitUpsideDown:
			eventLoadingScreenGO = Instantiate(eventLoadingScreenVerticalGOPrefab) as GameObject;
			break;
		}
		
		EventLoadingScreen	eventLoadingScreen = eventLoadingScreenGO.GetComponent<EventLoadingScreen>();
		eventLoadingScreen.eventSetup = eventSetup;
		eventLoadingScreen.notifyLevel = notifyLevel;
	}
	
	/// <summary>
	/// Turns off every renderer present when called, including those of the finished event.
	/// </summary>
	private void	DisableAllRenderers()
	{
		Renderer[]	renderers = FindObjectsOfType(typeof(Renderer)) as Renderer[];
		
		foreach (Renderer renderer in renderers)
		{
			renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Scores a finished event: updates streaks, survival stock, credits, scores, records, medals
	/// and achievements, and shows the result screen. ResultScreenHasFinished later receives the
	/// result screen's close.
	/// </summary>
	public void	EventIsOver(float performance, bool objectiveReached, bool recordBeaten)
	{
		// Runs before the result screen is created, so only the old scene's renderers are switched
		// off and the new screen stays visible.
		DisableAllRenderers();
		
		Destroy(eventResultScreenGO);
		
		switch (currEventSetup.ScreenOrientation)
		{
		case ScreenOrientation.LandscapeLeft:
		case ScreenOrientation.LandscapeRight:
			eventResultScreenGO = Instantiate(eventResultScreenHorizontalGOPrefab) as GameObject;
			break;
		case ScreenOrientation.Portrait:
		case ScreenOrientation.PortraitUpsideDown:
			eventResultScreenGO = Instantiate(eventResultScreenVerticalGOPrefab) as GameObject;
			break;
		}
		
		if (objectiveReached)
		{
			PlayerManager.manager.sessionVictoriesInARow++;
			PlayerManager.manager.sessionMaxVictoriesInARow = Mathf.Max(PlayerManager.manager.sessionMaxVictoriesInARow,
																		PlayerManager.manager.sessionVictoriesInARow);
		}
		else
		{
			// A failure costs one survival stock in every mode; only survival reads the stock.
			PlayerManager.manager.survivalStockEvents--;
			PlayerManager.manager.sessionVictoriesInARow = 0;
		}
		
		EventResultsScreen	eventResultScreen = eventResultScreenGO.GetComponent<EventResultsScreen>();
		
		// Get event result
		AthleticEventsSetup.Result	result = AthleticEventsSetup.manager.GetResult(currEventSetup.eventName, Level, performance, objectiveReached, recordBeaten);
		eventResultScreen.eventSetup = currEventSetup;
		eventResultScreen.result = result;
		// startGlobalPts holds the session score before this event's points are added below.
		eventResultScreen.startTotalPts = 0;
		eventResultScreen.startGlobalPts = PlayerManager.manager.sessionScore;
		
		// Rounds survival bonus
		if (GameModesManager.manager.currGameMode == GameModesManager.GAME_MODES.survival)
		{
			// Extra stock is granted at a streak of 7, 11, and from 14 on except every third win.
			// For example, 14 gives (14-14)%3=0, a bonus; 15 gives 1, none; 16 and 17 give a
			// bonus; 18 gives none.
			if (PlayerManager.manager.sessionVictoriesInARow == 7 ||
				PlayerManager.manager.sessionVictoriesInARow == 11 ||
				(PlayerManager.manager.sessionVictoriesInARow >= 14 && (PlayerManager.manager.sessionVictoriesInARow - 14) % 3 != 1))
			{
				PlayerManager.manager.survivalStockEvents ++;
				eventResultScreen.eventStockInc = 1;
				eventResultScreen.txtEventStockInc = string.Format(LANG.manager.TEXT("VICTORIES_IN_A_ROW2"), PlayerManager.manager.sessionVictoriesInARow);
			}
			else
			{
				// With no bonus, the screen shows -1 on a failure to match the stock lost above,
				// and 0 on a success.
				eventResultScreen.eventStockInc = objectiveReached ? 0 : -1;
				eventResultScreen.txtEventStockInc = string.Empty;
			}
		}	
		
		
		CreditsManager.manager.credits += result.credits;
		
		PlayerManager.manager.sessionScore += result.totalPoints;
		
		if (objectiveReached)
		{
			PlayerManager.manager.sessionVictories ++;
			PlayerManager.manager.SetSessionVictories(Level, PlayerManager.manager.GetSessionVictories(Level) + 1);
			
			// Both record flags are computed before the personal bests are updated just below. In
			// the reverse order, Level and Round would be compared with values that already
			// include them, and the flags could never be true.
			singleEventSessionRecordBeaten = Level > PlayerManager.manager.GetPersonalEventLevel(currEventSetup.eventName);
			survivalSessionRecordBeaten = Round > PlayerManager.manager.GetPersonalSurvivalSessionRound();
			
			PlayerManager.manager.SetPersonalEventLevel(currEventSetup.eventName, Mathf.Max(PlayerManager.manager.GetPersonalEventLevel(currEventSetup.eventName), Level));
			PlayerManager.manager.SetPersonalSurvivalSessionRound(Mathf.Max(Round, PlayerManager.manager.GetPersonalSurvivalSessionRound()));
		}
		
		PlayerManager.manager.globalScore += result.totalPoints;
		AchievementManager.manager.SetAccumulateAchievementProgress("GLOBAL_SCORE1", PlayerManager.manager.globalScore);
		AchievementManager.manager.SetAccumulateAchievementProgress("GLOBAL_SCORE2", PlayerManager.manager.globalScore);
		AchievementManager.manager.SetAccumulateAchievementProgress("GLOBAL_SCORE3", PlayerManager.manager.globalScore);
		AchievementManager.manager.SetAccumulateAchievementProgress("GLOBAL_SCORE4", PlayerManager.manager.globalScore);
		
		PlayerManager.manager.IncrementCountryScore(PlayerManager.manager.currentCountry, result.totalPoints);
		
		if (objectiveReached)
			PlayerManager.manager.IncrementNumberOfMedals(currEventSetup.eventName, Level);
		
		if (recordBeaten)
			PlayerManager.manager.SetPersonalEventRecord(currEventSetup.eventName, performance);
		
		currEventSetup.eventHasBeenTested = true;
		
		// BOOST marks the event's booster as tested when above 0, and counts a potion only when
		// exactly 2.
		if (PlayerPrefs.GetInt("BOOST") > 0)
			currEventSetup.eventBoosterHasBeenTested = true;
		
		// Potions achievement
		if (PlayerPrefs.GetInt("BOOST") == 2)
			PlayerManager.manager.nPotionsTaken ++;
		
		// Check for achievements
		AchievementManager.manager.SetAccumulateAchievementProgress("MEDAL_ATLEASTONE_EACH_EVENT", PlayerManager.manager.nEventsAtLeastOneMedal);
		AchievementManager.manager.SetAccumulateAchievementProgress("MEDALS_ALL", PlayerManager.manager.nMedalsWon);
		AchievementManager.manager.SetAccumulateAchievementProgress("EVENTS_ALL_TESTED", AthleticEventsSetup.manager.nTestedEvents);
		AchievementManager.manager.SetAccumulateAchievementProgress("EVENTS_ALL_LEVEL12", PlayerManager.manager.nEventsSpecificLevelReached(11));
		AchievementManager.manager.SetAccumulateAchievementProgress("BOOSTERS_ALL_TESTED", AthleticEventsSetup.manager.nTestedEventsBoosters);
		AchievementManager.manager.SetAccumulateAchievementProgress("BOOSTERS_POTIONS_N_TAKEN", PlayerManager.manager.nPotionsTaken);
	}
	
	/// <summary>
	/// Shows the survival session result in the current orientation and passes Round - 1 as the
	/// rounds reached. It also stores the record, posts the global score to Game Center and syncs
	/// records.
	/// </summary>
	private void	SurvivalSessionIsOver()
	{
		Destroy(eventResultSessionScreenGO);

		switch (Screen.orientation)
		{
		case ScreenOrientation.LandscapeLeft:
		case ScreenOrientation.LandscapeRight:
			eventResultSessionScreenGO = Instantiate(eventResultSessionScreenHorizontalGOPrefab) as GameObject;
			break;
		case ScreenOrientation.Portrait:
		case ScreenOrientation.PortraitUpsideDown:
			eventResultSessionScreenGO = Instantiate(eventResultSessionScreenVerticalGOPrefab) as GameObject;
			break;
		}
		
		EventSessionScreen	eventResultSessionScreen = eventResultSessionScreenGO.GetComponent<EventSessionScreen>();
		AthleticEventsSetup.ResultSession	result = AthleticEventsSetup.manager.GetResultSessionSurvival(Round - 1, survivalSessionRecordBeaten);
		eventResultSessionScreen.resultSession = result;
		
		if (survivalSessionRecordBeaten)
			PlayerManager.manager.SetPersonalSessionRecord(GameModesManager.GAME_MODES.survival, Round - 1);
		
		// Ajout au Game Center
		GameCenterCustomManager.manager.GameCenterSetBestScore(PlayerManager.manager.globalScore, "JO2012LB1");
		
		PlayerManager.manager.SynchronizeRecords();
	}
	
	/// <summary>
	/// Compares the session score with the stored challenge record before saving it, so only a
	/// higher score replaces the record.
	/// </summary>
	private void	ChallengeSessionIsOver()
	{
		Destroy(eventResultSessionScreenGO);

		switch (Screen.orientation)
		{
		case ScreenOrientation.LandscapeLeft:
		case ScreenOrientation.LandscapeRight:
			eventResultSessionScreenGO = Instantiate(eventResultSessionScreenHorizontalGOPrefab) as GameObject;
			break;
		case ScreenOrientation.Portrait:
		case ScreenOrientation.PortraitUpsideDown:
			eventResultSessionScreenGO = Instantiate(eventResultSessionScreenVerticalGOPrefab) as GameObject;
			break;
		}
		
		
		bool	isSessionRecordBeaten = PlayerManager.manager.sessionScore > PlayerManager.manager.GetPersonalSessionRecord(GameModesManager.GAME_MODES.challenge);
		
		EventSessionScreen	eventResultSessionScreen = eventResultSessionScreenGO.GetComponent<EventSessionScreen>();
		AthleticEventsSetup.ResultSession	result = AthleticEventsSetup.manager.GetResultSessionChallenge(isSessionRecordBeaten);
		eventResultSessionScreen.resultSession = result;
		
		if (isSessionRecordBeaten)
			PlayerManager.manager.SetPersonalSessionRecord(GameModesManager.GAME_MODES.challenge, PlayerManager.manager.sessionScore);
		
		// Ajout au Game Center
		GameCenterCustomManager.manager.GameCenterSetBestScore(PlayerManager.manager.globalScore, "JO2012LB1");
		
		PlayerManager.manager.SynchronizeRecords();
	}
	
	/// <summary>
	/// Level was not raised for the failed attempt, so Level - 1 is the last level cleared; that
	/// value is reported and stored as the record.
	/// </summary>
	private void	SingleEventSessionIsOver(AthleticEventsSetup.EventSetup eventSetup)
	{
		Destroy(eventResultSessionScreenGO);

		switch (Screen.orientation)
		{
		case ScreenOrientation.LandscapeLeft:
		case ScreenOrientation.LandscapeRight:
			eventResultSessionScreenGO = Instantiate(eventResultSessionScreenHorizontalGOPrefab) as GameObject;
			break;
		case ScreenOrientation.Portrait:
		case ScreenOrientation.PortraitUpsideDown:
			eventResultSessionScreenGO = Instantiate(eventResultSessionScreenVerticalGOPrefab) as GameObject;
			break;
		}
		
		EventSessionScreen	eventResultSessionScreen = eventResultSessionScreenGO.GetComponent<EventSessionScreen>();
		AthleticEventsSetup.ResultSession	result = AthleticEventsSetup.manager.GetResultSessionSingleEvent(eventSetup,  Level - 1, singleEventSessionRecordBeaten);
		eventResultSessionScreen.resultSession = result;
		
		if (singleEventSessionRecordBeaten)
			PlayerManager.manager.SetPersonalSessionRecord(GameModesManager.GAME_MODES.singleEvent, Level - 1);
		
		// Ajout au Game Center
		GameCenterCustomManager.manager.GameCenterSetBestScore(PlayerManager.manager.globalScore, "JO2012LB1");
		
		PlayerManager.manager.SynchronizeRecords();
	}
	
	
	
	/// <summary>
	/// Called when a result screen closes; chooses what follows by game mode.
	/// </summary>
	public void	ResultScreenHasFinished(AthleticEventsSetup.EventSetup eventSetup, bool objectiveReached)
	{
		Destroy(eventResultScreenGO);
		
		switch (GameModesManager.manager.currGameMode)
		{
		case GameModesManager.GAME_MODES.none:
			// With no game mode set, play returns to the "Menu" scene.
			Application.LoadLevel("Menu");
			break;
		case GameModesManager.GAME_MODES.challenge:
			indexCurrEvent++;
			// The threshold is the total events of levels 0 through Level. For example, with
			// nEvents {3,3,2} the level rises after 3 and 6 events. Reaching the threshold at the
			// gold level ends the session.
			if (indexCurrEvent == GameModesManager.manager.GetGameModeNEventsUnderLevel(GameModesManager.GAME_MODES.challenge, Level))
			{
				if (Level == EventResult.MEDAL_GOLD)
				{
					ChallengeSessionIsOver();
				}
				else
				{
					Level ++;
					StartEvent(listChainEvents[indexCurrEvent], true);
				}
			}
			else
				StartEvent(listChainEvents[indexCurrEvent], false);
			break;
		case GameModesManager.GAME_MODES.singleEvent:
			// A success replays the same event one level higher; a failure ends the session.
			if (objectiveReached)
			{
				Level ++;
				StartEvent(eventSetup, false);
			}
			else
				SingleEventSessionIsOver(eventSetup);
			break;
		case GameModesManager.GAME_MODES.survival:
			// Survival ends only when the stock reaches exactly 0; otherwise Round advances with
			// every event played.
			if (PlayerManager.manager.survivalStockEvents == 0)
				SurvivalSessionIsOver();
			else
			{
				Round ++;
				
				indexCurrEvent ++;
				// Every third event raises the level and draws three fresh events from the pool.
				if (indexCurrEvent == 3)
				{
					Level ++;
					indexCurrEvent = 0;
					PrepareNewListChainEventsSurvival(3);
					StartEvent(listChainEvents[indexCurrEvent], true);
				}
				else
					StartEvent(listChainEvents[indexCurrEvent], false);
			}
			break;
		}
	}
	
	/// <summary>
	/// Checks the direct children first, then searches each child's subtree depth-first. It returns
	/// the first match, or null when no descendant has the name.
	/// </summary>
	public static Transform	FindChildRecursive(Transform parent, string childName)
	{
		Transform	t = parent.FindChild(childName);
		if (t)
			return t;
		foreach (Transform child in parent)
		{
			t = FindChildRecursive(child, childName);
			if (t)
				return t;
		}
		return null;
	}
	
	/// <summary>
	/// Sets the layer on parent and, through recursion, on every descendant.
	/// </summary>
	public static void	SetLayerRecursive(Transform parent, int layer)
	{
		parent.gameObject.layer = layer;

		// Do the same to every child
		if (parent.transform.childCount > 0)
		{
			foreach (Transform child in parent)
			{
				SetLayerRecursive(child, layer);
			}
		}
	}
	
	/// <summary>
	/// Does nothing for a null target. Any existing SpriteRescaleLoop is destroyed first, so
	/// repeated calls leave one swing effect, configured with the latest arguments.
	/// </summary>
	public static void	AddScaleSwingEffectToTarget(Transform target, float pauseDuration, float swingDuration, float scaleCoef, int nSwings)
	{
		if (!target)
			return;
		SpriteRescaleLoop	swingScript = target.GetComponent<SpriteRescaleLoop>();
		if (swingScript)
			Destroy(swingScript);
		swingScript = target.gameObject.AddComponent<SpriteRescaleLoop>();
		swingScript.durationPause = pauseDuration;
		swingScript.durationAnimLoop = swingDuration;
		swingScript.targetScaleCoef = scaleCoef;
		swingScript.nSwings = nSwings;
	}
	
	/// <summary>
	/// Multiplies the prefab's own scale rather than replacing it. Unlike the rescaling messages,
	/// this adds TextScaleFadeOut, so the "TEXT" prefab must not already depend on one.
	/// </summary>
	public static void	DisplayScalingAndFadingText(Vector3 pos, float scale, string text, Color color, float duration, float targetScaleCoef)
	{
		GameObject	go = Instantiate(GlobalMediaManager.manager.GetMedia("TEXT")) as GameObject;
		go.transform.position = pos;
		go.transform.localScale *= scale;
		SpriteText	spriteText = go.GetComponent<SpriteText>();
		spriteText.Text = text;
		spriteText.SetColor(color);
		TextScaleFadeOut	textScaleFadeOut = go.AddComponent<TextScaleFadeOut>();
		textScaleFadeOut.duration = duration;
		textScaleFadeOut.targetScaleCoef = targetScaleCoef;
	}
}
