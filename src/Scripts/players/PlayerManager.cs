/*
 * Keeps the player's persistent progress in PlayerPrefs and exchanges it with a web service. A
 * single instance survives scene loads. On start it sends the stored data and, if asked, loads the
 * next scene. Most getters first write a default when their key is missing: -1 for records, levels
 * and rounds, 0 for counts, and empty for countries. Reads can therefore create keys. Countries
 * are held as a current code plus a ';'-delimited history. Medal counts are kept both per event
 * and level and per event, country and level. Synchronization builds an XML summary and posts it
 * with device data. It then writes the returned world records, rank and pseudo back into
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml;

public class PlayerManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first instance to wake; other code reaches the stored data through it.
	/// </summary>
	public static PlayerManager manager;
	
	/// <summary>
	/// When true, Start loads the scene after the current one in build order.
	/// </summary>
	public bool loadNextScene;
	
	/// <summary>
	/// Target of the sync POST; an empty value makes the sync coroutine do nothing.
	/// </summary>
	private string resultsBaseUrl {
		get { return MediaAssetBundleManagement.manager.ActionsBaseUrl; }
	}

	/// <summary>
	/// Keeps the first instance alive across scene loads and destroys any later copy together with
	/// its GameObject.
	/// </summary>
	void Awake() {
		if(!PlayerManager.manager) {
			PlayerManager.manager = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// The sync runs as a coroutine, so the scene load below does not wait for the server; the
	/// request keeps going because this object is not destroyed on load.
	/// </summary>
	void Start () {
		SynchronizeRecords();
		
		if(loadNextScene){
			Application.LoadLevel(Application.loadedLevel+1);
		}
	}
	
	/** PLAYER PREFS VARIABLES **/

	public string pseudo {
		// Stores the default on first read, and an empty stored value still reads as the default
		// text.
		get {
			if(!PlayerPrefs.HasKey("PSEUDO")) { PlayerPrefs.SetString("PSEUDO", "PSEUDO"); }
			string pseudo = PlayerPrefs.GetString("PSEUDO");
			return string.IsNullOrEmpty(pseudo) ? "PSEUDO" : pseudo;
		} set {
			PlayerPrefs.SetString("PSEUDO", value);
		}
	}
	
	/** COUNTRIES MANAGEMENT **/
	
	public string currentCountry {
		// A missing key is created as empty, so "no country chosen yet" reads as an empty string.
		get {
			if(!PlayerPrefs.HasKey("COUNTRY")) {
				PlayerPrefs.SetString("COUNTRY", string.Empty);
				return string.Empty;
			}
			return PlayerPrefs.GetString("COUNTRY");
		}
		set {
			// Only a real change touches the history. Example: current FR, history empty, set DE:
			// history becomes "FR;" and current DE. Then set FR: FR is found in "FR;" and removed,
			// leaving ";". DE is then prepended, giving "DE;;" with current FR.
			if(!currentCountry.Equals(value)) {
				if(CountryHasAlreadyBeenChosen(value)) {
					// Removes every occurrence of the code but not its delimiter, which stays
					// behind as an empty entry that the readers below skip.
					formerCountries = formerCountries.Replace(value, string.Empty);
				}
				// Reads the old current country before the store below; swapping the two lines
				// would push the new code into its own history.
				formerCountries = currentCountry+";"+formerCountries;
				PlayerPrefs.SetString("COUNTRY", value);
				Debug.Log(currentCountry+"     "+formerCountries);
			}
		}
	}
	
	/// <summary>
	/// Plain substring test on the ';'-delimited history; the current country is not part of that
	/// string.
	/// </summary>
	public bool CountryHasAlreadyBeenChosen(string ctryCode) {
		return formerCountries.Contains(ctryCode);
	}
	
	/** The former countries are actually represented as a string of country codes ordered from the last one chosen to the next one ";" delimited **/
	public string formerCountries {
		get {
			// Goes through the setter so the key is created as empty.
			if(!PlayerPrefs.HasKey("FORMER_COUNTRIES")) {
				formerCountries = string.Empty;
			}
			return PlayerPrefs.GetString("FORMER_COUNTRIES");
		}
		set {
			PlayerPrefs.SetString("FORMER_COUNTRIES", value);
		}
	}
	
	/// <summary>
	/// Counts only non-empty entries, so slots left by leftover delimiters are ignored, e.g.
	/// ["FR","DE","",""] gives 2.
	/// </summary>
	public int nCountries {
		get {
			int n = 0;
			foreach(string currCtry in countries) {
				if(!string.IsNullOrEmpty(currCtry)) { n++; }
			}
			return n;
		}
	}
	
	/// <summary>
	/// Current country first, then the history in stored order. If the current code also sits in
	/// the history, it is removed there first. Example: current FR, history "DE;FR;" gives
	/// "FR;DE;;", split as ["FR","DE","",""]. With no current country the first entry is empty.
	/// </summary>
	public string[] countries {
		get {
			string formerCtries = formerCountries;
			if(!string.IsNullOrEmpty(currentCountry) && formerCtries.Contains(currentCountry)) {
				return (currentCountry+";"+formerCtries.Replace(currentCountry, string.Empty)).Split(';');
			}
			return (currentCountry+";"+formerCtries).Split(';');
		}
	}
	
	/// <summary>
	/// Parallel to countries index for index, with 0 for empty entries so positions still line up.
	/// </summary>
	public int[] countriesScores {
		get {
			List<int> scores = new List<int>();
			string[] ctryCodesSplit = countries;
			foreach(string currCtryCode in ctryCodesSplit) {
				if(!string.IsNullOrEmpty(currCtryCode)){
					scores.Add(GetCountryScore(currCtryCode));
				} else {
					scores.Add(0);
				}
			}
			return scores.ToArray();
		}
	}
	
	/// <summary>
	/// The score key is the country code followed by SCORE; a missing key is created as 0.
	/// </summary>
	public int GetCountryScore(string countryName) {
		if(!PlayerPrefs.HasKey(countryName+"SCORE")) {
			PlayerPrefs.SetInt(countryName+"SCORE", 0);
		}
		return PlayerPrefs.GetInt(countryName+"SCORE");
	}
	
	/// <summary>
	/// No bounds are applied, so a negative delta lowers the score.
	/// </summary>
	public void IncrementCountryScore(string countryName, int deltaScore) {
		PlayerPrefs.SetInt(countryName+"SCORE", GetCountryScore(countryName)+deltaScore);
	}
	
	/// <summary>
	/// Total medals at one level for an event, keyed by the event name followed by the level, e.g.
	/// event X at level 2 uses key "X2".
	/// </summary>
	public int GetNumberOfMedals(string eventName, int level) {
		if(!PlayerPrefs.HasKey(eventName+level.ToString())) {
			SetNumberOfMedals(eventName, level, 0);
		}
		return PlayerPrefs.GetInt(eventName+level.ToString());
	}
	
	public void SetNumberOfMedals(string eventName, int level, int n) {
		PlayerPrefs.SetInt(eventName+level.ToString(), n);
	}
	
	/// <summary>
	/// Returns false as soon as any valid event has zero medals at all three levels; an empty event
	/// list gives true.
	/// </summary>
	public bool atLeastOneMedalEachEvent {
		get {
			List<AthleticEventsSetup.EventSetup> allEvents = AthleticEventsSetup.manager.listValidEventSetups;
			foreach(AthleticEventsSetup.EventSetup currEvent in allEvents) {
				if(GetNumberOfMedals(currEvent.eventName, EventResult.MEDAL_BRONZE) == 0 && GetNumberOfMedals(currEvent.eventName, EventResult.MEDAL_SILVER) == 0 && GetNumberOfMedals(currEvent.eventName, EventResult.MEDAL_GOLD) == 0){
					return false;
				}
			}
			return true;
		}
	}
	
	public int nEventsAtLeastOneMedal {
		get {
			int n = 0;
			List<AthleticEventsSetup.EventSetup> allEvents = AthleticEventsSetup.manager.listValidEventSetups;
			foreach(AthleticEventsSetup.EventSetup currEvent in allEvents) {
				// An event counts once if any of its three levels has a medal.
				if(GetNumberOfMedals(currEvent.eventName, EventResult.MEDAL_BRONZE) != 0 || GetNumberOfMedals(currEvent.eventName, EventResult.MEDAL_SILVER) != 0 || GetNumberOfMedals(currEvent.eventName, EventResult.MEDAL_GOLD) != 0){
					n++;
				}
			}
			return n;
		}
	}
	
	/// <summary>
	/// Counts each event and level pair that holds at least one medal, not the medal totals: an
	/// event with 3 golds and 1 bronze adds 2.
	/// </summary>
	public int nMedalsWon {
		get {
			int n = 0;
			List<AthleticEventsSetup.EventSetup> allEvents = AthleticEventsSetup.manager.listValidEventSetups;
			foreach(AthleticEventsSetup.EventSetup currEvent in allEvents) {
				if(GetNumberOfMedals(currEvent.eventName, EventResult.MEDAL_BRONZE) > 0) { n++; }
				if(GetNumberOfMedals(currEvent.eventName, EventResult.MEDAL_SILVER) > 0) { n++; }
				if(GetNumberOfMedals(currEvent.eventName, EventResult.MEDAL_GOLD) > 0) { n++; }
			}
			return n;
		}
	}
	
	/// <summary>
	/// The total rises by one on every call, while the per-country count is bumped only while no
	/// listed country holds one for this event and level. Example, gold in event X: a first win
	/// under FR records FR as the medal country, sets "XFR2" to 1 and the total to 1. A later win
	/// under DE keeps FR, leaves per-country counts alone and raises the total to 2. Returns the
	/// new total.
	/// </summary>
	public int IncrementNumberOfMedals(string eventName, int level) {		
		// Checked before the total is raised, so the medal country is the one current at the first
		// win.
		if(GetNumberOfMedals(eventName, level) == 0) {
			SetMedalCountry(eventName, level, currentCountry);
		}
		
		if(!HasAnyCountryWonTheMedal(eventName, level)) {	
			IncrementNumberOfMedalsByEventAndCountry(eventName, level, currentCountry);
		}
		
		SetNumberOfMedals(eventName, level, GetNumberOfMedals(eventName, level)+1);
		
		return GetNumberOfMedals(eventName, level);
	}
	
	/// <summary>
	/// Key is event, level, then _MEDAL_COUNTRY; the value is empty while the medal has never been
	/// won.
	/// </summary>
	public string GetMedalCountry(string eventName, int level) {
		if(!PlayerPrefs.HasKey(eventName+level+"_MEDAL_COUNTRY")) {
			SetMedalCountry(eventName, level, string.Empty);
		}
		return PlayerPrefs.GetString(eventName+level+"_MEDAL_COUNTRY");
	}
	
	public void SetMedalCountry(string eventName, int level, string ctry) {
		PlayerPrefs.SetString(eventName+level+"_MEDAL_COUNTRY", ctry);
	}
	
	/// <summary>
	/// Scans current and former countries and skips empty entries; codes outside that list are not
	/// looked at.
	/// </summary>
	public bool HasAnyCountryWonTheMedal(string eventName, int level) {
		foreach(string currCountry in countries) {
			if(string.IsNullOrEmpty(currCountry)) {
				continue;
			}
			
			if(GetNumberOfMedalsByEventAndCountry(eventName, level, currCountry) > 0) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The per-country key joins event name, country code and level, e.g. X, FR and 2 give "XFR2".
	/// </summary>
	public void IncrementNumberOfMedalsByEventAndCountry(string eventName, int level, string country) {
		PlayerPrefs.SetInt(eventName+country+level.ToString(), GetNumberOfMedalsByEventAndCountry(eventName, level, country)+1);
	}
	
	public int GetNumberOfMedalsByEventAndCountry(string eventName, int level, string country) {
		if(!PlayerPrefs.HasKey(eventName+country+level.ToString())) {
			PlayerPrefs.SetInt(eventName+country+level.ToString(), 0);
		}
		return PlayerPrefs.GetInt(eventName+country+level.ToString());
	}
	
	/// <summary>
	/// Sums over listEventSetups rather than listValidEventSetups, so every configured event is
	/// included.
	/// </summary>
	public int GetNumberOfMedalsByCountry(int level, string country) {
		int t = 0;
		foreach(AthleticEventsSetup.EventSetup setup in AthleticEventsSetup.manager.listEventSetups) {
			t += GetNumberOfMedalsByEventAndCountry(setup.eventName, level, country);
		}
		return t;
	}
	
	/** Note: this method counts each medal won, double medals are counted as 1 victory, not as 2 **/
	public bool MedalHasBeenWonAtLeastOnce(string eventName, int level) {
		return GetNumberOfMedals(eventName, level) > 0;
	}
	
	public int GetNumberOfMedalsOnce(int level) {
		int n=0;
		for(int i=0; i<AthleticEventsSetup.manager.listEventSetups.Count; i++)
		{
			AthleticEventsSetup.EventSetup setup = AthleticEventsSetup.manager.listEventSetups[i];
			
			// Events whose eventIsAvailable is false are left out of the count.
			if(setup.eventIsAvailable) {
				if(MedalHasBeenWonAtLeastOnce(setup.eventName, level)) {
					n++;
				}
			}
		}		
		return n;
	}
	
	/// <summary>
	/// -1 marks "no record yet" and is sent as is in the sync XML.
	/// </summary>
	public float GetPersonalEventRecord(string eventName) {
		if(!PlayerPrefs.HasKey(eventName+"_PERSO_RECORD")) {
			PlayerPrefs.SetFloat(eventName+"_PERSO_RECORD", -1f);
		}
		return PlayerPrefs.GetFloat(eventName+"_PERSO_RECORD");
	}
	
	public void SetPersonalEventRecord(string eventName, float record) {
		// Stamps the current country with the record so the XML can report where it was set.
		SetPersonalEventRecordCountry(eventName, currentCountry);
		PlayerPrefs.SetFloat(eventName+"_PERSO_RECORD", record);
	}
	
	public int GetPersonalEventLevel(string eventName) {
		if(!PlayerPrefs.HasKey(eventName+"_PERSO_LEVEL")) {
			SetPersonalEventLevel(eventName, -1);
		}
		return PlayerPrefs.GetInt(eventName+"_PERSO_LEVEL");
	}
	
	public void SetPersonalEventLevel(string eventName, int level) {
		PlayerPrefs.SetInt(eventName+"_PERSO_LEVEL", level);
	}
	
	public string GetPersonalEventRecordCountry(string eventName) {
		if(!PlayerPrefs.HasKey(eventName+"_PERSO_RECORD_COUNTRY")) {
			SetPersonalEventRecordCountry(eventName, string.Empty);
		}
		return PlayerPrefs.GetString(eventName+"_PERSO_RECORD_COUNTRY");
	}
	
	public void SetPersonalEventRecordCountry(string eventName, string ctry) {
		PlayerPrefs.SetString(eventName+"_PERSO_RECORD_COUNTRY", ctry);
	}

	public float GetWorldEventRecord(string eventName) {
		if(!PlayerPrefs.HasKey(eventName+"_WORLD_RECORD")) {
			SetWorldEventRecord(eventName, -1f);
		}
		return PlayerPrefs.GetFloat(eventName+"_WORLD_RECORD");
	}
	
	public void SetWorldEventRecord(string eventName, float record) {
		PlayerPrefs.SetFloat(eventName+"_WORLD_RECORD", record);
	}
	
	public int GetWorldEventLevel(string eventName) {
		if(!PlayerPrefs.HasKey(eventName+"_WORLD_LEVEL")) {
			SetWorldEventLevel(eventName, -1);
		}
		return PlayerPrefs.GetInt(eventName+"_WORLD_LEVEL");
	}
	
	public void SetWorldEventLevel(string eventName, int level) {
		PlayerPrefs.SetInt(eventName+"_WORLD_LEVEL", level);
	}
	
	/// <summary>
	/// Unplayed events read level -1, so they fail any level of 0 or more; an empty event list
	/// gives true.
	/// </summary>
	public bool SpecificLevelReachedForAllEvents(int level) {
		List<AthleticEventsSetup.EventSetup> allEvents = AthleticEventsSetup.manager.listValidEventSetups;
		foreach(AthleticEventsSetup.EventSetup currEvent in allEvents) {
			if(GetPersonalEventLevel(currEvent.eventName) < level) {
				return false;
			}
		}
		return true;
	}
	
	public int nEventsSpecificLevelReached(int level) {
		int n = 0;
		List<AthleticEventsSetup.EventSetup> allEvents = AthleticEventsSetup.manager.listValidEventSetups;
		foreach(AthleticEventsSetup.EventSetup currEvent in allEvents) {
			if(GetPersonalEventLevel(currEvent.eventName) >= level) {
				n++;
			}
		}
		return n;
	}
	
	/// <summary>
	/// No default is written here: a missing key reads as PlayerPrefs' 0 until InitSession stores
	/// 5.
	/// </summary>
	public int survivalStockEvents {
		get {
			return PlayerPrefs.GetInt("SURVIVALSTOCKEVENTS");
		}
		set {
			PlayerPrefs.SetInt("SURVIVALSTOCKEVENTS", value);
		}
	}
	
	/// <summary>
	/// A fixed key shared by all events, where -1 means no round recorded.
	/// </summary>
	public int GetPersonalSurvivalSessionRound() {
		if(!PlayerPrefs.HasKey("survival_PERSO_ROUND")) {
			SetPersonalSurvivalSessionRound(-1);
		}
		return PlayerPrefs.GetInt("survival_PERSO_ROUND");
	}
	
	public void SetPersonalSurvivalSessionRound(int round) {
		PlayerPrefs.SetInt("survival_PERSO_ROUND", round);
	}
	
	public int GetWorldSurvivalSessionRound() {
		if(!PlayerPrefs.HasKey("survival_WORLD_ROUND")) {
			SetWorldSurvivalSessionRound(-1);
		}
		return PlayerPrefs.GetInt("survival_WORLD_ROUND");
	}
	
	public void SetWorldSurvivalSessionRound(int round) {
		PlayerPrefs.SetInt("survival_WORLD_ROUND", round);
	}
	
	/// <summary>
	/// The key is the mode name plus _PERSO_RECORD. This record is an int, while the world record
	/// for a mode is a float.
	/// </summary>
	public int GetPersonalSessionRecord(GameModesManager.GAME_MODES gameMode) {
		if(!PlayerPrefs.HasKey(gameMode.ToString()+"_PERSO_RECORD")) {
			SetPersonalSessionRecord(gameMode, -1);
		}
		return PlayerPrefs.GetInt(gameMode.ToString()+"_PERSO_RECORD");
	}
	
	public void SetPersonalSessionRecord(GameModesManager.GAME_MODES gameMode, int record) {
		PlayerPrefs.SetInt(gameMode.ToString()+"_PERSO_RECORD", record);
	}

	public float GetWorldSessionRecord(GameModesManager.GAME_MODES gameMode) {
		if(!PlayerPrefs.HasKey(gameMode.ToString()+"_WORLD_RECORD")) {
			SetWorldSessionRecord(gameMode, -1f);
		}
		return PlayerPrefs.GetFloat(gameMode.ToString()+"_WORLD_RECORD");
	}
	
	public void SetWorldSessionRecord(GameModesManager.GAME_MODES gameMode, float record) {
		PlayerPrefs.SetFloat(gameMode.ToString()+"_WORLD_RECORD", record);
	}
	
	/// <summary>
	/// -1, including the default written for a missing key, is shown as a dash.
	/// </summary>
	public string GetWorldSessionRecordString(GameModesManager.GAME_MODES gameMode) {
		float record = GetWorldSessionRecord(gameMode);
		if(record==-1) {
			return "-";
		}
		return record.ToString();
	}
	
	/// <summary>
	/// Display differs by mode. Challenge shows the stored value, while single-event and survival
	/// show it plus one, e.g. stored 4 shows "5". Any other mode shows a dash.
	/// </summary>
	public string GetPersonalSessionRecordString(GameModesManager.GAME_MODES gameMode) {
		float record = GetPersonalSessionRecord(gameMode);
		if(record==-1) {
			return "-";
		}
		switch(gameMode) {
			case GameModesManager.GAME_MODES.challenge:
				return record.ToString();
			case GameModesManager.GAME_MODES.singleEvent:
				return (record+1f).ToString();
			case GameModesManager.GAME_MODES.survival:
				return (record+1f).ToString();
		}
		return "-";
	}
	
	/// <summary>
	/// The session counters below share one pattern: a missing key is created as 0 through the
	/// setter and then read back.
	/// </summary>
	public int sessionScore {
		get {
			if(!PlayerPrefs.HasKey("SESSIONSCORE")) { sessionScore = 0; }
			return PlayerPrefs.GetInt("SESSIONSCORE");
		}
		set {
			PlayerPrefs.SetInt("SESSIONSCORE", value);
		}
	}
	
	public int sessionVictories {
		get {
			if(!PlayerPrefs.HasKey("SESSIONVICTORIES")) { sessionVictories = 0; }
			return PlayerPrefs.GetInt("SESSIONVICTORIES");
		}
		set {
			PlayerPrefs.SetInt("SESSIONVICTORIES", value);
		}
	}
	
	public int sessionMaxVictoriesInARow {
		get {
			if(!PlayerPrefs.HasKey("SESSIONMAXVICTORIESINAROW")) { sessionMaxVictoriesInARow = 0; }
			return PlayerPrefs.GetInt("SESSIONMAXVICTORIESINAROW");
		}
		set {
			PlayerPrefs.SetInt("SESSIONMAXVICTORIESINAROW", value);
		}
	}
	
	public int sessionVictoriesInARow {
		get {
			if(!PlayerPrefs.HasKey("SESSIONVICTORIESINAROW")) { sessionVictoriesInARow = 0; }
			return PlayerPrefs.GetInt("SESSIONVICTORIESINAROW");
		}
		set {
			PlayerPrefs.SetInt("SESSIONVICTORIESINAROW", value);
		}
	}
	
	/// <summary>
	/// The per-level key is SESSIONVICTORIES followed by the level, e.g. "SESSIONVICTORIES3", kept
	/// apart from the sessionVictories total. A missing key reads as 0 without being created.
	/// </summary>
	public int GetSessionVictories(int level) {
		return PlayerPrefs.GetInt("SESSIONVICTORIES"+level);
	}
	
	public void SetSessionVictories(int level, int value) {
		PlayerPrefs.SetInt("SESSIONVICTORIES"+level, value);
	}
	
	public int nPotionsTaken {
		get {
			if(!PlayerPrefs.HasKey("N_POTIONS_TAKEN")) { nPotionsTaken = 0; }
			return PlayerPrefs.GetInt("N_POTIONS_TAKEN");
		}
		set {
			PlayerPrefs.SetInt("N_POTIONS_TAKEN", value);
		}
	}
	
	public int globalScore {
		get {
			if(!PlayerPrefs.HasKey("GLOBALSCORE")) { globalScore = 0; }
			return PlayerPrefs.GetInt("GLOBALSCORE");
		}
		set {
			PlayerPrefs.SetInt("GLOBALSCORE", value);
		}
	}
	
	public string worldRank {
		get {
			// Shown until the first sync stores "#rank / nplayers".
			if(!PlayerPrefs.HasKey("WORLDRANK")) { worldRank = "- / -"; }
			return PlayerPrefs.GetString("WORLDRANK");
		}
		set {
			PlayerPrefs.SetString("WORLDRANK", value);
		}
	}
	
	/// <summary>
	/// Resets the session counters and the per-level victories for levels 0 to 49, and refills the
	/// survival stock to 5. Global score, potions and records are left untouched.
	/// </summary>
	public void InitSession() {
		sessionScore = 0;
		sessionVictories = 0;
		sessionVictoriesInARow = 0;
		sessionMaxVictoriesInARow = 0;
		for(int i=0; i<50; i++) {
			SetSessionVictories(i, 0);
		}
		survivalStockEvents = 5;
	}

#region SYNCHRONIZE DATA WITH WEB SITE
	
	/// <summary>
	/// Builds the XML sent to the server: a root element with the player ids and current country,
	/// then one SCORE per non-empty country, one PERF_EVENT per available event, one PERF_GAMEMODE
	/// for challenge and survival, and one ACHIEVEMENT per listed achievement. Reading the getters
	/// here can create missing keys with their defaults.
	/// </summary>
	public string GetPlayerScoresAndPerfsXML() {		
		StringBuilder sb = new StringBuilder();
		
		XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
		
		xmlWriterSettings.Encoding = Encoding.ASCII;
		// No XML declaration and a four-space indent; the result is posted as a form field.
		xmlWriterSettings.OmitXmlDeclaration = true;
		xmlWriterSettings.Indent = true;
		xmlWriterSettings.IndentChars = "    ";
		using(XmlWriter writer = XmlWriter.Create(sb, xmlWriterSettings)){
			writer.WriteStartElement("JO2012_SCORES_RESULTS");
			writer.WriteAttributeString("playerID", AppSettings.manager.UDID);
			writer.WriteAttributeString("playerID2", AppSettings.manager.UDID_old);
			writer.WriteAttributeString("currCtry", PlayerManager.manager.currentCountry);
			
				string[] ctries = countries;
				int[] scores = countriesScores;
				// Both arrays follow the same countries order, so index i pairs a code with its
				// score; empty entries are skipped.
				for(int i=0; i<ctries.Length; i++){
					string ctry = ctries[i];
					if(string.IsNullOrEmpty(ctry)) { continue; }
					writer.WriteStartElement("SCORE");
					writer.WriteAttributeString("ctry", ctry);
					writer.WriteAttributeString("score", (i<scores.Length)?scores[i].ToString():"0");
					writer.WriteEndElement();
				}
				
				for(int i=0; i<AthleticEventsSetup.manager.listEventSetups.Count; i++)
				{
					AthleticEventsSetup.EventSetup setup = AthleticEventsSetup.manager.listEventSetups[i];
					
					if(setup.eventIsAvailable) {
						writer.WriteStartElement("PERF_EVENT");
							writer.WriteAttributeString("event", setup.eventName);
							// Invariant culture keeps '.' as the decimal separator whatever the
							// device locale, matching the invariant parsing of server values.
							writer.WriteAttributeString("record", GetPersonalEventRecord(setup.eventName).ToString(System.Globalization.CultureInfo.InvariantCulture));
							writer.WriteAttributeString("level", GetPersonalEventLevel(setup.eventName).ToString());
							writer.WriteAttributeString("ctry", GetPersonalEventRecordCountry(setup.eventName));
							// Level 2 is reported as gold, 1 as silver and 0 as bronze.
							writer.WriteAttributeString("gold", GetNumberOfMedals(setup.eventName, 2).ToString());
							writer.WriteAttributeString("ctryGo", GetMedalCountry(setup.eventName, 2));
							writer.WriteAttributeString("silver", GetNumberOfMedals(setup.eventName, 1).ToString());
							writer.WriteAttributeString("ctrySi", GetMedalCountry(setup.eventName, 1));
							writer.WriteAttributeString("bronze", GetNumberOfMedals(setup.eventName, 0).ToString());
							writer.WriteAttributeString("ctryBr", GetMedalCountry(setup.eventName, 0));
						writer.WriteEndElement();
					}
				}
				
				// Only challenge and survival are reported; singleEvent gets no PERF_GAMEMODE
				// element.
				GameModesManager.GAME_MODES[] gameModes = new GameModesManager.GAME_MODES[]{ GameModesManager.GAME_MODES.challenge, GameModesManager.GAME_MODES.survival };
				for(int i=0; i<gameModes.Length; i++) {
					writer.WriteStartElement("PERF_GAMEMODE");
						writer.WriteAttributeString("mode", gameModes[i].ToString());
						writer.WriteAttributeString("record", GetPersonalSessionRecord(gameModes[i]).ToString());
					writer.WriteEndElement();
				}
				
				foreach(AchievementManager.Achievement ach in AchievementManager.manager.listAchievements) {
					writer.WriteStartElement("ACHIEVEMENT");
						writer.WriteAttributeString("name", ach.name);
						writer.WriteAttributeString("type", ach.type.ToString());
						// Only accumulate achievements carry progress and target; boolean ones
						// send just name, type and unlocked.
						switch(ach.type) {
						case AchievementManager.ACHIEVEMENT_TYPE.accumulate:
						writer.WriteAttributeString("progress", AchievementManager.manager.GetAccumulateAchievementProgress(ach.name).ToString(System.Globalization.CultureInfo.InvariantCulture));
						writer.WriteAttributeString("target", ach.accumulateLimit.ToString(System.Globalization.CultureInfo.InvariantCulture));
						break;
						case AchievementManager.ACHIEVEMENT_TYPE.boolean:
						
						break;
						}
						writer.WriteAttributeString("unlocked", AchievementManager.manager.isAchievementOver(ach.name).ToString());
					writer.WriteEndElement();
				}

			writer.WriteEndElement();
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Posts the device fields, the XML and a hash of UDID plus XML, then waits for the reply.
	/// Nothing is written back unless the reply has no error and contains the closing root tag.
	/// When it does, the pseudo, world rank, per-event world records, levels and reference best
	/// records, and per-mode world records replace the stored ones.
	/// </summary>
	private IEnumerator SynchronizeRecordsCoroutine() {
		Debug.Log("resultsBaseUrl = "+resultsBaseUrl);
		// Without a base URL no request is made and the stored data stays as it is.
		if(!string.IsNullOrEmpty(resultsBaseUrl)) {
			Debug.Log("SynchronizeRecordsCoroutine url = "+resultsBaseUrl);
			WWWForm wwwForm = new WWWForm();
			
			wwwForm.AddField("action", "Results");
			wwwForm.AddField("c", string.Format("{0}_{1}_{2}_AAAMMM", AppSettings.manager.plateformName, AppSettings.manager.appName, AppSettings.manager.appVersion));
			wwwForm.AddField("pf", AppSettings.manager.plateformName);
			wwwForm.AddField("g", AppSettings.manager.appName);
			wwwForm.AddField("v", AppSettings.manager.appVersion);
			wwwForm.AddField("id", AppSettings.manager.UDID);
			wwwForm.AddField("id2", AppSettings.manager.UDID_old);
			wwwForm.AddField("lg", LANG.manager.lang.ToString());
			
			wwwForm.AddField("deviceModel", SystemInfo.deviceModel);
			wwwForm.AddField("deviceName", SystemInfo.deviceName);
			wwwForm.AddField("deviceType", SystemInfo.deviceType.ToString());
			wwwForm.AddField("os", SystemInfo.operatingSystem);
			// Sends an empty genuine value where the platform cannot check it.
			if(Application.genuineCheckAvailable) {
				wwwForm.AddField("genuine", Application.genuine.ToString());
			} else {
				wwwForm.AddField("genuine", string.Empty);
			}
			
			string strXml = GetPlayerScoresAndPerfsXML();
			Debug.Log("SynchronizeRecordsCoroutine strXml = "+strXml);
			wwwForm.AddField("scores", strXml);
			// The hash input is UDID followed by the exact XML sent in scores, so both must come
			// from the same string.
			wwwForm.AddField("hmac", AppSettings.manager.getMd5Hash(AppSettings.manager.UDID+strXml));
			
			WWW www = new WWW(resultsBaseUrl, wwwForm);
			yield return www;
			Debug.Log("SynchronizeRecordsCoroutine www.text = "+www.text);
			if(string.IsNullOrEmpty(www.error)//no error from server
				&& www.text.Contains("</JO2012_WORLDRECORDS>")) {//necessary condition for the data to be considered as correct format, since the server sends data fields information and not XML content in case of error
				XmlDocument xmlDoc = new XmlDocument();
				// Stops the parser from resolving external resources referenced by the reply.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(www.text);
				foreach(XmlNode superNode in xmlDoc.ChildNodes) {
					if(superNode.Name.Equals("JO2012_WORLDRECORDS")) {
						XmlAttribute pseudoAttribute = superNode.Attributes["pseudo"];
						if(pseudoAttribute != null) {
							// Any pseudo not starting with TOON, in any case, completes the
							// CHANGE_PSEUDO achievement; the pseudo is stored either way.
							if(!pseudoAttribute.Value.ToUpper().StartsWith("TOON")) {
								AchievementManager.manager.SetBooleanAchievementProgress("CHANGE_PSEUDO", true);
							}
							PlayerManager.manager.pseudo = pseudoAttribute.Value;
						}
						// The rank is stored only when both attributes are present.
						if(superNode.Attributes["rank"]!=null && superNode.Attributes["nplayers"]!=null) {
							PlayerManager.manager.worldRank = "#"+superNode.Attributes["rank"].Value+" / "+superNode.Attributes["nplayers"].Value;
						}
						foreach(XmlNode node in superNode) {
							// Each attribute is optional and applied on its own, with numbers
							// parsed in invariant culture; a value that does not parse throws and
							// stops the coroutine.
							if(node.Name.Equals("RECORD_EVENT") && node.Attributes["event"]!=null){
								if(node.Attributes["record"]!=null) {
									SetWorldEventRecord(node.Attributes["event"].Value, float.Parse(node.Attributes["record"].Value, System.Globalization.CultureInfo.InvariantCulture));
								}
								if(node.Attributes["level"]!=null) {
									SetWorldEventLevel(node.Attributes["event"].Value, int.Parse(node.Attributes["level"].Value));
								}
								if(node.Attributes["refbestrecord"]!=null) {
									AthleticEventsSetup.manager.SetEventRefBestRecord(node.Attributes["event"].Value, float.Parse(node.Attributes["refbestrecord"].Value, System.Globalization.CultureInfo.InvariantCulture));
								}
							}
							if(node.Name.Equals("RECORD_GAMEMODE")){
								// Mode names other than survival and challenge are ignored.
								switch(node.Attributes["gamemode"].Value) {
									case "survival":
										SetWorldSessionRecord(GameModesManager.GAME_MODES.survival, float.Parse(node.Attributes["record"].Value, System.Globalization.CultureInfo.InvariantCulture));
									break;
									case "challenge":
										SetWorldSessionRecord(GameModesManager.GAME_MODES.challenge, float.Parse(node.Attributes["record"].Value, System.Globalization.CultureInfo.InvariantCulture));
									break;
								}
							}
						}
					}
				}
				// Logs the stored world record of every configured event, or -1 where none has
				// been received.
				foreach(AthleticEventsSetup.EventSetup eventSetup in AthleticEventsSetup.manager.listEventSetups) {
					Debug.Log("WORLD RECORD "+eventSetup.eventName+" = "+GetWorldEventRecord(eventSetup.eventName));
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the request and returns at once; results reach PlayerPrefs when the reply arrives.
	/// </summary>
	public void SynchronizeRecords() {
		StartCoroutine(SynchronizeRecordsCoroutine());
	}
	
#endregion
	
}
