/*
 * Pages through help panels inside an animated popup, showing one instantiated panel at a time as
 * a child of the popup. Start shows page 0 and plays the in-animation. The left and right buttons
 * move a shared index with wrap-around and rebuild the panel, and the back button plays the
 * out-animation.
 */
using UnityEngine;



//***************************************************************
// Help pages pop-up. It distinguishes the GO for Android or iPhone
//***************************************************************

public class MenuHelp : AnimatedPopup
{
	public static MenuHelp manager;
	public GameObject[] helpGOPrefabs;
	public GameObject[] helpGOPrefabsANDROID;
	/// <summary>
	/// The panel on screen; it is destroyed and replaced on every page change.
	/// </summary>
	private GameObject helpGO;
	private int index;
	public Vector3 localOffset;


	//***********
	// Awake
	//***********
	public override void Awake()
	{
        base.Awake();

		if (!manager)
		{
			manager = this;
		}
	}
	
	//***********
	// LeftButtonHasBeenHit
	//***********
	private void LeftButtonHasBeenHit()
	{
		// Stepping back from page 0 wraps to the last page: with 3 pages, index 0 becomes 2.
		index--;
		if (index < 0)
		{
			index = helpGOPrefabs.Length-1;
		}
		InstantiateHelpPanel(index);
	}

	private void RightButtonHasBeenHit()
	{
		// Modulo wraps forward the same way: with 3 pages, index 2 becomes (2+1)%3 = 0.
		index = (index+1)%helpGOPrefabs.Length;
		InstantiateHelpPanel(index);
	}
	
	//************************
	// InstantiateHelpPanel
	//************************
	private void InstantiateHelpPanel(int index)
	{
		Destroy(helpGO);
		
		// The Android entry wins when that array is non-empty and its slot at this index is set;
		// otherwise the generic prefab at the same index is used.
		if (helpGOPrefabsANDROID != null && helpGOPrefabsANDROID.Length > 0 && helpGOPrefabsANDROID[index])
		{
			helpGO = Instantiate(helpGOPrefabsANDROID[index]) as GameObject;
			helpGO.transform.parent = transform;
			helpGO.transform.localPosition = localOffset;
		}
		else if (helpGOPrefabs != null && helpGOPrefabs.Length > 0 && helpGOPrefabs[index])
		{
			helpGO = Instantiate(helpGOPrefabs[index]) as GameObject;
			helpGO.transform.parent = transform;
			helpGO.transform.localPosition = localOffset;
		}
	}
	
	//*************
	// Start
	//*************
	private void Start()
	{
		index = 0;
		InstantiateHelpPanel(index);
		StartCoroutine("AnimateIn");
	}

	//******************
	// BackButtonHasBeenHit
	//******************
	private void BackButtonHasBeenHit()
	{
		StartCoroutine("AnimateOut");
	}
}
