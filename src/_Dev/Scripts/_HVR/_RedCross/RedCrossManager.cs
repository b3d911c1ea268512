/*
 * Registers the first instance as the static manager and, when disableAtStart is set, deactivates
 * its whole object tree at Awake.
 */
using UnityEngine;

public class RedCrossManager : MonoBehaviour 
{
    public static RedCrossManager manager;

	public bool disableAtStart = true;

	void Awake()
	{
		if(!manager)
		{
			manager = this;
		}

		gameObject.SetActiveRecursively(!disableAtStart);


	}

}
