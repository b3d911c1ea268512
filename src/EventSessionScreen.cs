/*
 * Shows the end-of-session summary. Start sets UI and audio for victory or defeat, then fills the
 * record, title and score fields differently for challenge, single event and survival, and starts
 * AnimateInfos on the success or fail list. AnimateInfos swings each group into view in order,
 * sends each group's message name when it settles, and waits durationPauseEnd at the end. Home and
 * replay handlers leave the screen, and InstantiateCotillons adds a confetti prefab on victory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class EventSessionScreen : MonoBehaviour{  
		
	[HideInInspector] public AthleticEventsSetup.ResultSession 	resultSession;
  	
	public GameObject bannerEventGO;
	public SpriteText sprTxtSuccessFail;
	public SpriteText sprTxtRecord;
	
	public SpriteText sprTxtTotalPts;
	public SpriteText sprTxtVictories;
	public SpriteText sprTxtMaxVictoriesInArow;
	public SpriteText sprTxtGameModeName;
	
	public SpriteText sprTxtPersoSessionRecord;
	public SpriteText sprTxtWorldSessionRecord;
	
	public GameObject[] medalsGO;
	public SpriteText nMedalsBronze;
	public SpriteText nMedalsSilver;
	public SpriteText nMedalsGold;
	
	public Transform	logoPosTransf;
	
	public float durationSwing;
	public float durationPauseBetweenSwings;
	public float durationPauseEnd;
	public float coefScaleSwing;
	private float kPI;
	
	/// <summary>
	/// Found by name in Start; InstantiateCotillons needs it, so it is only called after that
	/// lookup.
	/// </summary>
	private Camera cameraGUI;
	
	public GameObject teamToonVictory;
	public GameObject teamToonDefeat;
	public float logoSizeCoef = 1;
	
	[System.Serializable]
	public class GUIAnimationEvent{
		public string				msgName;
		[HideInInspector]
		public List<Vector3>		targetScales = new List<Vector3>();
		[HideInInspector]
		public List<SpriteText>     sprites = new List<SpriteText>();
		public List<Transform>      transforms = new List<Transform>();
	}
	
	public List<GUIAnimationEvent>	listGUIAnimsSuccess = new List<GUIAnimationEvent>();
	public List<GUIAnimationEvent>	listGUIAnimsFail = new List<GUIAnimationEvent>();
	
	/// <summary>
	/// Same setup as in the event results screen: saves target scales, caches SpriteTexts per
	/// index, clears stale entries and collapses every element to zero.
	/// </summary>
	private void InitTargetScale(ref List<GUIAnimationEvent> listGUIAnims){
		foreach(GUIAnimationEvent animEvent in listGUIAnims){
			animEvent.sprites.Clear();
			animEvent.targetScales.Clear();
			for(int k=0; k<animEvent.transforms.Count; k++){
				animEvent.targetScales.Add(animEvent.transforms[k].localScale);
				animEvent.sprites.Add(animEvent.transforms[k].GetComponent<SpriteText>());
				animEvent.transforms[k].localScale = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Unlike the event results screen, there is no stock effect here, and a final pause of
	/// durationPauseEnd follows the last group.
	/// </summary>
	private IEnumerator AnimateInfos(List<GUIAnimationEvent> listGUIAnims){
		InitTargetScale(ref listGUIAnims);
		
		foreach(GUIAnimationEvent animEvent in listGUIAnims){
			float elapsedTime = 0.0f;
			while(elapsedTime<durationSwing){
				float k = Mathf.Clamp01(elapsedTime/durationSwing);
				for(int i=0; i<animEvent.transforms.Count; i++){
					animEvent.transforms[i].localEulerAngles = new Vector3(Mathf.Lerp(0.0f, 90.0f, 1-k), 0.0f, 0.0f);
					// Scale follows targetScale × coefScaleSwing × sin(k·kPI·π), which overshoots
					// and then ends at the target because kPI is set in Start.
					animEvent.transforms[i].localScale = animEvent.targetScales[i]*coefScaleSwing*Mathf.Sin(k*kPI*Mathf.PI);
					if(animEvent.sprites[i]){
						animEvent.sprites[i].SetColor(new Color(animEvent.sprites[i].Color.r, animEvent.sprites[i].Color.g, animEvent.sprites[i].Color.b,  Mathf.Sqrt(k)));
					}
				}
				elapsedTime += Time.deltaTime;
				yield return null;
			}				
			// Snaps each element to its final scale, upright rotation and full alpha, since the
			// loop stops just short of k = 1.
			for(int i=0; i<animEvent.transforms.Count; i++){
				if(animEvent.sprites[i]){
					animEvent.sprites[i].SetColor(new Color(animEvent.sprites[i].Color.r, animEvent.sprites[i].Color.g, animEvent.sprites[i].Color.b, 1.0f));
				}
				animEvent.transforms[i].localScale = animEvent.targetScales[i];
				animEvent.transforms[i].localEulerAngles = Vector3.zero;
			}
			if(!string.IsNullOrEmpty(animEvent.msgName)){
				SendMessage(animEvent.msgName);
			}
			yield return new WaitForSeconds(durationPauseBetweenSwings);
		}
		yield return new WaitForSeconds(durationPauseEnd);
	}
	
	/// <summary>
	/// In single-event mode a menu flag is set before the Menu scene loads, so that flag is already
	/// in place when the menu starts.
	/// </summary>
	void HomeButtonHasBeenHit(){
		if(GameModesManager.manager.currGameMode==GameModesManager.GAME_MODES.singleEvent){
			ResetFlagsShortcutsMenu.manager.isOPENCHOOSEEVENT = true;
		}
		Application.LoadLevel("Menu");
	}    
	
	/// <summary>
	/// Destroy only takes effect at the end of the frame, so the GameManager call on the next line
	/// still runs.
	/// </summary>
	void ReplayButtonHasBeenHit(){
		UIManager.instance.enabled = false;
		Destroy(this.gameObject);
		GameManager.manager.ReplayButtonHasBeenHitFromSessionResultScreen();
	}
	
	/// <summary>
	/// y is set to the camera's orthographicSize, the half-height of its view, placing the prefab
	/// at the top of the view in this object's local space.
	/// </summary>
	void InstantiateCotillons(){
		GameObject cotillonGO = Instantiate(GlobalMediaManager.manager.GetMedia("COTILLONS")) as GameObject;
		cotillonGO.transform.parent = transform;
		cotillonGO.transform.localPosition = new Vector3(0.0f, cameraGUI.orthographicSize, -1.0f);
	}
	
	void Start () {
	  // Enables UI input on start; the replay handler disables it again before leaving.
	  UIManager.instance.enabled = true;
	  cameraGUI = GameObject.Find("CameraGUI").camera;
	  // Same phase factor as in the event screen; coefScaleSwing below 1 makes Asin return NaN.
	  kPI = 1-Mathf.Asin(1/coefScaleSwing)/Mathf.PI;
		
	  if(Screen.orientation==ScreenOrientation.Portrait || Screen.orientation==ScreenOrientation.PortraitUpsideDown){
	    // Portrait banner scale is 0.9 × (short side / long side) / (2/3), so a 2:3 screen gives
	    // 0.9.
	    bannerEventGO.transform.localScale*= 0.9f*(Mathf.Min(Screen.width, Screen.height)/(float)Mathf.Max(Screen.width, Screen.height))/0.666666f;
	  }
	  
		
		// Uses the live screen orientation rather than an event setup, since a session is not tied
		// to one event's orientation.
		XPositionGUIElement[] listXPositionGUIElement = this.gameObject.GetComponentsInChildren<XPositionGUIElement>(true);
		foreach(XPositionGUIElement xPositionGUIElement in listXPositionGUIElement){
			xPositionGUIElement.SetScreenOrientation(Screen.orientation);
			xPositionGUIElement.Reposition();
		}
		RescaleQuadToFitScreenSize[] listRescaleQuadToFitScreenSize = this.gameObject.GetComponentsInChildren<RescaleQuadToFitScreenSize>();
		foreach(RescaleQuadToFitScreenSize rescaleQuadToFitScreenSize in listRescaleQuadToFitScreenSize){
			rescaleQuadToFitScreenSize.SetScreenOrientation(Screen.orientation);
		}
		
		// Exactly one of the two team figures is active, chosen by victoryReached.
		teamToonDefeat.active = !resultSession.victoryReached;
		teamToonVictory.active = resultSession.victoryReached;
		if(resultSession.victoryReached){
		  sprTxtRecord.Text = LANG.manager.TEXT("RECORD") + " !";
	      sprTxtSuccessFail.Text = LANG.manager.TEXT("CONGRATULATIONS") + " !";
		  
		  // The record label is only kept on a victory where the record was beaten; a defeat
		  // always hides it.
		  if(!resultSession.recordBeaten) sprTxtRecord.gameObject.SetActiveRecursively(false);
		  
		  if(SoundsManager.manager.isMusicON){
		  	audio.clip = GlobalMediaManager.manager.GetMediaAudio("SESSION_VICTORY");
		  	audio.Play();
		  }
	  	InstantiateCotillons();
	    }else{
	      sprTxtSuccessFail.Text = LANG.manager.TEXT("WHAT_A_PITY") + " !";      
		  sprTxtRecord.gameObject.SetActiveRecursively(false);
		  if(SoundsManager.manager.isMusicON){
		  	audio.clip = GlobalMediaManager.manager.GetMediaAudio("SESSION_FAIL");
		  	audio.Play();
		  }
	    }
		
		// Challenge shows points, victories and medal counts. Single event shows levels and the
		// event logo. Survival shows victories and max combo. sprTxtTotalPts holds a level or
		// event number in the last two modes.
		switch(resultSession.gameMode){
		case GameModesManager.GAME_MODES.challenge:
		    sprTxtPersoSessionRecord.Text = PlayerManager.manager.GetPersonalSessionRecordString(resultSession.gameMode);
		    sprTxtWorldSessionRecord.Text = PlayerManager.manager.GetWorldSessionRecordString(resultSession.gameMode);
			sprTxtGameModeName.Text = GameModesManager.manager.GetGameModeTitle(resultSession.gameMode).Replace('\n',' ');
			sprTxtTotalPts.Text = resultSession.totalPoints+" "+LANG.manager.TEXT("PTS");
			
			sprTxtVictories.Text = resultSession.nVictories.ToString()+" "+ LANG.manager.TEXT("VICTORIES") +" "+ LANG.manager.TEXT("OUT_OF") +" "+ resultSession.nEvents.ToString();
			
			nMedalsBronze.Text = resultSession.nBronzeVictories.ToString();
			nMedalsSilver.Text = resultSession.nSilverVictories.ToString();
			nMedalsGold.Text = resultSession.nGoldVictories.ToString();
			sprTxtMaxVictoriesInArow.gameObject.SetActiveRecursively(false);
			break;
		case GameModesManager.GAME_MODES.singleEvent:
		    // A stored level of -1 means no level yet and is shown as "-"; otherwise the level is
		    // shown counted from 1.
		    sprTxtPersoSessionRecord.Text = PlayerManager.manager.GetPersonalEventLevel(resultSession.singleEventSetup.eventName)==-1?"-":(PlayerManager.manager.GetPersonalEventLevel(resultSession.singleEventSetup.eventName)+1).ToString();
		    sprTxtWorldSessionRecord.Text = PlayerManager.manager.GetWorldEventLevel(resultSession.singleEventSetup.eventName)==-1?"-":(PlayerManager.manager.GetWorldEventLevel(resultSession.singleEventSetup.eventName)+1).ToString();
			
			sprTxtGameModeName.Text = LANG.manager.TEXT(resultSession.singleEventSetup.friendlyNameLANGID);
			if(resultSession.singleEventSetup.logoPrefab){
				GameObject logoGO = Instantiate(resultSession.singleEventSetup.logoPrefab) as GameObject;
				logoGO.transform.parent = logoPosTransf;
				logoGO.transform.localPosition = Vector3.zero;
				logoGO.transform.localScale *= logoSizeCoef;
			}			
			// A negative session level also hides the record label, even after a victory.
			if(resultSession.level<0){
				sprTxtRecord.gameObject.SetActiveRecursively(false);
			}
			for(int i=0;i<medalsGO.Length;i++){
				medalsGO[i].gameObject.SetActiveRecursively(false);
			}
			sprTxtVictories.gameObject.active = false;
			sprTxtTotalPts.Text = LANG.manager.TEXT("LEVEL")+" "+(resultSession.level+1);
			sprTxtMaxVictoriesInArow.gameObject.SetActiveRecursively(false);
			break;
		case GameModesManager.GAME_MODES.survival:
		    sprTxtPersoSessionRecord.Text = PlayerManager.manager.GetPersonalSessionRecordString(resultSession.gameMode);
		    sprTxtWorldSessionRecord.Text = PlayerManager.manager.GetWorldSessionRecordString(resultSession.gameMode);
			sprTxtGameModeName.Text = GameModesManager.manager.GetGameModeTitle(resultSession.gameMode).Replace('\n',' ');
			if(resultSession.level<0){
				sprTxtRecord.gameObject.SetActiveRecursively(false);
			}
			for(int i=0;i<medalsGO.Length;i++){
				medalsGO[i].gameObject.SetActiveRecursively(false);
			}
			
			// The denominator is level + 2, so level 4 shows "out of 6" while sprTxtTotalPts below
			// shows event 5.
			sprTxtVictories.Text = resultSession.nVictories.ToString()+" "+ LANG.manager.TEXT("VICTORIES") +" "+ LANG.manager.TEXT("OUT_OF") +" "+ (resultSession.level+2).ToString();
			
			sprTxtTotalPts.Text = LANG.manager.TEXT("EVENT_SHORT") + (resultSession.level+1);
			sprTxtMaxVictoriesInArow.Text = "Max Combo\n"+resultSession.nMaxVictoriesInARow+" "+LANG.manager.TEXT("VICTORIES_IN_A_ROW");
			break;
		}
		
		// The list played depends only on victoryReached, not on the game mode.
		if(resultSession.victoryReached){
			Debug.Log("AnimateInfos(listGUIAnimsSuccess)");
			StartCoroutine(AnimateInfos(listGUIAnimsSuccess));
		}
		else{
			Debug.Log("AnimateInfos(listGUIAnimsFail)");
			StartCoroutine(AnimateInfos(listGUIAnimsFail));
		}
	}
}
