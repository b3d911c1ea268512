/*
 * Moves this object along x from its start position at a constant speed chosen so that it covers
 * the track in the event's objective time, and spins the medal objects. Awake stores the start
 * position, which Init uses to reset the object and which Update measures from, so Init must
 * follow Awake. Only the medal whose index equals the current level is active.
 */
using UnityEngine;

public class HurdlesOpponent : MonoBehaviour
{
    public float duration;

    Vector3 startPosition;
    float speed;
    float distance;

    public GameObject[] medalsGO;
    public float speedRotMedal;

    #region Inits
    public void Init()
    {
        distance = 0;
        this.transform.position = startPosition;

        AthleticEventsSetup.EventSetup setup = AthleticEventsSetup.manager.GetEventSetup(EventVariables.manager.eventName);
        duration = AthleticEvent.manager.objective;
        // Constant speed that covers the track in the objective time. For example, a track length
        // of 101.5, a start x of 1.5 and an objective of 12.5 give 8 per second.
        speed = (trackLength - startPosition.x) / duration;

        for (int i = 0; i < medalsGO.Length; i++)
        {
            medalsGO[i].active = GameManager.manager.Level == i;
        }
    }
    #endregion

    #region Life manager
    void Awake()
    {
        startPosition = this.transform.position;
    }

    void Update()
    {
        distance += speed*TimeManager.manager.deltaTime;
        // The position is eased toward the exact target instead of being set to it, so the object
        // trails slightly. With deltaTime at 0.02 it closes 20% of the gap each frame.
        Vector3 pos = Vector3.Lerp(this.transform.position, new Vector3(startPosition.x + distance, startPosition.y, startPosition.z), TimeManager.manager.deltaTime*10);
        // The object is kept between the start and 0.25 past the track end, the same offset that
        // HurdlesTrackManager gives to trackArrival.
        pos.x = Mathf.Clamp(pos.x, startPosition.x, trackLength+0.25f);
        this.transform.position = pos;

        for (int i = 0; i < medalsGO.Length; i++)
        {
            medalsGO[i].transform.RotateAroundLocal(Vector3.up, UnityEngine.Time.deltaTime*speedRotMedal);
        }
    }
    #endregion

    #region Accessors
    public float trackLength {
        get {
            // nHurdles is truncated to an int. For example, offset 10, 10 hurdles, spacing 9 and
            // last gap 10.5 give 10 + 81 + 10.5 = 101.5.
            return HurdlesVariables.manager.offsetXPosHurdles + (int)(HurdlesVariables.manager.nHurdles-1) * HurdlesVariables.manager.spaceBetweenHurdles + HurdlesVariables.manager.spaceBetweenLastHurdleAndArrival;
        }
    }
    #endregion
}
