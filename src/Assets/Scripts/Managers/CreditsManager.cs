/*
 * Holds the player's credit balance in PlayerPrefs as a persistent singleton, seeding it with
 * initCredits on first read, clamping writes at zero and updating two achievements after each
 * write.
 */
using UnityEngine;

public class CreditsManager : MonoBehaviour
{		
	static public CreditsManager manager;

	public int 		initCredits;
	public float	coefPointsToCredits;
			
	void Awake ()
	{		
		if (manager == null) {
			manager = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy (gameObject);
		}
	}
	
	public string strCreditsLeft {
		get { return string.Format(LANG.manager.TEXT("CREDITS_LEFT"), credits); }
	}
	
	public int credits { 
		get { 
			if (!PlayerPrefs.HasKey("CREDITS"))
				PlayerPrefs.SetInt("CREDITS", initCredits);
				
			return PlayerPrefs.GetInt("CREDITS"); 
		}
		set { 
			PlayerPrefs.SetInt("CREDITS", Mathf.Max(value, 0));
			AchievementManager.manager.SetBooleanAchievementProgress("CREDITS1", manager.credits > 300);
			AchievementManager.manager.SetBooleanAchievementProgress("CREDITS2", manager.credits > 1000);
		}
	}
	
	public int ComputeCreditsFromPoints(int points)
	{
		// Rounds up, so a coefficient of 0.1 and 25 points give 3 credits.
		return Mathf.CeilToInt(coefPointsToCredits * points);
	}
};
