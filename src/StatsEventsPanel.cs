/*
 * Fills the events stats scroll list once at Start, framed by a blank row at the top and bottom.
 * Each valid event setup that is available gets a row, and a scaled copy of the event's logo goes
 * into its eventIconPos slot. The three medal sprites are shown or hidden by whether each medal
 * was ever won. The row also shows the localized name, the personal and world records, and the
 * level.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsEventsPanel : MonoBehaviour
{
		public UIScrollList		scrollListEventsStats;
		public GameObject		listEventsStatsItemPrefab;
		public GameObject		listEventsStatsEMPTYItemPrefab;
		public GameObject		medalsForEventsStatsItemPrefab;


		void Start ()
		{		
				// add an empty item at the beginning
				GameObject o = Instantiate(listEventsStatsEMPTYItemPrefab) as GameObject;
				scrollListEventsStats.AddItem(o);
				
				
				List<AthleticEventsSetup.EventSetup> listValidEventSetups = AthleticEventsSetup.manager.listValidEventSetups;
				for (int i = 0; i < listValidEventSetups.Count; i++) {
						AthleticEventsSetup.EventSetup c_eventSetup = listValidEventSetups[i];
						if (!c_eventSetup.eventIsAvailable) continue;
						
						// new event stats item
						GameObject c = Instantiate(listEventsStatsItemPrefab) as GameObject;
						
						// logo
						GameObject c_eventIcon = Instantiate(c_eventSetup.logoPrefab) as GameObject;
						// Assigning parent keeps the world position, so localPosition is reset
						// afterwards to put the icon at the slot's origin.
						c_eventIcon.transform.parent = c.transform.Find("eventIconPos");
						c_eventIcon.transform.localPosition = Vector3.zero;
						c_eventIcon.transform.localScale = Vector3.one * 1.86f;

						// background medals
						c.transform.Find("bronzeMedal").localScale = (PlayerManager.manager.MedalHasBeenWonAtLeastOnce (c_eventSetup.eventName, EventResult.MEDAL_BRONZE)) ? Vector3.one : Vector3.zero;
						c.transform.Find("silverMedal").localScale = (PlayerManager.manager.MedalHasBeenWonAtLeastOnce (c_eventSetup.eventName, EventResult.MEDAL_SILVER)) ? Vector3.one : Vector3.zero;
						c.transform.Find("goldMedal").localScale = (PlayerManager.manager.MedalHasBeenWonAtLeastOnce (c_eventSetup.eventName, EventResult.MEDAL_GOLD)) ? Vector3.one : Vector3.zero;

						c.transform.Find("eventName").GetComponent<SpriteText>().Text = LANG.manager.TEXT(c_eventSetup.friendlyNameLANGID);

						// A record of zero or less counts as unset and shows "-"; otherwise it is
						// formatted according to the event's recordType.
						c.transform.Find("eventRecordPerso").GetComponent<SpriteText>().Text = (PlayerManager.manager.GetPersonalEventRecord(c_eventSetup.eventName) <= 0) ? "-" : AthleticEventsSetup.manager.GetRecordString(c_eventSetup.recordType, PlayerManager.manager.GetPersonalEventRecord(c_eventSetup.eventName));
						c.transform.Find("eventRecordWorld").GetComponent<SpriteText>().Text = (PlayerManager.manager.GetWorldEventRecord(c_eventSetup.eventName) <= 0) ? "-" : AthleticEventsSetup.manager.GetRecordString(c_eventSetup.recordType, PlayerManager.manager.GetWorldEventRecord(c_eventSetup.eventName));
						// The stored level is zero-based with -1 meaning none, so a stored level
						// of 0 displays as 1.
						c.transform.Find("eventSingleEventLevel").GetComponent<SpriteText>().Text = (PlayerManager.manager.GetPersonalEventLevel(c_eventSetup.eventName) == -1) ? "-" : (PlayerManager.manager.GetPersonalEventLevel(c_eventSetup.eventName) + 1).ToString();
						
						// add item to scrollist
						scrollListEventsStats.AddItem(c);
				}
				
				// add an empty item at the end
				o = Instantiate(listEventsStatsEMPTYItemPrefab) as GameObject;
				scrollListEventsStats.AddItem(o);
				

		}
}
