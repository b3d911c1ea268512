/*
 * Forwards each trigger entry on this collider to the player racket as a RacketPlayerHitBall
 * message.
 */
using UnityEngine;

public class PingPongRacketEventRelay : MonoBehaviour 
{
	public PingPongRacket racketToRelay;
	
	private void OnTriggerEnter(Collider col)
	{
		Debug.Log(name + " OnTriggerEnter " + col.gameObject.name);
		racketToRelay.SendMessage("RacketPlayerHitBall");
	}
}
