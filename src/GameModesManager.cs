/*
 * Holds the inspector-configured settings for each game mode and answers lookups by mode: titles,
 * descriptions, event counts per level, and objectives. Awake indexes the list into a dictionary,
 * so lookups for a mode missing from the list throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModesManager : MonoBehaviour
{
	public static GameModesManager	manager;
	
	/// <summary>
	/// none marks that no session mode is active; GameManager sends play back to the menu in that
	/// case.
	/// </summary>
	public enum GAME_MODES { challenge = 0, survival = 1, singleEvent = 2, none = 3 };
	[HideInInspector] public GAME_MODES	currGameMode;
	
	[System.Serializable]
	public class GameMode
	{
		public GAME_MODES	gameMode;
		public string		modeTitleLANG;
		public string		modeDescrLANG;
		/// <summary>
		/// Number of events played at each level; index is the level.
		/// </summary>
		public int[]		nEvents;
		public int			objectivePts;
		public int			objectiveVictories;
	}
	public List<GameMode>	listGameModes = new List<GameMode>();
	private Dictionary<GAME_MODES, GameMode>	dicoGameModes = new Dictionary<GAME_MODES, GameMode>();
	
	void	Awake()
	{
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
			
			// Dictionary.Add throws if two entries share a gameMode.
			foreach (GameMode gm in listGameModes)
				dicoGameModes.Add(gm.gameMode, gm);
		}
		else
			Destroy(gameObject);
	}
	
	public string	GetGameModeTitle(GAME_MODES gameMode)
	{
		return LANG.manager.TEXT(dicoGameModes[gameMode].modeTitleLANG);
	}
	
	public string	GetGameModeDescription(GAME_MODES gameMode)
	{
		return LANG.manager.TEXT(dicoGameModes[gameMode].modeDescrLANG);
	}
	
	public int	GetGameModeNEvents(GAME_MODES gameMode, int level)
	{
		// Clamps the level into the array, so with 3 entries level 5 reads index 2 and level -1
		// reads index 0.
		return dicoGameModes[gameMode].nEvents[Mathf.Clamp(level, 0, dicoGameModes[gameMode].nEvents.Length - 1)];
	}
	
	public int	GetGameModeNEvents(GAME_MODES gameMode)
	{
		int	nEvents = 0;
		foreach (int n in dicoGameModes[gameMode].nEvents)
		{
			nEvents += n;
		}
		return nEvents;
	}
	
	/// <summary>
	/// Sums nEvents[0] through nEvents[level] inclusive, with no clamping; level must be below the
	/// array length.
	/// </summary>
	public int	GetGameModeNEventsUnderLevel(GAME_MODES gameMode, int level)
	{
		int	nEvents = 0;
		for (int i = 0; i <= level; i++)
		{
			nEvents += dicoGameModes[gameMode].nEvents[i];
		}
		return nEvents;
	}
	
	public int	GetGameModeObjectivePts(GAME_MODES gameMode)
	{
		return dicoGameModes[gameMode].objectivePts;
	}
	
	public int	GetGameModeObjectiveVictories(GAME_MODES gameMode)
	{
		return dicoGameModes[gameMode].objectiveVictories;
	}
}
