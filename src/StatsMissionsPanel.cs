/*
 * Rebuilds the missions stats scroll list from AchievementManager's display list, with a blank row
 * first, and exposes itself through a static manager so ResetStats can be rerun. Start calls it
 * once. Each row gets the achievement's name, description and progress text.
 */
using UnityEngine;

public class StatsMissionsPanel : MonoBehaviour
{
		public static StatsMissionsPanel manager;

		public UIScrollList		scrollListMissionsStats;
		public GameObject		listMissionsStatsItemPrefab;
		public GameObject		listEventsStatsEMPTYItemPrefab;


		void Awake()
		{
				manager = this;
		}
		
		
		public void ResetStats ()
		{
				// reset each time the list of missions stats
				scrollListMissionsStats.ClearList(true);
			
				// add an empty item at the beginning
				GameObject o = Instantiate(listEventsStatsEMPTYItemPrefab) as GameObject;
				scrollListMissionsStats.AddItem(o);
				
				for (int i = 0; i < AchievementManager.manager.listAchievementDisplay.Count; i++) {
						AchievementManager.Achievement c_achievement = AchievementManager.manager.listAchievementDisplay[i];
						

						GameObject c = Instantiate(listMissionsStatsItemPrefab) as GameObject;

						c.transform.Find("missionName").GetComponent<SpriteText>().Text = c_achievement.displayName;
						c.transform.Find("missionDescription").GetComponent<SpriteText>().Text = c_achievement.displayDescr;
						c.transform.Find("progress").GetComponent<SpriteText>().Text = c_achievement.progressString;
						
						// Each row prefab holds both state markers and exactly one is destroyed:
						// stateOK stays for finished achievements, stateNOK otherwise.
						// DestroyImmediate removes it before the row is added to the list.
						if (!c_achievement.isOver) {
							DestroyImmediate(c.transform.Find("stateOK").gameObject);
						}
						if (c_achievement.isOver) {
							DestroyImmediate(c.transform.Find("stateNOK").gameObject);
						}
						
						// add item to scrollist
						scrollListMissionsStats.AddItem(c);

				}
				
		}
		
		void Start ()
		{
			// update stats
			ResetStats();
		}
}
