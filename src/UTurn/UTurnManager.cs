/*
 * Registers itself as the static manager if none is set, then deactivates its object tree when
 * disableAtStart is true.
 */
using UnityEngine;

public class UTurnManager : MonoBehaviour
{
		public static UTurnManager manager;
		public bool disableAtStart = true;
		void Awake ()
		{
				if (!UTurnManager.manager) {
						UTurnManager.manager = this;
				}
				gameObject.SetActiveRecursively (!disableAtStart);

		
		}

	
}
