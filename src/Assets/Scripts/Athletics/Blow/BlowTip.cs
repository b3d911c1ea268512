/*
 * Registers the first instance as the static manager, then hides its whole hierarchy on Start.
 */
using UnityEngine;

public class BlowTip : MonoBehaviour {
	
	public static BlowTip manager;
	
	public Camera cameraGUI;

	void Awake()
	{
		if(!manager)
		{
			manager = this;
		}
	}
	void Start () 
	{
		gameObject.SetActiveRecursively(false);
	}
}
