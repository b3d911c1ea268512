/*
 * Forwards the service-finished and shot-finished messages to the player racket.
 */
using UnityEngine;

public class PingPongPongisteEventRelay : MonoBehaviour
{
	public PingPongRacket racketPlayer;
	
	void ServiceFinished()
	{
		racketPlayer.SendMessage("ServiceFinished");
	}

	void ShotFinished()
	{
		racketPlayer.SendMessage("ShotFinished");
	}
}
