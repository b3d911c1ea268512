using UnityEngine;

public class AchievedVSObjective : MonoBehaviour
{
	public static AchievedVSObjective manager;
	
	public SpriteText sprTxtAchieved;
	public SpriteText sprTxtObjective;
	
	public Transform bar;
	
	private Vector3 barFullScale;
	
	private int objective;
	private int achieved;
	
	void Awake ()
	{
		if (!manager)
			manager = this;
		
		barFullScale = bar.localScale;
	}
	
	public void SetObjective (int value)
	{
		objective = value;
		sprTxtObjective.Text = objective.ToString();
		
		ScaleBar();
	}
	
	public void SetAchieved (int value)
	{
		achieved = value;
		sprTxtAchieved.Text = achieved.ToString();
		
		ScaleBar();
	}
	
	void ScaleBar ()
	{
		float k = (objective > 0) ? Mathf.Clamp01((float)achieved / objective) : 0;
		bar.localScale = new Vector3(barFullScale.x * k, barFullScale.y, barFullScale.z);
	}
}
