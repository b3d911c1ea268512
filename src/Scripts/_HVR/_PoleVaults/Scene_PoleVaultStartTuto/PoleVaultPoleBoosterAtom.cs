/*
 * Spawns the ATOM graphic as a child at Start and sways the object side to side around its
 * starting local position.
 */
using UnityEngine;

public class PoleVaultPoleBoosterAtom : MonoBehaviour
{
    public float amplitude;
    public float speed;

    Vector3 startLocalPos;
	// Use this for initialization
	void Start ()
    {
        startLocalPos = transform.localPosition;

        InstantiateGFX();
	}

    public void InstantiateGFX()
    {
        GameObject go = Instantiate(MediaManager.manager.GetMedia("ATOM")) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Sine offset of up to amplitude along the parent's x, with a period of 2*pi/speed
        // seconds.
        transform.localPosition = startLocalPos + Vector3.right * amplitude * Mathf.Sin(speed * Time.time);
	}
}
