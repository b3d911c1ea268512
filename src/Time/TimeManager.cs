/*
 * Runs a game clock that advances only after Init(true) and freezes after StopTime, because both
 * deltas read zero while stopped. An instance becomes the static manager only if none is set yet.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
		public static TimeManager manager;
		[HideInInspector]
		public float elapsedTime;
		private bool timeRuns = false;
		public float timeScale = 1f;
	
		void Awake ()
		{
				if (!TimeManager.manager) {
			TimeManager.manager = this;
				}
		}
		
	public float fixedDeltaTime {
			get {
					if (!timeRuns) {
							return 0f;
					} else {
				return Time.fixedDeltaTime;
					}
			}
		}



		public float deltaTime {
			get {
					if (!timeRuns) {
							return 0f;
					} else {
				return Time.deltaTime;
					}
			}
		}


		public bool isRunning {
				get {
						return timeRuns;
				}
		}

		public void StopTime ()
		{
				timeRuns = false;
		}

		void Update ()
		{
				// Scaled by timeScale: a 0.02 s frame at scale 2 adds 0.04, and a stopped clock
				// adds nothing.
				elapsedTime += deltaTime *  timeScale ;
		}

		public void Init (bool timeRuns)
		{
				Debug.Log ("TimeManager INIT : " + timeRuns);
				this.elapsedTime = 0;
				this.timeRuns = timeRuns;
		}
}
