/*
 * Pulses the orthographic size between minSize and maxSize, mapping the sine from -1..1 to 0..1.
 */
using UnityEngine;

public class CameraWaving : MonoBehaviour {
	public float minSize;
	public float maxSize;
	public float speed;

	void Update ()
	{
		camera.orthographicSize = Mathf.Lerp(minSize, maxSize, (Mathf.Sin(Time.time*speed)+1f)*0.5f);
	}
}
