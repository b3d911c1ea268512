/*
 * Shows the missions popup with the accomplished-missions text and a scaled-down copy of the
 * shared world challenge button placed at a marker transform, then plays the in-animation.
 */
using UnityEngine;
public class MenuMissions : AnimatedPopup
{
	public static MenuMissions manager;

	public Transform buttonWorldChallenge;
	public SpriteText sprTxtAccomplished;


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
	// Start
	//***********
	private void Start()
	{
        sprTxtAccomplished.Text = AchievementManager.manager.accomplishedMissionsString;
		
		//Instantiate the world challenge button
        InstantiateWorldChallengeButton();


		StartCoroutine("AnimateIn");
	}

    private void InstantiateWorldChallengeButton()
    {
        GameObject GO = Instantiate(Menu.manager.buttonWorldChallengeGOPrefab) as GameObject;

        GO.transform.parent = transform;
        GO.transform.position = buttonWorldChallenge.position;
        // Shrinks the copy to three quarters of the prefab's own scale.
        GO.transform.localScale *= 0.75f;

        UIButton butt = GO.GetComponent<UIButton>();
        // Clicks go to the main Menu's world challenge handler, not to this popup.
        butt.methodToInvoke = "WorldChallengeButtonHasBeenHit";
        butt.scriptWithMethodToInvoke = Menu.manager;
        
    }

	//*****************
	// BackButtonHasBeenHit
	//*****************
	private void BackButtonHasBeenHit()
	{
		StartCoroutine("AnimateOut");
	}

}
