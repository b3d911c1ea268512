/*
 * Keeps one persistent instance that authenticates the local Game Center player at start, reports
 * the stored global score to a fixed leaderboard once authentication succeeds, and in the "Menu"
 * level creates a button that opens the all-time leaderboard.
 */
using UnityEngine;

public class GameCenterCustomManager : MonoBehaviour {
	public static GameCenterCustomManager manager;
	
	public GameObject gameCenterButtonPrefab;
	private GameObject gameCenterButton;
	
	/// <summary>
	/// Later copies destroy themselves, so the event subscription and the button exist only once.
	/// </summary>
	void Awake(){
		
		if(!manager){
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
	}
	
	void Start(){
		// At first, start game center (in background)
		if (GameCenterBinding.isGameCenterAvailable()){
			// Subscribing before authenticateLocalPlayer ensures the handler is in place when
			// authentication completes.
			GameCenterManager.playerAuthenticated += GameCenterPlayerHasBeenAuthenticated;
			
			GameCenterBinding.authenticateLocalPlayer();
		}
	}
	
	/// <summary>
	/// Does nothing, without logging, when Game Center is unavailable or the player is not
	/// authenticated.
	/// </summary>
	public void GameCenterSetBestScore(int score, string LeaderBoardID){
		
		if (GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated()){
			Debug.Log("GAME CENTER reporting score: "+LeaderBoardID+ score);
			GameCenterBinding.reportScore(score, LeaderBoardID);
		}
	}
	
	
	/////////////// GAME CENTER  /////////////////
	private void GameCenterPlayerHasBeenAuthenticated(){
		// MAJ SUR GAME CENTER DU SCORE DU JOUEUR
		GameCenterSetBestScore(PlayerManager.manager.globalScore, "JO2012LB1");
	} 
	
	private void GameCenterButtonHasBeenHit(){
		
		GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
	}
	
	
	
	void Update(){
		// The button is not kept across scene loads; once its scene unloads, the destroyed object
		// tests false and a new one is made the next time "Menu" is loaded.
		if(gameCenterButton)
			return;
		
		if(Application.loadedLevelName.Equals("Menu") && !gameCenterButton && GameCenterBinding.isPlayerAuthenticated()){
			gameCenterButton = (GameObject)Instantiate(gameCenterButtonPrefab);
			UIButton b = gameCenterButton.GetComponent<UIButton>();
			b.scriptWithMethodToInvoke = this;
			b.methodToInvoke = "GameCenterButtonHasBeenHit";
		}
	}
	
	
}
