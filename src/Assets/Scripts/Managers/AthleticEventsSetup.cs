/*
 * Holds the per-event configuration as a persistent singleton and turns raw performances into
 * points, credits and display strings. Awake keeps the first instance, indexes the inspector list
 * by event name, then overwrites objectives and rewards from an XML text asset whose events must
 * already exist in that list. Each event's per-level objectives come from its ObjectiveSetup list,
 * which the XML fills by medal id, and levels beyond index 2 are extrapolated. Tested flags and
 * reference best records persist in PlayerPrefs under keys built from the event name. GetResult
 * and the session builders combine this data with other managers' state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class AthleticEventsSetup : MonoBehaviour
{
	
	
	/// <summary>
	/// Time values are shown as the whole part, then two digits from the fraction times 100, as the
	/// formatters below do.
	/// </summary>
	public enum RECORD{time=0,distance,cardinal};
	public enum COUNTDOWNPOS{left=0,middle,right};
	
	/// <summary>
	/// One level's target plus the points awarded for reaching it, reaching it for the first time,
	/// or missing it; limitedTime is formatted like a time record.
	/// </summary>
	[System.Serializable]
	public class ObjectiveSetup
	{
		public float limitedTime;
		
		public float objective;
		
		public int ptsIfObjectiveReached;
		public int ptsIfObjectiveReachedFirstTime;
		public int ptsIfObjectiveNotReached;
		
		public float param1;
		public float param2;
		public float param3;
	}
	
	
	
	/// <summary>
	/// Configuration for one event; eventName is the dictionary key and the prefix of every
	/// PlayerPrefs key for the event.
	/// </summary>
	[System.Serializable]
	public class EventSetup
	{
		public string eventName;
		public string friendlyNameLANGID;
		public string descriptionLANGID;
		
		public string sceneName;
		
		/// <summary>
		/// Starts true and is reset for all events at the end of Awake.
		/// </summary>
		[HideInInspector]
		public bool mediaAssetBundleIsAvailable=true;
	
		[HideInInspector]
		public AssetBundle mediaAssetBundle;
		public bool mediaIsInResources;
		
		public ScreenOrientation screenOrientation;
		public bool useSpecialScreenOrientationForIpad = false;
		public ScreenOrientation specialScreenOrientationForIpad;
		
		public RECORD recordType;
		public COUNTDOWNPOS countdownPosition = COUNTDOWNPOS.right;
		
		public Vector3 offsetPosInstructions;
		
		public GameObject logoPrefab;
		
		public GameObject cameraStartAnimGOPrefab;
		
		public float objectiveIncrementAboveGold ;
		public float minObjective;
		public float maxObjective;
		
		public int ptsIfPersonalRecordBeaten;
		
		public List<ObjectiveSetup> listObjectiveSetups = new List<ObjectiveSetup>();
		
		public bool eventIsAvailable
		{
			get{
				return mediaAssetBundleIsAvailable || mediaIsInResources;
			}
		}
		
		/// <summary>
		/// Uses the iPad override only when the flag is set and the device model string contains
		/// IPAD.
		/// </summary>
		public ScreenOrientation ScreenOrientation
		{
			get{
				if(useSpecialScreenOrientationForIpad && SystemInfo.deviceModel.ToUpper().Contains("IPAD"))
					return specialScreenOrientationForIpad;
				return screenOrientation;
			}
		}
		
		/// <summary>
		/// Collapses both landscapes to LandscapeLeft and both portraits to Portrait; any other
		/// orientation gives Unknown.
		/// </summary>
		public ScreenOrientation reducedScreenOrientation
		{
			get{
				switch(ScreenOrientation)
				{
				case ScreenOrientation.LandscapeLeft:
				case ScreenOrientation.LandscapeRight:
					return ScreenOrientation.LandscapeLeft;
				case ScreenOrientation.Portrait:
				case ScreenOrientation.PortraitUpsideDown:
					return ScreenOrientation.Portrait;
				}
				return ScreenOrientation.Unknown;
			}
		}
		
		/// <summary>
		/// Points scale with how far the performance lies from the objective. For example, with
		/// nRefPoints 100, a reference record of 10 and a clamped-level objective of 8, the ratio
		/// is 50; a performance of 9 against objective 8 gives 50 points. For levels past the list,
		/// objective is extrapolated while osBest uses the last entry.
		/// </summary>
		public int ComputePerfBonus(int level,float performance,int nRefPoints)
		{
			float objective = GetObjective(level);
			ObjectiveSetup osBest = listObjectiveSetups[Mathf.Clamp(level,0,listObjectiveSetups.Count-1)];
			float bonusRatio = nRefPoints/Mathf.Abs(AthleticEventsSetup.manager.GetEventRefBestRecord(eventName)-osBest.objective);
			return (int)(Mathf.Abs(performance-objective)*bonusRatio);
		}
		
		/// <summary>
		/// Levels 0 to 2 read the list directly, so it needs at least three entries. Higher levels
		/// add the increment per level above gold: gold 30, increment 2 and level 5 give 36, then
		/// clamp to minObjective and maxObjective. Cardinal records are truncated to an int before
		/// clamping.
		/// </summary>
		public float GetObjective(int level)
		{
			if(level<3)
				return listObjectiveSetups[level].objective;
			switch(recordType)
			{
			case RECORD.cardinal:
				return Mathf.Clamp((int)(listObjectiveSetups[2].objective+objectiveIncrementAboveGold*(level-2)),minObjective,maxObjective);
			default:
				return Mathf.Clamp(listObjectiveSetups[2].objective+objectiveIncrementAboveGold*(level-2),minObjective,maxObjective);
			}
		}
		
		/// <summary>
		/// Levels above the list reuse its last entry, and levels below zero use the first.
		/// </summary>
		public int GetObjectiveReachedPoints(int level)
		{
			return listObjectiveSetups[Mathf.Clamp(level,0,listObjectiveSetups.Count-1)].ptsIfObjectiveReached;
		}
		
		public int GetObjectiveReachedFirstTimePoints(int level)
		{
			return listObjectiveSetups[Mathf.Clamp(level,0,listObjectiveSetups.Count-1)].ptsIfObjectiveReachedFirstTime;
		}
		
		public int GetObjectiveNotReachedPoints(int level)
		{
			return listObjectiveSetups[Mathf.Clamp(level,0,listObjectiveSetups.Count-1)].ptsIfObjectiveNotReached;
		}
		
		public ObjectiveSetup GetObjectiveSetup(int level)
		{
			return listObjectiveSetups[Mathf.Clamp(level,0,listObjectiveSetups.Count-1)];
		}
		
		/// <summary>
		/// Reading creates the key with 0 when absent, so an untested event reads false.
		/// </summary>
		public bool eventHasBeenTested
		{
			get{
				if(!PlayerPrefs.HasKey(eventName+"_TESTED"))
				{
					PlayerPrefs.SetInt(eventName+"_TESTED",0);
				}
				return PlayerPrefs.GetInt(eventName+"_TESTED")==1;
			}
			set{
				PlayerPrefs.SetInt(eventName+"_TESTED",value?1:0);
			}
		}
		
		public bool eventBoosterHasBeenTested
		{
			get{
				if(!PlayerPrefs.HasKey(eventName+"_BOOSTER_TESTED"))
				{
					PlayerPrefs.SetInt(eventName+"_BOOSTER_TESTED",0);
				}
				return PlayerPrefs.GetInt(eventName+"_BOOSTER_TESTED")==1;
			}
			set{
				PlayerPrefs.SetInt(eventName+"_BOOSTER_TESTED",value?1:0);
			}
		}
		
	}
	
	
	
	public List<EventSetup> listEventSetups = new List<EventSetup>();
	
	
	/// <summary>
	/// Builds a new list on each access containing only events whose media is available.
	/// </summary>
	public List<EventSetup> listValidEventSetups
	{
		get{
			List<EventSetup> listVal = new List<EventSetup>();
			foreach (EventSetup es in listEventSetups)
			{
				if(es.eventIsAvailable)
					listVal.Add(es);
			}
			return listVal;
		}
		
	}
	
	/// <summary>
	/// Filled in Awake from listEventSetups and used for every lookup by name.
	/// </summary>
	private Dictionary<string,EventSetup> dicoEventSetups = new Dictionary<string, EventSetup>();
	
	/// <summary>
	/// Points given for matching the gap between the reference record and the top objective; see
	/// ComputePerfBonus.
	/// </summary>
	public int nRefPoints;
	
	public TextAsset xmlAthleticEventsSetup;
	
	
	public static AthleticEventsSetup manager;
	
	void Awake()
	{
		// A later instance, for example from reloading a scene holding this object, destroys
		// itself, so manager stays the first one.
		if(!manager)
		{
			manager = this;
			
			DontDestroyOnLoad(this.gameObject);
			
			foreach (EventSetup es in listEventSetups)
			{
				// Dictionary.Add throws on a repeated key, so event names must be unique.
				dicoEventSetups.Add (es.eventName,es);
			}
			
			if(xmlAthleticEventsSetup)
			{
				// Runs after the dictionary is built, because the import looks up each event by
				// name.
				ImportSetup(xmlAthleticEventsSetup.text);
			}
			
			SetAllEventsMediaAvailability(true);
			
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy (this.gameObject);
		}
	}
	
	public float GetEventRefBestRecord(string eventName)
	{
		// A missing record is stored as 0 first, so the read always finds a key.
		if(!PlayerPrefs.HasKey(eventName+"_REFBESTRECORD"))
		{
			SetEventRefBestRecord(eventName,0f);
		}
		return PlayerPrefs.GetFloat(eventName+"_REFBESTRECORD");
	}
	
	public void SetEventRefBestRecord(string eventName,float refBestRecord)
	{
		PlayerPrefs.SetFloat(eventName+"_REFBESTRECORD",refBestRecord);
	}
	
	
	/// <summary>
	/// Expects a root ATHLETIC_EVENTS_SETUP whose children each carry a name attribute matching a
	/// configured event, plus the numeric attributes read below. Each event's children are medal
	/// nodes carrying an objective's values. A name absent from the dictionary throws on lookup.
	/// </summary>
	private void ImportSetup(string xml)
	{
		XmlDocument xDoc = new XmlDocument();
		xDoc.LoadXml(xml);
		
		XmlNode aeNode = xDoc["ATHLETIC_EVENTS_SETUP"];
		foreach (XmlNode eventNode in aeNode.ChildNodes)
		{
			EventSetup es = dicoEventSetups[eventNode.Attributes["name"].Value];
			es.ptsIfPersonalRecordBeaten = int.Parse(eventNode.Attributes["ptsIfPersonalRecordBeaten"].Value);
			
			// Invariant culture makes a decimal point parse the same on every device locale.
			es.objectiveIncrementAboveGold = float.Parse(eventNode.Attributes["objectiveIncrementAboveGold"].Value, System.Globalization.CultureInfo.InvariantCulture);
			es.minObjective = float.Parse(eventNode.Attributes["minObjective"].Value, System.Globalization.CultureInfo.InvariantCulture);
			es.maxObjective = float.Parse (eventNode.Attributes["maxObjective"].Value, System.Globalization.CultureInfo.InvariantCulture);
			
			// The XML reference record only seeds the value; once stored in PlayerPrefs, it is
			// kept on later launches.
			if(!PlayerPrefs.HasKey(es.eventName + "_REFBESTRECORD"))
			{
				SetEventRefBestRecord(es.eventName,float.Parse(eventNode.Attributes["refBestRecord"].Value, System.Globalization.CultureInfo.InvariantCulture));
			}
			foreach (XmlNode medalNode in eventNode.ChildNodes)
			{
				// A child named other than bronze, silver or gold falls back to id 0 and writes
				// into the first objective.
				int medalId = 0;
				switch(medalNode.Name)
				{
					case "bronze" : 
						medalId = EventResult.MEDAL_BRONZE;
						break;
					case "silver" : 
						medalId = EventResult.MEDAL_SILVER;
						break;
					case "gold" : 
						medalId = EventResult.MEDAL_GOLD;
						break;
				}
				
				ObjectiveSetup os = es.GetObjectiveSetup(medalId);
				os.limitedTime = float.Parse(medalNode.Attributes["limitedTime"].Value, System.Globalization.CultureInfo.InvariantCulture);
				os.objective = float.Parse(medalNode.Attributes["objective"].Value, System.Globalization.CultureInfo.InvariantCulture);
				os.ptsIfObjectiveReached = int.Parse(medalNode.Attributes["ptsIfObjectiveReached"].Value);
				os.ptsIfObjectiveReachedFirstTime = int.Parse(medalNode.Attributes["ptsIfObjectiveReachedFirstTime"].Value);
				os.ptsIfObjectiveNotReached = int.Parse(medalNode.Attributes["ptsIfObjectiveNotReached"].Value);
				os.param1 = float.Parse(medalNode.Attributes["param1"].Value, System.Globalization.CultureInfo.InvariantCulture);
				os.param2 = float.Parse(medalNode.Attributes["param2"].Value, System.Globalization.CultureInfo.InvariantCulture);
				os.param3 = float.Parse(medalNode.Attributes["param3"].Value, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}
	
	
	/// <summary>
	/// Counts only events whose media is available, so unavailable events never add to the total.
	/// </summary>
	public int nTestedEvents
	{
		get{
			int nEvent=0;
			foreach (EventSetup es in listValidEventSetups)
			{
				if(es.eventHasBeenTested)
					nEvent++;
			}
			return nEvent;
		}
	}
	
	public int nTestedEventsBoosters
	{
		get{
			int nEvent=0;
			foreach (EventSetup es in listValidEventSetups)
			{
				if(es.eventBoosterHasBeenTested)
					nEvent++;
			}
			return nEvent;
		}
	}
	
	/// <summary>
	/// Same count as listValidEventSetups.Count, without building a list.
	/// </summary>
	public int nEventsAvailable
	{
		get{
			int nEv = 0;
			for(int k=0;k<listEventSetups.Count;k++)
			{
				if(listEventSetups[k].eventIsAvailable)
					nEv++;
			}
			return nEv;
		}
	}
	
	/// <summary>
	/// Builds the localized objective tooltip. The objective is formatted by record type, and the
	/// level's limitedTime is formatted like a time, so 1.5 becomes "01''50". These values fill the
	/// event's _OBJECTIVE text template. Event names not listed below return an empty string.
	/// </summary>
	public string GetObjectiveString(EventSetup eventSetup,int level)
	{
		string recordTooltipStr = string.Empty;
		string objectiveStr = string.Empty;
		
		ObjectiveSetup os = eventSetup.GetObjectiveSetup(level);
		
		float objective = eventSetup.GetObjective(level);
		
		switch(eventSetup.recordType)
		{
			case RECORD.time:
				int min = (int)objective;
				// Treats the fraction times 100 as the two-digit part, so 1.5 gives 50, not 30.
				int sec = (int)((objective - min)*100);
				objectiveStr = min.ToString("D2")+"''"+sec.ToString("D2");
				break;
			case RECORD.distance:
				objectiveStr = objective.ToString("F1");
				break;
			case RECORD.cardinal:
				objectiveStr = ((int)objective).ToString();
				break;
		}
		
		int minLimitedTime = (int)os.limitedTime;
		int secLimitedTime = (int)((os.limitedTime - (int)(os.limitedTime))*100);
		string limitedTimeStr = minLimitedTime.ToString("D2")+"''"+secLimitedTime.ToString("D2");
		
		switch(eventSetup.eventName)
		{
			case "SWIMMING" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr);
				break;
			
			case "WEIGHTLIFTING" : 
				int challengeWeight = 0;
				switch(level)
				{
					// Levels 0 and 1 show 100 and 250; every other level, negatives included,
					// shows 500.
					case 0 : challengeWeight = 100;break;
					case 1 : challengeWeight = 250;break;
					default : challengeWeight = 500;break;
				}
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),challengeWeight,objectiveStr);
				break;
			
			case "PINGPONG" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr,limitedTimeStr);
				break;
			
			case "HURDLES" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr);
				break;
			
			case "POLEVAULT" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr);
				break;
			
			case "HAMMERTHROW" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr);
				break;
			
			case "JAVELIN" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr);
				break;
			
			case "FOOTBALL" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr,limitedTimeStr);
				break;
			
			case "CANOE" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr);
				break;
			
			case "BMX" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr);
				break;
			
			case "SKEET" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr,limitedTimeStr);
				break;
			
			case "WINDSURF" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr);
				break;
			
			case "EQUESTRIAN" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr);
				break;
			
			case "BOXE" : 
				recordTooltipStr = string.Format(LANG.manager.TEXT(eventSetup.eventName+"_OBJECTIVE"),objectiveStr,limitedTimeStr);
				break;
		}
		
		return recordTooltipStr;
	}
	
	/// <summary>
	/// -1 marks no record and is shown as "-". Distance gets two decimals and " m", so 12.5 becomes
	/// "12.50 m". Cardinal values are truncated and get " pts".
	/// </summary>
	public string GetRecordString(RECORD recordType,float record)
	{
		Debug.Log ("GetRecordString : "+recordType+"    "+record);
		if(record == -1)
			return "-";
		
		string recordString = string.Empty;
		
		switch(recordType)
		{
			case RECORD.time:
				int min = (int)record;
				int sec = (int)((record - min)*100);
				recordString = min.ToString("D2")+"''"+sec.ToString("D2");
				break;
			case RECORD.distance:
				recordString = record.ToString("F2")+" m";
				break;
			case RECORD.cardinal:
				recordString = ((int)record).ToString()+" pts";
				break;
		}
		
		return recordString;
	}
	
	
	/// <summary>
	/// Unknown event names are ignored.
	/// </summary>
	public void SetEventMediaAvailability(string eventName,bool availability)
	{
		EventSetup es = GetEventSetup(eventName);
		if(es!=null)
			es.mediaAssetBundleIsAvailable = availability;
	}
	
	public void SetAllEventsMediaAvailability(bool availability)
	{
		foreach (EventSetup es in listEventSetups)
		{
			es.mediaAssetBundleIsAvailable = availability;
		}
	}
	
	/// <summary>
	/// Returns null for an unknown name rather than throwing.
	/// </summary>
	public EventSetup GetEventSetup(string eventName)
	{
		EventSetup es = null;
		dicoEventSetups.TryGetValue(eventName,out es);
		return es;
	}
	
	public string GetSceneName(string eventName)
	{
		EventSetup es = GetEventSetup(eventName);
		if(es==null)
			return string.Empty;
		return es.sceneName;
	}
	
	/// <summary>
	/// Cuts the media name at its first dot, so "bmx.data" gives "bmx"; a name without a dot is
	/// returned whole.
	/// </summary>
	public string GetMediaManagerName(string eventName)
	{
		string mediaName = MediaAssetBundleManagement.manager.GetEventMediaName(eventName);
		if(mediaName.Contains("."))
		{
			return mediaName.Substring(0,mediaName.IndexOf('.'));
		}
		return mediaName;
	}
	
	
	/// <summary>
	/// One event attempt's outcome; bonus holds the raw distance from the objective and is not part
	/// of totalPoints.
	/// </summary>
	public class Result
	{
		public int level;
		public float performance;
		
		public bool recordBeaten;
		public int recordBeatenPts;
		
		public float objective;
		
		public bool objectiveReached;
		public int objectiveFirstTimePts;
		public int objectivePts;
		
		public float bonus;
		public int bonusPts;
		
		public int credits;
		
		public int totalPoints
		{
			get{
				return objectiveFirstTimePts+recordBeatenPts+objectivePts+bonusPts;
			}
		}
		
		
		public override string ToString()
		{
			string str = string.Empty;
			str += "level: "+level.ToString()+"\n";
			str += "performance: "+performance.ToString()+"\n";
			str += "recordBeaten: "+recordBeaten.ToString()+"\n";
			str += "recordBeatenPts: "+recordBeatenPts.ToString()+"\n";
			str += "objective: "+objective.ToString()+"\n";
			str += "objectiveReached: "+objectiveReached.ToString()+"\n";
			str += "objectiveFirstTimePts: "+objectiveFirstTimePts.ToString()+"\n";
			str += "objectivePts: "+objectivePts.ToString()+"\n";
			str += "bonus: "+bonus.ToString()+"\n";
			str += "bonusPts: "+bonusPts.ToString()+"\n";
			str += "credits: "+credits.ToString()+"\n";
			str += "totalPoints: "+totalPoints.ToString()+"\n";
			return str;
		}
	}
	
	/// <summary>
	/// eventName must name a configured event, as es is used without a null check. A performance of
	/// -1 marks an attempt with no result and yields zero points and credits, keeping only the
	/// objective for display.
	/// </summary>
	public Result GetResult(string eventName,int level,float performance,bool objectiveReached,bool recordBeaten)
	{
		EventSetup es = GetEventSetup(eventName);
		Result res = new Result();
		if(performance == -1)
		{
			res.level = level;
			res.performance = -1;
			
			res.objective = es.GetObjective(level);
			
			res.objectiveReached = false;
			res.objectiveFirstTimePts = 0;
			res.objectivePts = 0;
			
			res.recordBeaten = false;
			res.recordBeatenPts = 0;
			
			res.bonus = 0f;
			res.bonusPts = 0;
			
			res.credits = 0;
		}
		else
		{
			res.level = level;
			res.performance = performance;
			
			res.objective = es.GetObjective(level);
			
			res.objectiveReached = objectiveReached;
			// First-time points need the objective reached and no earlier medal at this level.
			res.objectiveFirstTimePts = !objectiveReached?0:(PlayerManager.manager.MedalHasBeenWonAtLeastOnce(es.eventName,level)?0:es.GetObjectiveReachedFirstTimePoints(level));
			// Exactly one of the reached and not-reached amounts is always added, so a miss can
			// still score.
			res.objectivePts = objectiveReached?es.GetObjectiveReachedPoints(level):es.GetObjectiveNotReachedPoints(level);
			
			res.recordBeaten = recordBeaten;
			res.recordBeatenPts = recordBeaten?es.ptsIfPersonalRecordBeaten:0;
			
			// The absolute value counts a margin in either direction as bonus.
			res.bonus = objectiveReached?(Mathf.Abs(performance-res.objective)):0f;
			res.bonusPts = objectiveReached?es.ComputePerfBonus(level,performance,nRefPoints):0;
			
			// Runs last because totalPoints sums the point fields set above.
			res.credits = CreditsManager.manager.ComputeCreditsFromPoints(res.totalPoints);
		}
		
		return res;
	}
	
	
	/// <summary>
	/// Session summary; each builder below fills only the fields its game mode uses, and the rest
	/// keep their defaults.
	/// </summary>
	public class ResultSession
	{
		public GameModesManager.GAME_MODES gameMode;
	
		public bool victoryReached;
		
		public int totalPoints;
		public bool recordBeaten;
		
		public int nEvents;
		public int nVictories;
		public int nMaxVictoriesInARow;
		public int nBronzeVictories;
		public int nSilverVictories;
		public int nGoldVictories;
		
		public int level;
		
		public EventSetup singleEventSetup;
	}
	
	
	/// <summary>
	/// Reports the 15-round and 50-round achievements and a 15-in-a-row streak; here victory simply
	/// means the record was beaten.
	/// </summary>
	public ResultSession GetResultSessionSurvival(int round,bool recordbeaten)
	{
		ResultSession res = new ResultSession();
		
		res.level = round;
		AchievementManager.manager.SetBooleanAchievementProgress("SURVIVAL_REACH_LEVEL1",round>=15);
		AchievementManager.manager.SetBooleanAchievementProgress("SURVIVAL_REACH_LEVEL2",round>=50);
	
		res.gameMode = GameModesManager.GAME_MODES.survival;
		
		res.nMaxVictoriesInARow = PlayerManager.manager.sessionMaxVictoriesInARow;
		AchievementManager.manager.SetBooleanAchievementProgress("SURVIVAL_N_VICTORIES_INAROW",res.nMaxVictoriesInARow>=15);
		
		res.nVictories = PlayerManager.manager.sessionVictories;
		
		res.victoryReached = recordbeaten;
		
		res.recordBeaten = recordbeaten;
		
		return res;
	}
	
	public ResultSession GetResultSessionChallenge(bool recordbeaten)
	{
		ResultSession res = new ResultSession();
		
		res.gameMode = GameModesManager.GAME_MODES.challenge;
		
		res.totalPoints = PlayerManager.manager.sessionScore;
		res.nBronzeVictories = PlayerManager.manager.GetSessionVictories(EventResult.MEDAL_BRONZE);
		res.nSilverVictories = PlayerManager.manager.GetSessionVictories(EventResult.MEDAL_SILVER);
		res.nGoldVictories = PlayerManager.manager.GetSessionVictories(EventResult.MEDAL_GOLD);
		// PlayerPrefs.GetInt returns 0 for a missing key, so absent session objectives are always
		// met.
		res.nEvents = PlayerPrefs.GetInt("SESSIONNEVENTS");
		
		res.nVictories = PlayerManager.manager.sessionVictories;
		
		res.victoryReached = ((res.totalPoints >= PlayerPrefs.GetInt("SESSIONOBJECTIVEPTS")) && (res.nVictories>= PlayerPrefs.GetInt("SESSIONOBJECTIVEVICTORIES")));
		if(res.victoryReached)
		{
			AchievementManager.manager.SetBooleanAchievementProgress("WIN_ONE_TOURNAMENT",true);
		}
		// A perfect tournament needs a victory with every event of the session won.
		if(res.victoryReached && res.nVictories==res.nEvents)
		{
			AchievementManager.manager.SetBooleanAchievementProgress("WIN_ONE_TOURNAMENT_PERFECT",true);
		}
		res.recordBeaten = recordbeaten;
		
		return res;
	}
	
	/// <summary>
	/// Single-event sessions count as a victory only when the record was beaten.
	/// </summary>
	public ResultSession GetResultSessionSingleEvent(EventSetup eventSetup,int level,bool recordbeaten)
	{
		ResultSession res = new ResultSession();
		
		res.level = level;
		res.gameMode = GameModesManager.GAME_MODES.singleEvent;
		res.victoryReached = recordbeaten;
		res.recordBeaten = recordbeaten;
		res.singleEventSetup = eventSetup;
		
		return res;
	}
}
