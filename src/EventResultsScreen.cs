/*
 * Builds and animates the results screen for a single athletic event. Start fills the text fields
 * from the event setup, the result and the player and game-mode managers, sets medals and level
 * icons per game mode, then starts AnimateInfos with the success or fail group list. AnimateInfos
 * flips each group of GUI elements into view in turn and, after a group settles, sends its message
 * name, which can reach the Count*Points methods so the shown totals grow step by step. Update
 * spins the medals and watches for a tap in the bottom-right corner that ends the screen early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class EventResultsScreen : MonoBehaviour{  
		
	/// <summary>
	/// Start reads eventSetup and result, so they must be assigned before this component's first
	/// frame; the two start totals are the base that the Count*Points methods add result's points
	/// onto.
	/// </summary>
	[HideInInspector] public AthleticEventsSetup.EventSetup	eventSetup;
	[HideInInspector] public AthleticEventsSetup.Result		result;
	[HideInInspector] public int		startTotalPts;
	[HideInInspector] public int		startGlobalPts;
	
	public SpriteText sprTxtSuccessFail;
	public SpriteText sprTxtResult;
  	public SpriteText sprTxtRecord;
	public SpriteText sprTxtReachedObjective;
  	public SpriteText sprTxtBonus;
	
	public GameObject coin;
	public SpriteText sprTxtCredits;
		
	public SpriteText sprTxtTotalPts;
	public SpriteText sprTxtGlobalScore;
	public SpriteText sprTxtGlobalScoreLabel;
	
  	public GameObject bannerEventGO;
	public SpriteText sprTxtEventName;  
	public SpriteText sprTxtPersoRecord;
	public SpriteText sprTxtWorldRecord;
	
	public SpriteText sprTxtEventProgress;
	public SpriteText sprTxtEventsStock;
	public GameObject iconLevelGO;
	public SpriteText sprTxtIconLevel;
	public GameObject newMsgGO;
	
	public GameObject[] medalsGO;
	
	public Transform	logoPosTransf;
	
	public float durationSwing;
	public float durationPauseBetweenSwings;
	public float durationPauseEnd;
	public float coefScaleSwing;
	/// <summary>
	/// Phase factor for the swing so that the sine curve ends at 1/coefScaleSwing; multiplied by
	/// coefScaleSwing, the scale then lands exactly on the target scale (see Start).
	/// </summary>
	private float kPI;
	
	/// <summary>
	/// Its sign picks the stock effect in AnimateInfos: above zero a notification and a green "+1",
	/// below zero a red "-1", zero shows nothing.
	/// </summary>
	public int eventStockInc;
	public string txtEventStockInc;
	private int level;
	public float logoSizeCoef = 1;
	int round;
	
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
	/// Records each transform's current scale as its target and caches its SpriteText, which may be
	/// null, then collapses it to zero so it is hidden until its group animates. The lists are
	/// cleared first so a second call does not append duplicates and break the index match with
	/// transforms.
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
	/// Must run InitTargetScale first: the loop below reads targetScales[i] and sprites[i] with the
	/// same index as transforms[i]. Groups play one after another, each lasting durationSwing,
	/// followed by durationPauseBetweenSwings.
	/// </summary>
	private IEnumerator AnimateInfos(List<GUIAnimationEvent> listGUIAnims){
		InitTargetScale(ref listGUIAnims);
		
		// Horizontal offset of the floating "+1"/"-1" text from the stock counter; other
		// orientations keep the landscape value.
		float curX = -4.5f;
		switch(Screen.orientation){
			case ScreenOrientation.LandscapeLeft: case ScreenOrientation.LandscapeRight:
				curX = -4.5f;
				break;
			case ScreenOrientation.Portrait: case ScreenOrientation.PortraitUpsideDown:
				curX = -3.5f;
				break;
			default: break;
		}
		if(eventStockInc>0){
			GameManager.AddScaleSwingEffectToTarget(sprTxtEventsStock.transform, 0.25f, 0.5f, 1.3f, 8);
			
			GameObject textNotifGO = Instantiate(GlobalMediaManager.manager.GetMedia("TEXT_NOTIFICATION")) as GameObject;
			textNotifGO.transform.parent = transform;
			textNotifGO.transform.localPosition = new Vector3(0.0f, 0.0f, -2.5f);
			textNotifGO.transform.localEulerAngles = Vector3.zero;
			
			TextNotification textNotif = textNotifGO.GetComponent<TextNotification>();
			textNotif.textToDisplay = txtEventStockInc;
			
			GameManager.DisplayScalingAndFadingText(sprTxtEventsStock.transform.position + new Vector3(curX, 0.0f, -0.2f), 1.0f, "+1", Color.green, 5.0f, 1.5f);
		}
		else if(eventStockInc<0){
			GameManager.AddScaleSwingEffectToTarget(sprTxtEventsStock.transform, 0.25f, 0.5f, 1.3f, 8);
			
			GameManager.DisplayScalingAndFadingText(sprTxtEventsStock.transform.position + new Vector3(curX, 0.0f, -0.2f), 0.75f, "-1", Color.red, 5.0f, 1.5f);
		}
		// k runs from 0 toward 1 over durationSwing. The X rotation goes from 90 down to 0 degrees
		// while the scale follows the sine curve: with coefScaleSwing 1.2, kPI is about 0.686, so
		// the scale peaks at 1.2 times the target near k = 0.73 and falls back to the target at k
		// = 1.
		foreach(GUIAnimationEvent animEvent in listGUIAnims){
			float elapsedTime = 0.0f;
			while(elapsedTime<durationSwing){
				float k = Mathf.Clamp01(elapsedTime/durationSwing);
				for(int i=0; i<animEvent.transforms.Count; i++){
					animEvent.transforms[i].localEulerAngles = new Vector3(Mathf.Lerp(0.0f, 90.0f, 1-k), 0.0f, 0.0f);
					animEvent.transforms[i].localScale = animEvent.targetScales[i]*coefScaleSwing*Mathf.Sin(k*kPI*Mathf.PI);
					if(animEvent.sprites[i]){
						// Alpha rises as the square root of k, so the text becomes visible faster
						// than it grows.
						animEvent.sprites[i].SetColor(new Color(animEvent.sprites[i].Color.r, animEvent.sprites[i].Color.g, animEvent.sprites[i].Color.b,  Mathf.Sqrt(k)));
					}
				}
				elapsedTime += Time.deltaTime;
				yield return null;
			}				
			// The while loop exits before k reaches exactly 1, so final scale, rotation and full
			// alpha are set explicitly here.
			for(int i=0; i<animEvent.transforms.Count; i++){
				if(animEvent.sprites[i]){
					animEvent.sprites[i].SetColor(new Color(animEvent.sprites[i].Color.r, animEvent.sprites[i].Color.g, animEvent.sprites[i].Color.b, 1.0f));
				}
				animEvent.transforms[i].localScale = animEvent.targetScales[i];
				animEvent.transforms[i].localEulerAngles = Vector3.zero;
			}
			// SendMessage calls the named method on this GameObject's components, private ones
			// included, which is how CountRecordBeatenPoints and the others can be triggered
			// between groups.
			if(!string.IsNullOrEmpty(animEvent.msgName)){
				SendMessage(animEvent.msgName);
			}
			yield return new WaitForSeconds(durationPauseBetweenSwings);
		}
	}
	
	void Start () {
		// coefScaleSwing must be at least 1; below that 1/coefScaleSwing exceeds 1 and Asin
		// returns NaN, which would spread into every swing scale.
		kPI = 1-Mathf.Asin(1/coefScaleSwing)/Mathf.PI;

	    sprTxtResult.Text = LANG.manager.TEXT("RESULT") + ": "+AthleticEventsSetup.manager.GetRecordString(eventSetup.recordType, result.performance);
		
		if(eventSetup.logoPrefab){
			GameObject logoGO = Instantiate(eventSetup.logoPrefab) as GameObject;
			logoGO.transform.parent = logoPosTransf;
			logoGO.transform.localPosition = Vector3.zero;
			logoGO.transform.localScale *= logoSizeCoef;
		}
		
	  	// Portrait scaling is 0.9 times the aspect ratio relative to 2:3; a 640x960 screen gives
	  	// 0.9, a 768x1024 screen gives 0.9 × 0.75 / 0.6667 ≈ 1.01.
	  	if(Screen.orientation==ScreenOrientation.Portrait || Screen.orientation==ScreenOrientation.PortraitUpsideDown){
	    bannerEventGO.transform.localScale*= 0.9f*(Mathf.Min(Screen.width, Screen.height)/(float)Mathf.Max(Screen.width, Screen.height))/0.666666f;
	  	}
		
    sprTxtEventName.Text = LANG.manager.TEXT(eventSetup.friendlyNameLANGID);
    sprTxtPersoRecord.Text = AthleticEventsSetup.manager.GetRecordString(eventSetup.recordType, PlayerManager.manager.GetPersonalEventRecord(eventSetup.eventName));
    sprTxtWorldRecord.Text = AthleticEventsSetup.manager.GetRecordString(eventSetup.recordType, PlayerManager.manager.GetWorldEventRecord(eventSetup.eventName));
		
    sprTxtGlobalScoreLabel.Text = GameModesManager.manager.GetGameModeTitle(GameModesManager.manager.currGameMode).Replace('\n',' ');
	
		level = GameManager.manager.Level;
		round = GameManager.manager.Round;
		
		// Challenge hides the stock counter and always shows the medal matching the level; single
		// event and survival show a medal only when the objective is reached, and from level 3 up
		// they show a level icon instead of any medal.
		switch(GameModesManager.manager.currGameMode){
		case GameModesManager.GAME_MODES.challenge:
			sprTxtEventsStock.gameObject.SetActiveRecursively(false);
	    			sprTxtEventProgress.Text = LANG.manager.TEXT("EVENT")+" "+(GameManager.manager.indexCurrEvent+1)+"/"+PlayerPrefs.GetInt("SESSIONNEVENTS");
						
			for(int i=0;i<medalsGO.Length;i++){
				medalsGO[i].active = level==i;
			}
			iconLevelGO.SetActiveRecursively(false);
			break;
		case GameModesManager.GAME_MODES.singleEvent:
			sprTxtEventsStock.gameObject.SetActiveRecursively(false);
			
	    	sprTxtEventProgress.Text = LANG.manager.TEXT("LEVEL_SHORT")+" "+(level+1);
		
		    if(level>=3){
				for(int i=0;i<medalsGO.Length;i++){
					medalsGO[i].active = false;
				}
				sprTxtIconLevel.Text = LANG.manager.TEXT("LEVEL_SHORT")+"\n"+(level+1);
			    iconLevelGO.SetActiveRecursively(result.objectiveReached);
		    }
		    else{
				for(int i=0;i<medalsGO.Length;i++){
					medalsGO[i].active = level==i && result.objectiveReached;
				}	
			    iconLevelGO.SetActiveRecursively(false);
		    }
			break;
		case GameModesManager.GAME_MODES.survival:
			// Survival keeps the stock counter visible and shows the round, counted from 1, as
			// progress.
			sprTxtEventsStock.Text = PlayerManager.manager.survivalStockEvents.ToString();
			
			sprTxtEventProgress.Text = LANG.manager.TEXT("EVENT_SHORT") + (round+1);
		    if(level>=3){
				for(int i=0;i<medalsGO.Length;i++){
					medalsGO[i].active = false;
				}
				sprTxtIconLevel.Text = LANG.manager.TEXT("LEVEL_SHORT")+"\n"+(level+1);
			    iconLevelGO.SetActiveRecursively(result.objectiveReached);
		    }
		    else{
				for(int i=0;i<medalsGO.Length;i++){
					medalsGO[i].active = level==i && result.objectiveReached;
				}	
			    iconLevelGO.SetActiveRecursively(false);
		    }
			break;
		}
		
		// Passing true includes inactive children, so elements hidden above are still
		// repositioned; the rescale query below only finds active ones.
		XPositionGUIElement[] listXPositionGUIElement = this.gameObject.GetComponentsInChildren<XPositionGUIElement>(true);
		foreach(XPositionGUIElement xPositionGUIElement in listXPositionGUIElement){
			xPositionGUIElement.SetScreenOrientation(eventSetup.reducedScreenOrientation);
			xPositionGUIElement.Reposition();
		}
		RescaleQuadToFitScreenSize[] listRescaleQuadToFitScreenSize = this.gameObject.GetComponentsInChildren<RescaleQuadToFitScreenSize>();
		foreach(RescaleQuadToFitScreenSize rescaleQuadToFitScreenSize in listRescaleQuadToFitScreenSize){
			rescaleQuadToFitScreenSize.SetScreenOrientation(eventSetup.reducedScreenOrientation);
		}
		
    sprTxtCredits.Text = "+ "+result.credits.ToString()+" "+ LANG.manager.TEXT("CREDITS");
    sprTxtRecord.gameObject.SetActiveRecursively(result.recordBeaten);
    sprTxtRecord.Text = LANG.manager.TEXT("RECORD") + " !";
	
    if(result.objectiveReached){
      sprTxtSuccessFail.Text = LANG.manager.TEXT("WELL_PLAYED") + " !";
      sprTxtReachedObjective.Text = LANG.manager.TEXT("OBJECTIVE_REACHED") + ": " + AthleticEventsSetup.manager.GetRecordString(eventSetup.recordType  ,result.objective);
      sprTxtBonus.Text = LANG.manager.TEXT("BONUS") + ": " + AthleticEventsSetup.manager.GetRecordString(eventSetup.recordType  ,result.bonus);
	  newMsgGO.SetActiveRecursively(result.objectiveFirstTimePts>0);
	  if(SoundsManager.manager.isMusicON) audio.PlayOneShot(GlobalMediaManager.manager.GetMediaAudio("EVENT_VICTORY"));
    }else{
	  newMsgGO.SetActiveRecursively(false);
	 
      sprTxtSuccessFail.Text = LANG.manager.TEXT("WHAT_A_PITY") + " !";
      sprTxtReachedObjective.Text = LANG.manager.TEXT("OBJECTIVE_NOT_REACHED") + ": " + AthleticEventsSetup.manager.GetRecordString(eventSetup.recordType  ,result.objective);
      sprTxtBonus.gameObject.SetActiveRecursively(false);
	  
	  if(SoundsManager.manager.isMusicON) audio.PlayOneShot(GlobalMediaManager.manager.GetMediaAudio("EVENT_FAIL"));
    }
	
	// Totals start at the pre-event values; the Count*Points methods raise them during the
	// animation.
	sprTxtTotalPts.Text = startTotalPts+" "+LANG.manager.TEXT("PTS");
	sprTxtGlobalScore.Text = startGlobalPts+" "+LANG.manager.TEXT("PTS");
	
	if(result.objectiveReached){
		Debug.Log("AnimateInfos(listGUIAnimsSuccess)");
		StartCoroutine(AnimateInfos(listGUIAnimsSuccess));
	}
	else{
		Debug.Log("AnimateInfos(listGUIAnimsFail)");
		StartCoroutine(AnimateInfos(listGUIAnimsFail));
	}
	}
		
  /// <summary>
  /// Each step adds one more share on top of the previous ones. With start 100, recordBeatenPts 20,
  /// objectiveFirstTimePts 30, objectivePts 50 and bonusPts 10, the totals shown are 120, then 200,
  /// then 210.
  /// </summary>
  private void CountRecordBeatenPoints(){
  	sprTxtTotalPts.Text = (startTotalPts+result.recordBeatenPts)+" "+LANG.manager.TEXT("PTS");
	sprTxtGlobalScore.Text = (startGlobalPts+result.recordBeatenPts)+" "+LANG.manager.TEXT("PTS");
  }
  private void CountObjectivePoints(){
  	sprTxtTotalPts.Text = (startTotalPts+result.recordBeatenPts+result.objectiveFirstTimePts+result.objectivePts)+" "+LANG.manager.TEXT("PTS");
	sprTxtGlobalScore.Text = (startGlobalPts+result.recordBeatenPts+result.objectiveFirstTimePts+result.objectivePts)+" "+LANG.manager.TEXT("PTS");
  }
  private void CountBonusPoints(){
  	sprTxtTotalPts.Text = (startTotalPts+result.recordBeatenPts+result.objectiveFirstTimePts+result.objectivePts+result.bonusPts)+" "+LANG.manager.TEXT("PTS");
	sprTxtGlobalScore.Text = (startGlobalPts+result.recordBeatenPts+result.objectiveFirstTimePts+result.objectivePts+result.bonusPts)+" "+LANG.manager.TEXT("PTS");
  }
	
	/// <summary>
	/// Makes the skip tap take effect only once, so ResultScreenHasFinished is not called twice.
	/// </summary>
	bool screenHasBeenSkipped = false;
	
	void Update () {
	  	// Spins every medal about its local up axis by an amount scaled by frame time, so the
	  	// speed does not depend on frame rate.
	  	for(int i=0;i<medalsGO.Length;i++){
			medalsGO[i].transform.RotateAroundLocal(Vector3.up, Time.deltaTime);
		}
		if(!screenHasBeenSkipped && Input.GetMouseButtonUp(0)){
			// The skip zone is a bottom-right corner sized from a 960x640 reference; on 1920x1280
			// it is x above 1520 and y below 150, since mouse y counts up from the bottom.
			// Stopping the coroutines halts any animation still running before control passes to
			// GameManager.
			if(Input.mousePosition.x>Screen.width-200*Screen.width/960f){
				if(Input.mousePosition.y<75*Screen.height/640f){
					screenHasBeenSkipped = true;
					UIManager.instance.enabled = false;
					StopAllCoroutines();
					GameManager.manager.ResultScreenHasFinished(eventSetup, result.objectiveReached);
				}
			}
		}
	}
}
