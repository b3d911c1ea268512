/*
 * Spawns the arena, spectator and tribune graphics from media assets; Init does no setup.
 */
using UnityEngine;

public class WeightLiftingArena : MonoBehaviour
{

    public void Init()
    {
    }

    public void InstantiateGFX()
    {
        Instantiate(MediaManager.manager.GetMedia("ARENA"));
        Instantiate(MediaManager.manager.GetMedia("SPECTATORS"));
        Instantiate(MediaManager.manager.GetMedia("TRIBUNE_AND_OBJECTS"));
    }
}
