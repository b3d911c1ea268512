using UnityEngine;
using System.Collections.Generic;

// The missions (achievements). The list is Resources/ACHIEVEMENTS.txt: ID<TAB>type<TAB>limit a line;
// texts are <ID>_NAME and <ID>_DESCR in LANG. Progress lasts in PlayerPrefs: ACH_<ID> (float) and
// ACH_<ID>_OVER (1 once accomplished, never taken back).
public class AchievementManager : MonoBehaviour
{
	public static AchievementManager manager;
	
	public enum ACHIEVEMENT_TYPE { accumulate, boolean };
	
	public class Achievement
	{
		public string				name;
		public ACHIEVEMENT_TYPE		type;
		public float				accumulateLimit;
		
		public string displayName {
			get { return LANG.manager.TEXT(name + "_NAME"); }
		}
		
		public string displayDescr {
			get { return string.Format(LANG.manager.TEXT(name + "_DESCR"), accumulateLimit); }
		}
		
		public bool isOver {
			get { return manager.isAchievementOver(name); }
		}
		
		public string progressString {
			get {
				float progress = isOver ? accumulateLimit : Mathf.Min(manager.GetAccumulateAchievementProgress(name), accumulateLimit);
				return progress.ToString("0.#") + " / " + accumulateLimit.ToString("0.#");
			}
		}
	}
	
	public GameObject popupAchievementPrefab;
	
	private List<Achievement> achievements = new List<Achievement>();
	private Dictionary<string, Achievement> dicoAchievements = new Dictionary<string, Achievement>();
	
	private bool _canDisplayNextPopup = true;
	public bool canDisplayNextPopup {
		get { return _canDisplayNextPopup; }
		set { _canDisplayNextPopup = value; }
	}
	
	void Awake ()
	{
		if (manager == null) {
			manager = this;
			DontDestroyOnLoad(gameObject);
			LoadAchievements();
		} else {
			Destroy (gameObject);
		}
	}
	
	void LoadAchievements()
	{
		TextAsset textAsset = Resources.Load("ACHIEVEMENTS") as TextAsset;
		if (textAsset == null) {
			Debug.LogError("AchievementManager: no Resources/ACHIEVEMENTS text file");
			return;
		}
		
		foreach (string line in textAsset.text.Split('\n')) {
			string l = line.TrimEnd('\r');
			if (l.Length == 0 || l.StartsWith("#"))
				continue;
			
			string[] columns = l.Split('\t');
			Achievement ach = new Achievement();
			ach.name = columns[0];
			ach.type = (ACHIEVEMENT_TYPE)System.Enum.Parse(typeof(ACHIEVEMENT_TYPE), columns[1]);
			ach.accumulateLimit = float.Parse(columns[2], System.Globalization.CultureInfo.InvariantCulture);
			
			achievements.Add(ach);
			dicoAchievements.Add(ach.name, ach);
		}
	}
	
	public List<Achievement> listAchievements {
		get { return achievements; }
	}
	
	public List<Achievement> listAchievementDisplay {
		get { return achievements; }
	}
	
	public string accomplishedMissionsString {
		get {
			int n = 0;
			foreach (Achievement ach in achievements) {
				if (isAchievementOver(ach.name))
					n++;
			}
			return n + " / " + achievements.Count;
		}
	}
	
	public float GetAccumulateAchievementProgress(string id)
	{
		return PlayerPrefs.GetFloat("ACH_" + id);
	}
	
	public bool isAchievementOver(string id)
	{
		return PlayerPrefs.GetInt("ACH_" + id + "_OVER") == 1;
	}
	
	public void SetAccumulateAchievementProgress(string id, int value)
	{
		SetProgress(id, value);
	}
	
	public void IncreaseAccumulateAchievementProgress(string id, float delta)
	{
		SetProgress(id, GetAccumulateAchievementProgress(id) + delta);
	}
	
	// false never takes an accomplished mission back
	public void SetBooleanAchievementProgress(string id, bool value)
	{
		if (value)
			SetProgress(id, 1);
	}
	
	void SetProgress(string id, float progress)
	{
		Achievement ach;
		if (!dicoAchievements.TryGetValue(id, out ach)) {
			Debug.LogWarning("AchievementManager: unknown achievement " + id);
			return;
		}
		
		PlayerPrefs.SetFloat("ACH_" + id, progress);
		
		// small margin for the float sums (10 x 0.1 km...)
		if (!isAchievementOver(id) && progress >= ach.accumulateLimit - 0.001f) {
			PlayerPrefs.SetInt("ACH_" + id + "_OVER", 1);
			AchievementAccomplished(ach);
		}
	}
	
	// the popups wait for each other through canDisplayNextPopup (PopupAchievement.Animate)
	void AchievementAccomplished(Achievement ach)
	{
		Debug.Log("MISSION ACCOMPLISHED " + ach.name);
		
		if (popupAchievementPrefab == null)
			return;
		
		GameObject popupGO = Instantiate(popupAchievementPrefab) as GameObject;
		PopupAchievement popup = popupGO.GetComponent<PopupAchievement>();
		popup.text1 = LANG.manager.TEXT("MISSION_ACCOMPLISHED");
		popup.text2 = ach.displayName;
		popup.sprTxtText1.Text = popup.text1;
		popup.sprTxtText2.Text = popup.text2;
	}
}
