/*
 * Runs one athletic event as a MonoBehaviour that registers itself as the static manager in Awake
 * and loads its level and setup in Start. MediaManagerIsReady must run before InitEvent, because
 * it builds the camera animation object that InitEvent starts. InitEvent resets the objective,
 * gravity, timers and music. The event then ends in one of two ways: TimeIsOut and
 * PlayerHasFinishedEvent each set a flag that blocks the other, then wait two seconds before
 * reporting. Subclasses fill in the virtual hooks for boosters, timeout actions, objectives,
 * penalties and finger points. Sounds play either as one-shots on the component's own audio or on
 * temporary objects tracked by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class AthleticEvent : MonoBehaviour
{
	/// <summary>
	/// Holds the latest instance; Awake destroys the previous instance's GameObject before
	/// replacing it.
	/// </summary>
	public static AthleticEvent manager;
	
	internal AthleticEventsSetup.EventSetup eventSetup;
	internal AthleticEventsSetup.ObjectiveSetup objectiveSetup; 
	/// <summary>
	/// These three values are refreshed from eventSetup for the current level each time InitEvent
	/// runs.
	/// </summary>
	internal float persoRecord;
	internal int level;
	internal float objective;

	public Vector3 gravity = new Vector3(0, -9.81f, 0);
	public BackgroundManager backgroundManager;
	public bool playSounds = true;
	public bool musicLoop = true;	
	public bool musicManageLoop;	
	public float musicTimeFadeInOut;
	public float musicMaxVolume;
	public string bullesParentName;
	public Vector3 bullesLocalPos;
	public Vector3 bullesLocalRot;

	
	private AudioSource musicAudio;
	private Camera cameraGUI;
	
	[HideInInspector]
	public GameObject cameraAnimGO;
	[HideInInspector]
	public bool timeOut, eventFinished;
	internal bool gfxHasBeenInstantiated;
	private GameObject limitedTimeCountDownGO;

	/// <summary>
	/// Keyed by sound name or clip name, so a repeated key replaces the entry and StopSound reaches
	/// only the newest source.
	/// </summary>
	private Dictionary<string, AudioSource> dicoAudios = new Dictionary<string, AudioSource>();
	
	/// <summary>
	/// True when the stored BOOST value is 1 or 2; any other value means no boost.
	/// </summary>
	public bool isBoostActive
	{
		get
		{
			return (isBoost1Active || isBoost2Active);
		}
	}
	public bool isBoost1Active
	{
		get
		{
			// Reading this property writes a default 0 to PlayerPrefs if the key is absent.
			if (!PlayerPrefs.HasKey("BOOST"))
				PlayerPrefs.SetInt("BOOST", 0);
			return (PlayerPrefs.GetInt("BOOST") == 1);
		}
	}
	public bool isBoost2Active
	{
		get
		{
			if (!PlayerPrefs.HasKey("BOOST"))
				PlayerPrefs.SetInt("BOOST", 0);
			return (PlayerPrefs.GetInt("BOOST") == 2);
		}
	}
	
	/// <summary>
	/// Turns false once the object is destroyed, because Unity's null check treats destroyed
	/// objects as null.
	/// </summary>
	public bool isCameraAnimationPlaying
	{ get { return (cameraAnimGO != null); } }
	public virtual bool canDisplayFingerTrail { get { return true; } }
	public virtual float coefLerpMaterialFingerTrail { get { return 0; } }
	public virtual Transform rotatingFingerPoint { get { return null; } }
	public virtual Transform refTapFingerPoint { get { return null; } }
	
	public void OnGUI()
	{
		if (EventVariables.manager.isDisplayingSetup)
			return;
	}

	/// <summary>
	/// Raises the volume linearly, once per frame; with a 2 s fade and a max of 0.8, the volume is
	/// 0.4 at 1 s. A fade time of 0 or less skips the loop and sets the max at once.
	/// </summary>
	IEnumerator StartMusicCoroutine(AudioSource audioSource)
	{
		float elapsedTime = 0;
		audioSource.volume = 0;
		while (elapsedTime < musicTimeFadeInOut)
		{
			float t = elapsedTime / musicTimeFadeInOut;
			audioSource.volume = t * musicMaxVolume;
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		audioSource.volume = musicMaxVolume;
	}
	/// <summary>
	/// Fades down from musicMaxVolume whatever the current volume is, then stops the source.
	/// </summary>
	IEnumerator StopMusicCoroutine(AudioSource audioSource)
	{
		float elapsedTime = 0;
		while (elapsedTime < musicTimeFadeInOut)
		{
			float t = elapsedTime / musicTimeFadeInOut;
			audioSource.volume = (1 - t) * musicMaxVolume;
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		audioSource.Stop();
	}
	void StartMusic()
	{
		// musicAudio exists only if Start ran with musicManageLoop set.
		if (SoundsManager.manager.isMusicON && musicAudio)
		{
			// Overrides the loop flag that Start set on the source.
			musicAudio.loop = musicLoop;
			musicAudio.clip = MediaManager.manager.GetMediaAudio("MUSIC");
			musicAudio.Play();
			StartCoroutine(StartMusicCoroutine(musicAudio));
		}
	}
	void StopMusic()
	{
		StartCoroutine(StopMusicCoroutine(musicAudio));
	}

	
	/// <summary>
	/// Needs Start to have set eventSetup and level, and needs cameraAnimGO to hold a
	/// CameraStartAnimation.
	/// </summary>
	internal virtual void InitEvent(bool startChrono)
	{
		objectiveSetup = eventSetup.GetObjectiveSetup(this.level);
		objective = eventSetup.GetObjective(level);
		persoRecord = PlayerManager.manager.GetPersonalEventRecord(eventSetup.eventName);
		
		// Physics.gravity is global, so each event imposes its own value.
		Physics.gravity = gravity;

		cameraAnimGO.GetComponent<CameraStartAnimation>().StartAnimation();

		if (TimeManager.manager)
			TimeManager.manager.Init(startChrono);
		
		TimeAndMetrics.manager.Init(eventSetup.recordType, level);
		TimeAndMetrics.manager.SetObjective(objective);
		TimeAndMetrics.manager.SetPerformance(0);
		
		if (musicManageLoop)
			StartMusic();
		
		if (isBoostActive)
			InstantiateBooster();
		
		timeOut = false;
		
		System.GC.Collect();
	}
	
	internal virtual Transform playerCenterPoint { get { return null; } }
	
	internal void InstantiateBubbles(Transform parent, Vector3 localPos, Vector3 localEuler)
	{
		GameObject bulles = Instantiate(MediaManager.manager.GetMedia("BOOSTER_BULLES")) as GameObject;
		bulles.transform.parent = parent;
		bulles.transform.localPosition = localPos;
		bulles.transform.localEulerAngles = localEuler;
	}
	
	internal virtual void InstantiateBooster() { }
	internal virtual void ActionIsOver() { }
	internal virtual void SomeActionToPerformWhenTimeOut() { }
	
	/// <summary>
	/// Always stops the chrono; the remaining steps run only if the player has not already
	/// finished.
	/// </summary>
	internal virtual void TimeIsOut()
	{
		TimeManager.manager.StopTime();
		
		if (!eventFinished)
		{
			timeOut = true;
			
			// Orientations not listed here show no message but still schedule the end.
			switch(Screen.orientation)
			{
				case ScreenOrientation.LandscapeLeft:
				case ScreenOrientation.LandscapeRight:
					GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("TIMEOUT"), 1, 2);
					break;
					
				case ScreenOrientation.Portrait:
				case ScreenOrientation.PortraitUpsideDown:
					GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("TIMEOUT"), 2, 0.5f);
					break;
			}
			
			Invoke("EventIsOverTimeOut", 2.0f);
			
			SomeActionToPerformWhenTimeOut();
		}
	}
	
	/// <summary>
	/// Ignored after a timeout; ActionIsOver is the subclass hook called two seconds later.
	/// </summary>
	public virtual void PlayerHasFinishedEvent(bool displayFinish)
	{
		if (!timeOut)
		{
			eventFinished = true;
			
			if (displayFinish)
				GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("FINISH"), 1, 2);

			Invoke("ActionIsOver", 2.0f);
			if (objectiveIsReached)
				InstantiateObjectiveReachedParticles();
		}
	}
	
	/// <summary>
	/// Spawns the particles at the metrics display and emits once from each child that has an
	/// emitter; the crowd clip is kept so it can be stopped by its clip name.
	/// </summary>
	public void InstantiateObjectiveReachedParticles()
	{
		GameObject particles = Instantiate(GlobalMediaManager.manager.GetMedia("OBJECTIVE_REACHED_PARTICLES")) as GameObject;
		particles.transform.position = TimeAndMetrics.manager.transform.position;
		foreach(Transform child in particles.transform)
		{
			if (child.particleEmitter)
				child.particleEmitter.Emit();
		}
		
		PlaySound(GlobalMediaManager.manager.GetMediaAudio("CROWD"), 0, true);
	}
	
	/// <summary>
	/// Reports a performance of -1 with no objective or record, after fading both the music and the
	/// component's own audio.
	/// </summary>
	internal void EventIsOverTimeOut()
	{
		if (musicManageLoop)
			StopMusic();
		StartCoroutine(StopMusicCoroutine(audio));
		GameManager.manager.EventIsOver(-1, false, false);
	}
	
	internal void EventIsOverFinished(float performance, bool objectiveReached, bool recordBeaten)
	{
		if (musicManageLoop)
			StopMusic();
		StartCoroutine(StopMusicCoroutine(audio));
		GameManager.manager.EventIsOver(performance, objectiveReached, recordBeaten);
	}
	
	/// <summary>
	/// Replaces any existing camera animation with a fresh instance of the setup's prefab.
	/// </summary>
	public virtual void MediaManagerIsReady()
	{
		Resources.UnloadUnusedAssets();

		if (backgroundManager)
			backgroundManager.InstantiateGFX();
		
		Destroy(cameraAnimGO);
		cameraAnimGO = Instantiate(eventSetup.cameraStartAnimGOPrefab) as GameObject;
	}
	
	/// <summary>
	/// When startChrono is false, this only shows the GO message after the delay.
	/// </summary>
	IEnumerator ThrowGOCoroutine(float delay, bool startChrono)
	{
		yield return new WaitForSeconds(delay);
		
		if (TimeManager.manager && startChrono)
			TimeManager.manager.Init(startChrono);

		switch(Screen.orientation)
		{
			case ScreenOrientation.LandscapeLeft:
			case ScreenOrientation.LandscapeRight:
				GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("GO"), 0.5f, 2);
				break;
				
			case ScreenOrientation.Portrait:
			case ScreenOrientation.PortraitUpsideDown:
			GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("GO"), 0.5f, 1.5f);
				break;
		}
		
	}
	
	internal void ThrowGO(float delay = 0, bool startChrono = true)
	{
		StartCoroutine(ThrowGOCoroutine(delay, startChrono));
	}
	
	/// <summary>
	/// Storing the instance here makes isLimitedTimeCountDownDisplayed true, so Update does not
	/// spawn a second countdown.
	/// </summary>
	internal void ThrowLimitedTimeCountDown()
	{
		limitedTimeCountDownGO = Instantiate(GlobalMediaManager.manager.GetMedia("LIMITED_TIME_COUNTDOWN")) as GameObject;
		limitedTimeCountDownGO.transform.parent = cameraGUI.transform;
		limitedTimeCountDownGO.GetComponentInChildren<CountDown>().countdownPos = eventSetup.countdownPosition;
	}
	

	/// <summary>
	/// Requires a scene object named CameraGUI that has a camera.
	/// </summary>
	public void Awake()
	{
		if (manager)
			Destroy(manager.gameObject);
		
		cameraGUI = GameObject.Find("CameraGUI").camera;
		manager = this;
	}

	void Start()
	{
		this.level = GameManager.manager.Level;
		eventSetup = AthleticEventsSetup.manager.GetEventSetup(EventVariables.manager.eventName);
		
		// heavy memory allocation to force GC
		byte[][] array = new byte[1024][];
		for (int i = 0; i < 1024; ++i)
		{
			array[i] = new byte[1024];
		}
		array = null;
		
		// Without this flag there is no music source, and StartMusic does nothing.
		if (musicManageLoop)
		{
			// init music audio source
			GameObject go = new GameObject("music");
			go.transform.parent = this.transform;
			musicAudio = go.AddComponent<AudioSource>();
			musicAudio.loop = true;
			musicAudio.playOnAwake = false;
		}
	}
	
	public virtual void Update()
	{
		// With a limitedTime of 60, the countdown appears once the elapsed time passes 55 s,
		// unless the event has already timed out.
		if (!isLimitedTimeCountDownDisplayed && !timeOut && TimeManager.manager && TimeManager.manager.isRunning && objectiveSetup != null && TimeManager.manager.elapsedTime > (objectiveSetup.limitedTime - 5))
			ThrowLimitedTimeCountDown();
	}
	
	bool isLimitedTimeCountDownDisplayed
	{ get { return (limitedTimeCountDownGO != null); } }
	
	/// <summary>
	/// Defaults to false, so no particles spawn unless a subclass overrides this.
	/// </summary>
	public virtual bool objectiveIsReached { get { return false; } }

	public virtual void StartPenalty()
	{
		
	}
	
	public virtual void StopPenalty() 
	{
		
	}
	
	/// <summary>
	/// Looks up the clip by name only after the delay has passed.
	/// </summary>
	IEnumerator ActuallyPlaySoundOneShot(AudioSource audioSource, string sndName, float delay)
	{
		yield return new WaitForSeconds(delay);
		audioSource.PlayOneShot(MediaManager.manager.GetMediaAudio(sndName));
	}
	IEnumerator ActuallyPlaySoundOneShot(AudioSource audioSource, AudioClip clip, float delay)
	{
		yield return new WaitForSeconds(delay);
		audioSource.PlayOneShot(clip);
	}
	IEnumerator ActuallyPlaySound(AudioSource audioSource, float delay)
	{
		yield return new WaitForSeconds(delay);
		audioSource.Play();
	}
	
	/// <summary>
	/// An unknown name does nothing; the volume is set to 0 before the source stops.
	/// </summary>
	public void StopSound(string sndName)
	{
		AudioSource audioSource = null;
		dicoAudios.TryGetValue(sndName, out audioSource);
		if (audioSource)
		{
			audioSource.volume = 0;
			audioSource.Stop();
		}
	}

	/// <summary>
	/// keep creates a dedicated source that StopSound can reach, destroyed after clip length +
	/// delay + 0.25 s; a 3 s clip with a 1 s delay lives 4.25 s. Without keep, it plays as a
	/// one-shot that cannot be stopped by name.
	/// </summary>
	public void PlaySound(string sndName, float delay = 0, bool keep = false)
	{
		if (!SoundsManager.manager.isSoundON || !playSounds)
			return;
		
		if (keep)
		{
			GameObject go = new GameObject();
			AudioSource audioSource = go.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
			audioSource.clip = MediaManager.manager.GetMediaAudio(sndName);
			
			StartCoroutine(ActuallyPlaySound(audioSource, delay));
			dicoAudios[sndName] = audioSource;
			
			Destroy(go, audioSource.clip.length + delay + 0.25f);
		}
		else
			StartCoroutine(ActuallyPlaySoundOneShot(audio, sndName, delay));
	}
	
	/// <summary>
	/// Same as the string overload, but the clip name becomes the key.
	/// </summary>
	public void PlaySound(AudioClip clip, float delay = 0, bool keep = false)
	{
		if (!SoundsManager.manager.isSoundON || !playSounds)
			return;
		
		if (keep)
		{
			GameObject go = new GameObject();
			AudioSource audioSource = go.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
			audioSource.clip = clip;
			
			StartCoroutine(ActuallyPlaySound(audioSource, delay));
			dicoAudios[clip.name] = audioSource;
			
			Destroy(go, clip.length + delay + 0.25f);
		}
		else
			StartCoroutine(ActuallyPlaySoundOneShot(audio, clip, delay));
	}
}
