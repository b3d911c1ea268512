using UnityEngine;

public class GroundGymEvent : AthleticEvent
{
	/// <summary>
	/// Ignores startChrono and always passes false, so the chrono is never started at init.
	/// </summary>
	internal override void	InitEvent(bool startChrono)
	{
		base.InitEvent(false);
	}
	
	// Use this if need to wait until AudioManager is initialized before calling 1st AudioManager.manager methods
	public override void	MediaManagerIsReady()
	{
		
	}
}
