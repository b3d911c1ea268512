/*
 * Displays the player's performance and the objective as seconds and hundredths, as metres and
 * centimetres, or as a plain count. Init must run first: it stores the record type, hides the text
 * fields of the other formats and replaces the medal icon for the level. SetObjective and
 * SetPerformance then fill only the fields of that stored type. The first instance becomes the
 * static manager, which SwimmingEvent uses every frame to push the elapsed time as the
 * performance.
 */
using UnityEngine;

public class TimeAndMetrics : MonoBehaviour 
{
	public static TimeAndMetrics manager;
	
	public SpriteText sprTxtPerfTimeSeconds;
	public SpriteText sprTxtPerfTimeCents;
	public SpriteText sprTxtPerfTimeSeparator;

	public SpriteText sprTxtObjectiveTimeSeconds;
	public SpriteText sprTxtObjectiveTimeCents;
	public SpriteText sprTxtObjectiveTimeSeparator;
	
	public SpriteText sprTxtPerfMetricsMeters;
	public SpriteText sprTxtPerfMetricsCm;
	public SpriteText sprTxtPerfMetricsSeparator;
	public SpriteText sprTxtPerfMetricsUnits;

	public SpriteText sprTxtObjectiveMetricsMeters;
	public SpriteText sprTxtObjectiveMetricsCm;
	public SpriteText sprTxtObjectiveMetricsSeparator;
	public SpriteText sprTxtObjectiveMetricsUnits;
	
	//Adding cardinals point
	public SpriteText sprTxtPerfCardinal;
	public SpriteText sprTxtObjectiveCardinal;

	public Transform   medalPosTransf;
	
	private AthleticEventsSetup.RECORD recordType;
	
	private GameObject medalGO;
	
	/// <summary>
	/// Filled in Awake with every SpriteText on and under the child that
	/// GameManager.FindChildRecursive finds by the name PerfTime.
	/// </summary>
	[HideInInspector]
	public SpriteText[] perfTime;

	void Awake() 
	{
		if(!manager) manager = this;
		perfTime = GameManager.FindChildRecursive(transform,"PerfTime").GetComponentsInChildren<SpriteText>();
	}

	public void Init(AthleticEventsSetup.RECORD recordType, int level)
	{
		// SetObjective and SetPerformance switch on this stored value, so calling them before Init
		// writes to whichever type the field already holds.
		this.recordType    = recordType;

		// Each branch hides every field its format does not use: distance keeps the metre,
		// centimetre, separator and unit texts, time keeps seconds, hundredths and separator, and
		// cardinal keeps only the two count texts.
		switch(recordType)
		{
		case AthleticEventsSetup.RECORD.distance:
			sprTxtPerfTimeSeconds.gameObject.active = false;
			sprTxtPerfTimeCents.gameObject.active = false; 
			sprTxtPerfTimeSeparator.gameObject.active = false;
			
			sprTxtObjectiveTimeSeconds.gameObject.active = false; 
			sprTxtObjectiveTimeCents.gameObject.active = false;
			sprTxtObjectiveTimeSeparator.gameObject.active = false;

			sprTxtPerfCardinal.gameObject.active = false; 
			sprTxtObjectiveCardinal.gameObject.active = false;
			break;
			
		case AthleticEventsSetup.RECORD.time:
			sprTxtPerfMetricsMeters.gameObject.active = false; 
			sprTxtPerfMetricsCm.gameObject.active = false;
			sprTxtPerfMetricsSeparator.gameObject.active = false;
			
			sprTxtObjectiveMetricsMeters.gameObject.active = false;
			sprTxtObjectiveMetricsCm.gameObject.active = false;
			sprTxtObjectiveMetricsSeparator.gameObject.active = false;

			sprTxtPerfMetricsUnits.gameObject.active = false;
			sprTxtObjectiveMetricsUnits.gameObject.active = false;
			
			sprTxtPerfCardinal.gameObject.active = false; 
			sprTxtObjectiveCardinal.gameObject.active = false;
			break;
			
		case AthleticEventsSetup.RECORD.cardinal:
			sprTxtPerfMetricsMeters.gameObject.active = false; 
			sprTxtPerfMetricsCm.gameObject.active = false;
			sprTxtPerfMetricsSeparator.gameObject.active = false;
			
			sprTxtObjectiveMetricsMeters.gameObject.active = false;
			sprTxtObjectiveMetricsCm.gameObject.active = false;
			sprTxtObjectiveMetricsSeparator.gameObject.active = false;
			
			sprTxtPerfMetricsUnits.gameObject.active = false;
			sprTxtObjectiveMetricsUnits.gameObject.active = false;
			
			sprTxtPerfTimeSeconds.gameObject.active = false;
			sprTxtPerfTimeCents.gameObject.active = false; 
			sprTxtPerfTimeSeparator.gameObject.active = false;
			
			sprTxtObjectiveTimeSeconds.gameObject.active = false; 
			sprTxtObjectiveTimeCents.gameObject.active = false;
			sprTxtObjectiveTimeSeparator.gameObject.active = false;
		break;
		}
		
		// Removes the medal made by an earlier Init so repeated calls do not stack icons.
		Destroy(medalGO);
		
		// Levels below 3 get a medal icon; a level of 3 or more leaves the slot empty.
		if(level<3)
		{
			//Every event has 3 levels
			//for each level, there's a medal representing level accomplished.
			GameObject medalPrefab = GameManager.manager.GetMedalIconPrefab(level);
			if(medalPrefab && medalPosTransf)
			{
				// Parented under medalPosTransf with zero local position and unit scale so it sits
				// exactly on that anchor whatever the prefab's own transform.
				medalGO = Instantiate(medalPrefab) as GameObject;
				medalGO.transform.parent = medalPosTransf;
				medalGO.transform.localPosition = Vector3.zero;
				medalGO.transform.localScale = Vector3.one;
			}
		}
	}
	
	/// <summary>
	/// Objective values are rounded to the nearest hundredth before splitting: 12.347 becomes 1235,
	/// shown as 12 and 35. D02 pads to two digits, so 7.05 shows 7 and 05.
	/// </summary>
	public void SetObjective(float value)
	{
		switch(recordType)
		{
		case AthleticEventsSetup.RECORD.time:
			sprTxtObjectiveTimeSeconds.Text = (Mathf.RoundToInt(value*100)/100).ToString();
			sprTxtObjectiveTimeCents.Text = (Mathf.RoundToInt(value*100)%100).ToString("D02");
			break;
			
		case AthleticEventsSetup.RECORD.distance:
			sprTxtObjectiveMetricsCm.Text = (Mathf.RoundToInt(value*100)%100).ToString("D02");
			sprTxtObjectiveMetricsMeters.Text = (Mathf.RoundToInt(value*100)/100).ToString();
			sprTxtObjectiveMetricsUnits.Text = "m";
			break;
			
		case AthleticEventsSetup.RECORD.cardinal:
			// Cardinal values drop their fraction, so 3.9 shows 3.
			sprTxtObjectiveCardinal.Text = ((int)value).ToString();
			break;
		}
	}
	
	/// <summary>
	/// Performance values are truncated, not rounded: 12.347 shows 12 and 34, since the fraction
	/// 0.347 times 100 is cut to 34. SwimmingEvent.Update calls this every frame with the elapsed
	/// time.
	/// </summary>
	public void SetPerformance(float value)
	{
		switch(recordType)
		{
		case AthleticEventsSetup.RECORD.time:
			sprTxtPerfTimeSeconds.Text = ((int)value).ToString();
			sprTxtPerfTimeCents.Text = ((int)((value-(int)value)*100)).ToString("D02");
			break;
			
		case AthleticEventsSetup.RECORD.distance:
			sprTxtPerfMetricsCm.Text = (((int)((value-(int)value)*100))).ToString("D02");
			sprTxtPerfMetricsMeters.Text = ((int)value).ToString();
			sprTxtPerfMetricsUnits.Text = "m";
			break;
			
		case AthleticEventsSetup.RECORD.cardinal:
			sprTxtPerfCardinal.Text = ((int)value).ToString();
			break;
		}
	}
}
