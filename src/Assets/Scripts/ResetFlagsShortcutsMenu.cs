/*
 * Keeps the first instance as the shared manager and clears the OPENCHOOSEEVENT PlayerPrefs flag
 * on Start, storing it as 1 or 0.
 */
using UnityEngine;

public class ResetFlagsShortcutsMenu : MonoBehaviour
{
	public static ResetFlagsShortcutsMenu manager;
	
	private void Awake()
	{
		if (!manager) manager = this;
	}
	
	private void Start ()
	{
		isOPENCHOOSEEVENT = false;
	}

	public bool isOPENCHOOSEEVENT
	{
		get { return PlayerPrefs.GetInt("OPENCHOOSEEVENT") == 1; }
		set { PlayerPrefs.SetInt("OPENCHOOSEEVENT", (value) ? 1 : 0); }
	}
}
