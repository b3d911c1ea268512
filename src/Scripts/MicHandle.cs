/*
 * Turns a one-finger pumping gesture into a blowing state. The pump transform follows the finger
 * along local Z, and vertical turning points of the finger are checked against the rotation
 * point's screen height. Each stroke raises a decaying level whose smoothed copy sets isBlowing,
 * blowingTime and the gauge texture offset. A microphone path also exists: StartMicListener starts
 * muted looping capture, AnalyzeSound measures dB, a startup baseline and pitch, and DeriveBlow
 * low-pass filters the dB against that baseline. All tuning values are read live from
 * WindsurfVariables.manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MicHandle : MonoBehaviour {
	const int SAMPLECOUNT = 1024;
	const float REFVALUE = 0.1f; //RMS value for 0 dB
	const float THRESHOLD = 0.02f;
	const float ALPHA_GOINGUP = 0.05f;
	const float ALPHA_GOINGDOWN = 0.0125f;

	public Transform pumpTransform;
	public float pumpMinZPos;
	public float pumpMaxZPos;
	
	
	float microdBThreshold { get { return WindsurfVariables.manager.microdBThreshold; } }
	int microNFramesBlowing { get { return (int)WindsurfVariables.manager.microNFramesBlowing; } }
	float microOffsetComputationDuration { get { return WindsurfVariables.manager.microOffsetComputationDuration; } }
	float mic_ALPHA_GOINGDOWN { get { return WindsurfVariables.manager.mic_ALPHA_GOINGDOWN; } }
	/// <summary>
	/// Half the configured distance, truncated: 75 gives 37.
	/// </summary>
	public int minFingerDistance { get { return (int)(WindsurfVariables.manager.minFingerDistance/2f); } }
	public float pumpingIncCoef { get { return WindsurfVariables.manager.pumpingIncCoef; } }
	public float pumpingDecCoef { get { return WindsurfVariables.manager.pumpingDecCoef; } }
	public float pumpingMaxValue { get { return WindsurfVariables.manager.pumpingMaxValue; } }
	public int recordedLength = 50;
	public int clamp = 160; //Because 20 * log(0) = -INF
	string debugStr1 = string.Empty;
	string debugStr2 = string.Empty;
	Camera cameraGUI;
	float rmsValue;
	float dbValue;
	float pitchValue;
	[HideInInspector]
	public int blowingTime = 0;
	/// <summary>
	/// Filtered dB level. It starts at -clamp and is fed back into LowPassFilter.
	/// </summary>
	float lowPassResults;
	float peakPowerForChannel = 0.0f;
	float[] samples;
	float[] spectrum;
	// mic : used to get the max offset value
	List<float> dbValues;
	List<float> pitchValues;
	bool offsetHasBeenComputed = false;
	/// <summary>
	/// Running mean of dB over the first microOffsetComputationDuration seconds. It is subtracted
	/// as the baseline.
	/// </summary>
	float offsetdbValue = 0;
	float timeMicStarted;
	int frameMicStarted;
	bool microHasStarted = false;
	
	List<Vector2> listFingerPos = new List<Vector2>();

    void OnGUI()
    {
    }
	
	void Start () {
		string[] mic;
		mic = Microphone.devices;
		if (mic != null)
		foreach (string micDevice in mic)
		{
			debugStr1 += micDevice + "\n";
		}
		samples = new float[SAMPLECOUNT];
		spectrum = new float[SAMPLECOUNT];

		dbValues = new List<float>();
		pitchValues = new List<float>();

		lowPassResults = -clamp;
		blowingTime = 0;
		
		// Needs a scene object named "CameraGUI" that has a camera.
		cameraGUI = GameObject.Find("CameraGUI").camera;
	}
	
	// mic : used to get the max offset value at the beginning => avoid the blowing being detected at the beginning
	public void Init()
	{
		// The baseline is averaged again using the timestamps set by the next StartMicListener.
		offsetHasBeenComputed = false;
		blowingTime = 0;
	}
	
	[HideInInspector]
	public bool isBlowing;
	public Texture2D textAudioMeter;
	public Texture2D textAudioMeterThresholdNotBlowing;
	public Texture2D textAudioMeterThresholdBlowing;
	
	public Material matBlowingJauge;
	
	public Transform rotationPoint;
	
	Vector2 rotationPointPos
	{
		// Its y is the center line that strokes must cross.
		get { return cameraGUI.WorldToScreenPoint(rotationPoint.position); }
	}
	
	float pumpingAvancement = 0;
	float pumpingAvancementTarget = 0;
	int nCompleteTours = 0;
	void Update()
	{
		bool startingPumping = false;
		
		if (Input.touchCount == 1)
		{
			if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
			{
				listFingerPos.Add(Input.touches[0].position);
				// The depth passed is the world-Z gap between pump and camera. Only the local Z of
				// the result is kept, clamped to the pump limits.
				Vector3 fingerLocalPos = pumpTransform.parent.InverseTransformPoint( cameraGUI.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, pumpTransform.position.z-cameraGUI.transform.position.z)));
				pumpTransform.localPosition = new Vector3(pumpTransform.localPosition.x, pumpTransform.localPosition.y, Mathf.Clamp(fingerLocalPos.z,pumpMinZPos,pumpMaxZPos));
			}
			else
				listFingerPos.Clear();
		}
		else
			listFingerPos.Clear();
		// Runs after the frame's add, so at most 20 positions are kept.
		if (listFingerPos.Count > 20)
			listFingerPos.RemoveAt(0);
		List<Vector2> relevantFingerPositions = new List<Vector2>();
		// Keeps the first sample plus each sample where the vertical direction flips. For y = 10,
		// 20, 30, 25 it keeps 10 and 30. Unity's Mathf.Sign(0) is 1, so a still finger counts as
		// moving up.
		if (listFingerPos.Count >= 3)
		{
			float lastDiff = Mathf.Sign(listFingerPos[1].y - listFingerPos[0].y);
			relevantFingerPositions.Add(listFingerPos[0]);
			
			for (int i = 2; i < listFingerPos.Count; i++)
			{
				float newDiff = Mathf.Sign(listFingerPos[i].y - listFingerPos[i-1].y);
				if (Mathf.Sign(lastDiff*newDiff) < 0)
				{
					relevantFingerPositions.Add(listFingerPos[i-1]);
					lastDiff = newDiff;
				}
			}
		}
		
		Vector2 center = rotationPointPos;
		
		
		if (relevantFingerPositions.Count >= 2)
		{
			for (int i = 0; i < relevantFingerPositions.Count - 1; i++)
			{
				// Pixel offsets are divided by screenRatio. With center 400, ratio 1 and
				// minFingerDistance 37, turning points at 350 and 460 give -50 and 60, which is a
				// stroke. Clearing the history stops the same points from counting twice.
				float firstdiff = (relevantFingerPositions[i].y - center.y)/ScreenRatioManager.manager.screenRatio;
				float seconddiff = (relevantFingerPositions[i+1].y - center.y)/ScreenRatioManager.manager.screenRatio;
				
				if (Mathf.Abs(firstdiff) > minFingerDistance && Mathf.Abs(seconddiff) > minFingerDistance && Mathf.Sign(firstdiff*seconddiff) < 0)
				{
					startingPumping = true;
					nCompleteTours++;
					listFingerPos.Clear();
					break;
				}
			}
		}
		
		// Linear decay, floored at 0, applied before any stroke increment.
		pumpingAvancement = Mathf.Max(0, pumpingAvancement - pumpingDecCoef*Time.deltaTime);
		
		if (startingPumping)
		{
			pumpingAvancement = Mathf.Clamp(pumpingAvancement+pumpingIncCoef, 0, pumpingMaxValue);
		}
		
		
		// At 60 fps the target moves about 13% of the gap each frame. It only approaches the
		// level, so reaching 1 normally needs pumpingAvancement above 1.
		pumpingAvancementTarget = Mathf.Lerp(pumpingAvancementTarget, pumpingAvancement, Time.deltaTime*8);
		if (pumpingAvancementTarget >= 1)
			blowingTime++;
		else
			blowingTime = 0;
		isBlowing = pumpingAvancementTarget >= 1;
		
		Debug.Log("pumpingAvancement = " + pumpingAvancement + "   pumpingAvancementTarget = "+ pumpingAvancementTarget);
		// Lerp clamps, so the offset stays between 0 and -0.5.
		matBlowingJauge.mainTextureOffset = new Vector2(0,Mathf.Lerp(0,-0.5f,pumpingAvancementTarget));
	}
	
	void StopRecording()
	{
		Microphone.End(string.Empty);
	}
	
	IEnumerator StartMicListener()
	{
		// 30-second looping clip of the default device. The source is muted, yet it keeps playing
		// so that its output can be sampled.
		audio.clip = Microphone.Start(string.Empty, true, 30, AudioSettings.outputSampleRate);
		audio.loop = true;
		audio.playOnAwake = false;
		audio.mute = true;
		// Waits until the microphone has written samples before playback starts.
		while (Microphone.GetPosition(string.Empty) <= 0)
		{
			yield return null;
		}
		microHasStarted = true;
		if (!offsetHasBeenComputed)
		{
			timeMicStarted = Time.time;
			frameMicStarted = Time.frameCount;
			offsetdbValue = 0;
		}
		audio.Play();
	}
	
	
	
	void AnalyzeSound()
	{
		audio.GetOutputData(samples, 0); // fill array with samples
		float sum = 0;
		for (int i = 0; i < SAMPLECOUNT; i++)
		{
			sum += Mathf.Pow(samples[i], 2); // sum squared samples
		}
		
		rmsValue = Mathf.Sqrt(sum / SAMPLECOUNT); // rms = square root of average
		// Measured against REFVALUE: an RMS of 0.1 is 0 dB and 0.01 is -20 dB. Silence gives
		// -infinity, which is clamped to -clamp.
		dbValue = 20 * Mathf.Log10(rmsValue / REFVALUE); // calculate dB
		if (dbValue < -clamp) dbValue = -clamp; // clamp it to -160dB min
		
		// mic : used to get the max offset value at the beginning => avoid the blowing being detected at the beginning
		if (!offsetHasBeenComputed)
		{
				// Incremental mean over n frames since start: (old*(n-1)+x)/n. With old -40, x -34
				// and n 3, the result is -38. On the starting frame n is 0, and the divisor is
				// held at 1.
				offsetdbValue = (offsetdbValue*(Time.frameCount-frameMicStarted-1) + dbValue)/Mathf.Max(1,(Time.frameCount-frameMicStarted));
				if (Time.time-timeMicStarted > microOffsetComputationDuration)
				{
					offsetHasBeenComputed = true;
				}
		}
		
		
		
		audio.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris); // get spectrum
		float maxV = 0;
		var maxN = 0;
		for (int i = 0; i < SAMPLECOUNT; i++) { // find max 
			// A bin counts only if it is above THRESHOLD. If no bin is, maxN stays 0 and the pitch
			// is 0.
			if (spectrum[i] > maxV && spectrum[i] > THRESHOLD) {
				maxV = spectrum[i];
				maxN = i; // maxN is the index of max
			}
		}
		float freqN = maxN; // pass the index to a float variable
		if (maxN > 0 && maxN < SAMPLECOUNT - 1) { // interpolate index using neighbours
			float dL = spectrum[maxN - 1] / spectrum[maxN];
			float dR = spectrum[maxN + 1] / spectrum[maxN];
			// Shifts the peak index toward the stronger neighbour, using their squared ratios.
			freqN += 0.5f * (dR * dR - dL * dL);
		}
		// Each bin counts as 24000/1024 ≈ 23.4 Hz, so bin 10 gives about 234 Hz.
		pitchValue = freqN * 24000 / SAMPLECOUNT;
		
		debugStr2 = "RMS: " + rmsValue.ToString("F2") + " (" + dbValue.ToString("F1") + " dB)" + "   offsetDb = " + offsetdbValue+ "\n" + (isBlowing?"BLOWING":"NOT BLOWING");
	}

	
	void DeriveBlow()
	{
		lowPassResults = LowPassFilter(dbValue);
		
		// add the form of breathing tone: increase audio form from 0 to 1
		if (lowPassResults-offsetdbValue > microdBThreshold)
		{
			blowingTime++;
		}
		else
		{
			blowingTime = 0;
		}
		
		// display the indicator of blowing
		isBlowing = blowingTime > microNFramesBlowing;
		
		// Gauge fill: with a threshold of 10 and a level 5 above the baseline, t is 0.5 and the
		// offset is -0.25.
		float t = Mathf.Clamp01((lowPassResults-offsetdbValue)/microdBThreshold);
		matBlowingJauge.mainTextureOffset = new Vector2(0,Mathf.Lerp(0,-0.5f,t));
		
	}
	
	void UpdateRecords(float val, List<float> record)
	{
		// The removal happens before the add, so the list can hold recordedLength+1 entries.
		if (record.Count > recordedLength)
			record.RemoveAt(0);
		
		record.Add(val);
	}
	
	float LowPassFilter(float peakVolume)
	{
		// Rising uses a fixed 0.05/0.95 mix: previous -40 and input -20 give -39. Falling uses the
		// configurable alpha.
		if (peakVolume > lowPassResults)
			return ALPHA_GOINGUP * peakVolume + (0.95f) * lowPassResults;
		else
			return mic_ALPHA_GOINGDOWN * peakVolume + (1.0f - mic_ALPHA_GOINGDOWN) * lowPassResults;
	}
	
	public void ResetLowPassResults()
	{
		// Restarting at the baseline makes the level above the offset start at 0.
		lowPassResults = offsetdbValue;
		blowingTime = 0;
		isBlowing = false;
	}
}
